/*
 * A bundle asset that holds an array of Donut definitions.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "B_donuts",  menuName = "ScriptableObjects/Bundles/Donuts", order =1)]
public class Donuts : ScriptableObject
{
    public Donut[] list;
}
