/*
 * Each test builds fresh scenes, which clears all engine state. It drives them with presses,
 * touches, contacts, trigger entries and frames, plus a few direct writes to velocities, positions
 * and level stars. It then asserts on text, images, active flags, animator triggers and the level
 * assets. Play opens level 1 and starts the Game scene, and Finish creams, decorates and frames a
 * donut so it gets counted. The helpers find children by index or by direct name and read the
 * first text found depth first.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job, through the scenes as the example builds them, asserting what the user sees.
/// </summary>
public class GameTests
{
    static GameObject At(GameObject g, int index) => g.transform.GetChild(index).gameObject;
    /// <summary>
    /// Returns the first TMP_Text in GetComponentsInChildren order: the object's own components
    /// first, then its children depth first.
    /// </summary>
    static string Text(GameObject g) => g.GetComponentInChildren<TMP_Text>().text;
    static void Press(GameObject g) => g.GetComponent<Button>().Press();
    static List<string> Triggers(GameObject g) => g.GetComponent<Animator>().triggers;
    static bool[] Stars(GameObject g) => new[] { Child(g, "Star1").activeSelf, Child(g, "Star2").activeSelf, Child(g, "Star3").activeSelf };

    /// <summary>
    /// Searches direct children only and returns the first with that name, or null.
    /// </summary>
    static GameObject Child(GameObject g, string name)
    {
        for (int i = 0; i < g.transform.childCount; i++)
            if (At(g, i).name == name)
                return At(g, i);
        return null;
    }

    /// <summary>
    /// Opens level 1 and plays it: the Game scene started, then the donuts it spawned.
    /// </summary>
    static Scenes Play()
    {
        var s = new Scenes();
        Press(At(s.grid, 0));
        Press(s.play);
        Engine.Frame();
        Engine.Frame();
        return s;
    }

    static void Finish(Scenes s, GameObject donut)
    {
        Scenes.Enter(s.dispenser, donut);
        Scenes.Enter(s.sprinkles, donut);
        // A finished donut dies only during a frame, so one is run here.
        Engine.Frame();
    }

    [Fact]
    public void GridListsLevelsAndOpensOnlyTheFirstUnfinished()
    {
        var s = new Scenes();
        // Six level buttons and fourteen connectors make 20 children. Levels 1 to 5 fit between
        // indices 0 and 8, and level 6 follows a row of nine Horizontal connectors.
        Assert.Equal(20, s.grid.transform.childCount);
        Assert.Equal("Level\n1", Text(At(s.grid, 0)));
        Assert.Equal("Vertical", At(s.grid, 1).name);
        Assert.Equal("Level\n5", Text(At(s.grid, 8)));
        for (int i = 9; i < 18; i++)
            Assert.Equal("Horizontal", At(s.grid, i).name);
        Assert.Equal("Level\n6", Text(At(s.grid, 18)));
        Assert.Equal("Vertical", At(s.grid, 19).name);
        Assert.True(At(s.grid, 0).GetComponent<Button>().interactable);
        // Index 2 stays locked until level 1 is won; the Back test sees it open afterwards.
        Assert.False(At(s.grid, 2).GetComponent<Button>().interactable);
        Assert.False(Child(At(s.grid, 0), "Done").activeSelf);
    }

    [Fact]
    public void PressingALevelSelectsACopyAndOpensItsInfo()
    {
        var s = new Scenes();
        Press(At(s.grid, 0));
        // GetLevel returns the original asset while selected carries equal objectives, so the
        // press copies values into selected instead of swapping assets.
        Assert.Same(s.lb.levels[0], s.selected.GetLevel());
        Assert.Equal(s.lb.levels[0].objectives, s.selected.objectives);
        Assert.True(s.popup.activeSelf);
    }

    [Fact]
    public void InfoShowsStarsConditionsRemarkAndOrder()
    {
        var s = new Scenes();
        s.lb.levels[0].stars = COMPLETION.SS;
        Press(At(s.grid, 0));
        Assert.Equal(new[] { true, true, false }, Stars(s.popup));
        // Level 0's thresholds {8, 5, 3} from Scenes appear as <8, <5 and <3.
        Assert.Equal("<8<5<3", Text(Child(s.popup, "Condition1")) + Text(Child(s.popup, "Condition2")) + Text(Child(s.popup, "Condition3")));
        Assert.Equal("wow ! Impressive !\nGo for 3 stars !", Text(Child(s.popup, "Dialogue")));
        GameObject order = Child(s.popup, "Order");
        Assert.Equal(1, order.transform.childCount);
        // Level 0's objectives {0, 1, 0, 0} have one nonzero entry, at index 1, so one line
        // appears, with icon 1, CHOCOLATE.
        Assert.Equal("CHOCOLATE", At(order, 0).GetComponent<Image>().sprite.name);
        Assert.Equal("................ x 1", Text(At(order, 0)));
    }

    [Fact]
    public void StarRewardOpensAtItsCondition()
    {
        var s = new Scenes();
        GameObject needed = Child(s.reward, "Needed");
        Assert.False(s.reward.GetComponent<Button>().interactable);
        Assert.True(needed.activeSelf);
        Assert.Equal("3 x", Text(needed));
        s.lb.levels[0].stars = COMPLETION.SS;
        s.lb.levels[1].stars = COMPLETION.S;
        // Turning the panel off and on sends OnEnable again with no frame in between, and the
        // stars now add up to 2 + 1 = 3, the reward's condition.
        s.panel.SetActive(false);
        s.panel.SetActive(true);
        Assert.True(s.reward.GetComponent<Button>().interactable);
        Assert.False(needed.activeSelf);
    }

    [Fact]
    public void PlayLoadsTheGameWithItsOrderAndFlickCounter()
    {
        Scenes s = Play();
        Assert.True(s.game.activeInHierarchy);
        GameObject order = Child(s.hud, "Order");
        Assert.Equal(1, order.transform.childCount);
        Assert.Equal("0 / 1", Text(At(order, 0)));
        Assert.Equal("CHOCOLATE", At(order, 0).GetComponent<Image>().sprite.name);
        Assert.Equal("x 0", Text(Child(s.hud, "FlickCount")));
    }

    [Fact]
    public void AFlickOnThePlayerPushesItAlongTheDragUpToMaxCap()
    {
        Scenes s = Play();
        Rigidbody body = s.player.GetComponent<Rigidbody>();
        LineRenderer line = s.player.GetComponent<LineRenderer>();
        Scenes.Flick(new Vector2(300, 0), new Vector2(300, 2000));
        Assert.Equal(0, body.velocity.magnitude);

        Scenes.Touch(new Vector2(0, -300), TouchPhase.Began);
        Scenes.Touch(new Vector2(0, -2300), TouchPhase.Moved);
        Assert.True(line.enabled);
        Assert.Equal(-23, line.GetPosition(1).z, 3);
        Scenes.Touch(new Vector2(0, -2300), TouchPhase.Ended);
        Assert.False(line.enabled);
        // The 2000-pixel drag is held to a speed of 100. The 200-pixel sideways drag below gives
        // 20, a tenth of its length, so uncapped this one would have been 200.
        Assert.Equal(-100, body.velocity.z, 3);
        Assert.Equal("x 1", Text(Child(s.hud, "FlickCount")));

        Scenes.Flick(new Vector2(0, -300), new Vector2(200, -300));
        Assert.Equal(20, body.velocity.x, 3);
        Assert.Equal("x 2", Text(Child(s.hud, "FlickCount")));
    }

    [Fact]
    public void MeetingADonutBangsAndResetPutsThePlayerBack()
    {
        Scenes s = Play();
        // The normal (0, 0, -1) points from the donut toward the player, who lies on the negative
        // z side.
        Scenes.Contact(s.player, At(s.placer, 0), new Vector3(0, 0, -1));
        Assert.Equal(new[] { "Bang" }, Triggers(s.player));
        s.player.transform.position = new Vector3(2, 0, 2);
        s.player.GetComponent<Rigidbody>().velocity = new Vector3(5, 0, 0);
        Press(s.reset);
        Assert.Equal(new Vector3(0, 0, -3), s.player.transform.position);
        Assert.Equal(0, s.player.GetComponent<Rigidbody>().velocity.magnitude);
    }

    [Fact]
    public void TheDispenserCreamsDonutsAndSwitchesCream()
    {
        Scenes s = Play();
        Donut[] creams = s.donuts.list;
        ParticleSystem fx = Child(s.dispenser, "Fx").GetComponent<ParticleSystem>();
        Material fluid = Child(s.dispenser, "Fluid").GetComponent<Renderer>().material;
        Assert.Equal(creams[0].color, fx.main.startColor);
        Assert.Equal(creams[0].color, fluid.GetColor("_Color"));

        GameObject donut = At(s.placer, 0);
        Scenes.Enter(s.dispenser, s.player);
        Scenes.Enter(s.dispenser, donut);
        Assert.Equal(creams[0].color, Child(donut, "Model").GetComponent<Renderer>().material.GetColor("_ShapeColor"));
        Assert.True(Child(donut, "FxCream").activeSelf);
        Assert.Equal(creams[0].color, Child(donut, "FxCream").GetComponent<ParticleSystem>().main.startColor);

        CreamDispencer cd = s.dispenser.GetComponent<CreamDispencer>();
        // Three presses cycle through creams 1 and 2, then back to 0, the one the switch started
        // on.
        foreach (int i in new[] { 1, 2, 0 })
        {
            Press(s.creamSwitch);
            Assert.Equal(creams[i].creamType, cd.GetCreamType());
            Assert.Equal(creams[i].color, fx.main.startColor);
            Assert.Equal(creams[i].color, fluid.GetColor("_Color"));
            Assert.Same(creams[i].img, s.creamSwitch.GetComponent<Image>().sprite);
        }
    }

    [Fact]
    public void SprinklesDecorateADonut()
    {
        Scenes s = Play();
        GameObject donut = At(s.placer, 0);
        Scenes.Enter(s.sprinkles, donut);
        Assert.True(Child(donut, "Decoration").activeSelf);
        Assert.True(Child(donut, "FxDecoration").activeSelf);
    }

    [Fact]
    public void AFinishedDonutDiesOnceNearlyStillAndIsCounted()
    {
        Scenes s = Play();
        // creamOnly gets cream but no sprinkles, so it must survive the frame in which done dies.
        GameObject done = At(s.placer, 0), creamOnly = At(s.placer, 1);
        Scenes.Enter(s.dispenser, creamOnly);
        // At speed 1 the finished donut lives on; at 0.1 it dies on the next frame.
        done.GetComponent<Rigidbody>().velocity = new Vector3(1, 0, 0);
        Finish(s, done);
        Assert.Empty(Triggers(done));

        done.GetComponent<Rigidbody>().velocity = new Vector3(0.1f, 0, 0);
        Engine.Frame();
        Assert.Equal(new[] { "Die" }, Triggers(done));
        // A destroyed object tests false through the implicit bool.
        Assert.False(done);
        Assert.Empty(Triggers(creamOnly));
        Assert.Equal("1 / 1", Text(At(Child(s.hud, "Order"), 0)));
    }

    [Fact]
    public void WinningGivesStarsByFlicksAndMarksTheLevel()
    {
        Scenes s = Play();
        // Four flicks against level 0's thresholds {8, 5, 3}: 4 is under 8 and 5 but not under 3,
        // hence two stars and SS.
        for (int i = 0; i < 4; i++)
            Scenes.Flick(new Vector2(0, -300), new Vector2(0, -400));
        Assert.False(s.popupWin.activeSelf);
        Finish(s, At(s.placer, 0));
        Assert.Equal(new[] { "PlayToWin" }, Triggers(s.hud));
        Assert.True(s.popupWin.activeSelf);
        Assert.Equal(new[] { true, true, false }, Stars(s.popupWin));
        Assert.True(s.lb.levels[0].completed);
        Assert.Equal(COMPLETION.SS, s.lb.levels[0].stars);
    }

    [Fact]
    public void ADonutHittingAWallShakesBongsAndWobbles()
    {
        Scenes s = Play();
        GameObject donut = At(s.placer, 0);
        // The camera rests at (0, 10, 0), as Scenes places it. The shake moves it, and it is back
        // after 41 frames.
        Vector3 home = s.cam.transform.position;
        Scenes.Contact(donut, s.wall, new Vector3(-1, 0, 0));
        Engine.Frame();
        Assert.NotEqual(home, s.cam.transform.position);
        for (int i = 0; i < 40; i++)
            Engine.Frame();
        Assert.Equal(home, s.cam.transform.position);
        // BongDir faces along the normal the donut received from Contact.
        Assert.Equal(new Vector3(-1, 0, 0), Child(donut, "BongDir").transform.forward);
        Assert.True(Child(donut, "FxBong").activeSelf);
        Assert.True(donut.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(new[] { "Wobble" }, Triggers(donut));
    }

    [Fact]
    public void TheSpawnerPlacesDonutsAndAddsOneForEachCountedUpToTen()
    {
        Scenes s = Play();
        Assert.Equal(new Vector3(-1, 0, 0), At(s.placer, 0).transform.position);
        Assert.Equal(new Vector3(1, 0, 1), At(s.placer, 1).transform.position);
        Finish(s, At(s.placer, 0));
        // One donut is counted and one is placed in its stead, so there are still two children.
        Assert.Equal(2, s.placer.transform.childCount);
        for (int i = 0; i < 10; i++)
            s.gd.AddDonut(CREAMTYPE.STRAWBERRY);
        Assert.Equal(10, s.placer.transform.childCount);
    }

    [Fact]
    public void BackUnloadsTheGameAndShowsTheNextLevelOpen()
    {
        Scenes s = Play();
        Finish(s, At(s.placer, 0));
        // Back is pressed with level 1 won, so the grid must show it done and the next button
        // open.
        Press(s.back);
        Assert.False(s.game);
        Assert.Equal(new[] { "Game1ToLevelSelect" }, Triggers(s.manager));
        Assert.False(s.popup.activeSelf);
        Assert.True(s.panel.activeSelf);
        Assert.True(Child(At(s.grid, 0), "Done").activeSelf);
        // Index 2 opens while index 4 stays locked, so only the next level unlocks.
        Assert.True(At(s.grid, 2).GetComponent<Button>().interactable);
        Assert.False(At(s.grid, 4).GetComponent<Button>().interactable);

        // A second game: one press on Back runs the transition once, and no listener stays on GameData.
        Press(At(s.grid, 2));
        Press(s.play);
        // The press built a second Game scene anew, so s.game and s.back now name its objects, and
        // this frame starts it.
        Engine.Frame();
        Press(s.back);
        Assert.False(s.game);
        Assert.Equal(2, Triggers(s.manager).Count);
        Assert.Equal(0, s.gd.donutAdded.listenerCount);
        Assert.Equal(0, s.gd.capsUsed.listenerCount);
    }
}
