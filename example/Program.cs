/*
 * Drives the example scenes through level 1 step by step and prints the visible hierarchy after
 * each one. Main presses buttons and injects touches, contacts and trigger entries through Scenes.
 * It calls Engine.Frame wherever Start or Update must run before the next step. Print walks each
 * root depth first and skips every inactive object along with all it holds.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays level 1 as a user would, with the example in the engine's place, printing the screen after
/// each step.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var s = new Scenes();
        Engine.Frame();
        Show("The level grid");
        s.grid.transform.GetChild(0).gameObject.GetComponent<Button>().Press();
        Show("A press on Level 1: the info popup");
        s.play.GetComponent<Button>().Press();
        // The press loads the Game scene, and this frame runs Start on its newly woken scripts.
        Engine.Frame();
        Show("A press on Play: the HUD");

        Scenes.Flick(new Vector2(0, -300), new Vector2(-100, 0));
        Rigidbody body = s.player.GetComponent<Rigidbody>();
        Show("One flick: the player moves at " + body.velocity);

        GameObject donut = s.placer.transform.GetChild(0).gameObject;
        Rigidbody donutBody = donut.GetComponent<Rigidbody>();
        // The normal points from donut to player: player (0, 0, -3) minus donut (-1, 0, 0) is (1,
        // 0, -3), about (0.32, 0, -0.95) once normalized.
        Scenes.Contact(s.player, donut, (s.player.transform.position - donut.transform.position).normalized);
        // The hit is played by hand: the donut takes the player's velocity and the player stops.
        donutBody.velocity = body.velocity;
        body.velocity = new Vector3(0, 0, 0);
        Scenes.Contact(donut, s.wall, new Vector3(-1, 0, 0));
        Scenes.Enter(s.dispenser, donut);
        Scenes.Enter(s.sprinkles, donut);
        Console.WriteLine("--- The player meets a donut (" + string.Join(", ", s.player.GetComponent<Animator>().triggers)
            + "), which hits the wall (" + string.Join(", ", donut.GetComponent<Animator>().triggers) + ") and gets cream and sprinkles");

        int frames = 0;
        // A destroyed donut tests false and ends the loop, and 600 frames cap it if the donut
        // never dies.
        for (; donut && frames < 600; frames++)
        {
            donutBody.velocity = donutBody.velocity * 0.8f;
            Engine.Frame();
        }
        Show("After " + frames + " frames the donut has settled, died and been counted");

        s.back.GetComponent<Button>().Press();
        Engine.Frame();
        Show("A press on Back: the grid again");
    }

    /// <summary>
    /// Prints what is on screen: texts, buttons, images and the stars that are on.
    /// </summary>
    static void Show(string step)
    {
        Console.WriteLine("--- " + step);
        foreach (GameObject g in Engine.objects.ToArray())
            if (g.transform.parent == null)
                Print(g, "");
    }

    static void Print(GameObject g, string indent)
    {
        if (!g.activeSelf)
            return;
        var seen = new List<string>();
        if (g.GetComponent<TMP_Text>() is TMP_Text t)
            seen.Add("\"" + t.text?.Replace("\n", " ") + "\"");
        if (g.GetComponent<Image>() is Image i)
            seen.Add("image " + (i.sprite ? i.sprite.name : "-"));
        if (g.GetComponent<Button>() is Button b)
            seen.Add(b.interactable ? "button" : "button, locked");
        // Inactive objects have already returned above, so a star listed here is on.
        if (g.name.StartsWith("Star"))
            seen.Add("on");
        if (seen.Count > 0)
            Console.WriteLine(indent + g.name + ": " + string.Join(", ", seen));
        for (int c = 0; c < g.transform.childCount; c++)
            Print(g.transform.GetChild(c).gameObject, indent + "  ");
    }
}
