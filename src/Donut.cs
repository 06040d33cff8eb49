/*
 * Cream and decoration enums, plus a Donut asset that pairs an icon and colour with a cream and
 * decoration type.
 */
using UnityEngine;

public enum CREAMTYPE { NONE, CHOCOLATE, STRAWBERRY, VANILLA }
public enum DECOTYPE { NONE, SPRINKLES }

[CreateAssetMenu(fileName = "Donut_", menuName = "ScriptableObjects/Donut", order = 1)]
public class Donut : ScriptableObject
{
    public Sprite img;
    public Color color;
    public CREAMTYPE creamType;
    public DECOTYPE decoType;
}
