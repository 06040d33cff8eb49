using UnityEngine;

/// <summary>
/// A set of donut options, listed in one asset.
/// </summary>
[CreateAssetMenuAttribute(fileName = "B_donuts",  menuName = "ScriptableObjects/Bundles/Donuts", order =1)]
public class Donuts : ScriptableObject
{
    public Donut[] list;
}
