/*
 * Runs the in-game HUD. At start it resets the level progress in GameData, builds one counter per
 * cream type with a nonzero goal plus one flick counter, and subscribes to GameData's events. Each
 * counted donut refreshes the "completed / needed" texts. Once every goal is met, it rates the
 * level and shows one to three stars.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Game1 : MonoBehaviour
{
    public GameData gd;
    public GameObject UiDonutCountHolder;
    public GameObject UiPrefabCounter;
    public Sprite[] imgs;
    public GameObject UiCapsCountHolder;
    public GameObject UiPrefabCapsCount;
    public GameObject popupWin;
    public GameObject popupLose;

    List<CREAMTYPE> listCreams = new List<CREAMTYPE>();
    List<GameObject> listUis = new List<GameObject>();
    GameObject capCounter;
    int usedCaps;

    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    void Start()
    {
        gd.ResetCurrentLevel();
        usedCaps = 0;
        int i = 0;
        foreach(Counter c in gd.ldonut)
        {
            // Only types with a goal get a UI entry, so listUis can be shorter than gd.ldonut. i
            // still advances for every type, so imgs stays indexed by cream type.
            if(c.needed>0)
            {
                GameObject g = Instantiate(UiPrefabCounter, transform.position, transform.rotation);
                g.transform.SetParent(UiDonutCountHolder.transform, false);

                g.GetComponentInChildren<Image>().sprite = imgs[i];
                listUis.Add(g);
            }
            i++;

        }
        UiDonutCountHolder.SetActive(false);
        UiDonutCountHolder.SetActive(true);
        
        for(int j = 0; j < 1; j++)
        {
            GameObject g = Instantiate(UiPrefabCapsCount, transform.position, transform.rotation);
            g.transform.SetParent(UiCapsCountHolder.transform, false);
            capCounter = g;
        }

        gd.donutAdded.AddListener(RefreshDonutCount);
        gd.capsUsed.AddListener(CapCount);
        RefreshDonutCount();
    }

    /// <summary>
    /// Takes its listeners off the GameData asset, which outlives the Game scene.
    /// </summary>
    private void OnDestroy()
    {
        gd.donutAdded.RemoveListener(RefreshDonutCount);
        gd.capsUsed.RemoveListener(CapCount);
    }

    public void RefreshDonutCount()
    {
        int i = 0;
        foreach(Counter c in gd.ldonut)
        {
            if (c.needed > 0)
            {
                // This i advances only on entries with a goal, matching the order listUis was
                // built in. For example, goals 0,3,0,2 put type 1 in listUis[0] and type 3 in
                // listUis[1].
                listUis[i].GetComponentInChildren<TMP_Text>().text = c.completed + " / " + c.needed.ToString();
                i++;
            }
        }
        // Types with a goal of 0 count as met from the start, so only the nonzero goals decide
        // completion.
        if(gd.LevelCompleted())
        {
            GameWon();
        }
    }

    public void CapCount()
    {
        usedCaps++;
        capCounter.GetComponentInChildren<TMP_Text>().text = "x " + usedCaps;
    }

    public void GoBackToLevelSelect()
    {
        gd.EndGame();
    }

    public void GameWon()
    {
        COMPLETION c = gd.MarkCompleted();

        // Ratings are ordered NONE < S < SS < SSS, so S lights one star, SS two and SSS three.
        if (c > COMPLETION.NONE)
            star1.SetActive(true);
        else
            star1.SetActive(false);
        if (c > COMPLETION.S)
            star2.SetActive(true);
        else
            star2.SetActive(false);
        if (c > COMPLETION.SS)
            star3.SetActive(true);
        else
            star3.SetActive(false);

        GetComponent<Animator>().SetTrigger("PlayToWin");
    }
}
