/*
 * Asset listing the levels. StarCount sums their ratings, from 0 for NONE up to 3 for SSS.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "LevelBundle_", menuName ="ScriptableObjects/Level bundle", order =2)]
public class LevelBundle : ScriptableObject
{
    public List<Level> levels;

    public int StarCount()
    {
        int i = 0;
        foreach(Level l in levels)
        {
            i += (int)l.stars;
        }
        return i;
    }
}
