/*
 * Shared asset that holds the current level's per-cream progress and flick count.
 * ResetCurrentLevel needs SetLevel to have been called first. AddDonut and CapsUsed bump the
 * counts and raise the events the HUD listens to. MarkCompleted turns the flick count into a
 * rating saved on the level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable] 
public struct Counter {
    public int completed;
    public int needed;

    public Counter(int a, int b)
    {
        completed = a;
        needed = b;
    }
}

[CreateAssetMenu(fileName = "GameData", menuName = "ScriptableObjects/GameData", order = 1)]
public class GameData : ScriptableObject
{
    public List<Counter> ldonut = new List<Counter>() ;
    public int nbCoups = 0;
    private Level lvl;

    public UnityEvent donutAdded;
    public UnityEvent capsUsed;
    public UnityEvent exitGame;

    public void SetLevel(Level l)
    {
        lvl = l;
    }

    public void ResetCurrentLevel() 
    {
        ldonut = new List<Counter>();
        int i = 0;
        // Adds one counter per CREAMTYPE value, NONE included, so ldonut[(int)t] lines up with
        // objectives[(int)t].
        foreach(CREAMTYPE t in System.Enum.GetValues(typeof(CREAMTYPE)))
        {
            ldonut.Add(new Counter(0, lvl.objectives[i]));
            i++;
        }
        nbCoups = 0;
    }

    public void AddDonut(CREAMTYPE ct)
    {
        // A type beyond the list is not counted, but donutAdded still fires. Counter is a struct,
        // so the list entry is replaced with a new value rather than modified in place.
        if(ct < (CREAMTYPE)ldonut.Count)
            ldonut[(int)ct] = new Counter(ldonut[(int)ct].completed + 1, ldonut[(int)ct].needed);
        
        donutAdded.Invoke();
    }

    public void CapsUsed()
    {
        nbCoups++;
        capsUsed.Invoke();
    }

    public void EndGame()
    {
        exitGame.Invoke();
    }

    public bool LevelCompleted()
    {
        // Returns true for an empty list, or when every goal has been reached.
        foreach(Counter c in ldonut)
        {
            if (c.completed < c.needed)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Any finish gets S; at most starConditions[1] flicks gives SS, at most starConditions[2]
    /// gives SSS. E.g. conditions 8,5,3 with 4 flicks gives SS. The level keeps its best rating.
    /// </summary>
    public COMPLETION MarkCompleted()
    {
        lvl.completed = true;
        COMPLETION c = COMPLETION.S;
        if (nbCoups <= lvl.starConditions[1])
            c = COMPLETION.SS;
        if (nbCoups <= lvl.starConditions[2])
            c = COMPLETION.SSS;

        if (c > lvl.stars)
            lvl.stars = c;
        return c;
    }
}
