/*
 * Level asset with per-cream goals, flick thresholds for star ratings, and saved completion state.
 * CpLevel copies another level's values into this one and remembers that source, so GetLevel can
 * hand the source to GameData.
 */
using UnityEngine;

[System.Serializable]
public enum COMPLETION {NONE,S,SS,SSS}

[CreateAssetMenu(fileName = "Level_", menuName = "ScriptableObjects/Level", order = 3)]
public class Level : ScriptableObject
{
    /// <summary>
    /// One needed count per CREAMTYPE value, NONE included, indexed by the enum's value.
    /// </summary>
    public int[] objectives = new int[System.Enum.GetValues(typeof(CREAMTYPE)).Length];
    public bool completed;
    public COMPLETION stars;
    public int[] starConditions = new int[3];
    public int capsCount;

    private Level lvl;

    public void CpLevel(Level from)
    {
        completed = from.completed;
        stars = from.stars;
        capsCount = from.capsCount;
        // Cloning keeps later edits to this copy's arrays off the source level.
        objectives = (int[])from.objectives.Clone();
        starConditions = (int[])from.starConditions.Clone();
        lvl = from;
    }

    public Level GetLevel()
    {
        return lvl;
    }

}
