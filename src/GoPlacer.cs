/*
 * In SINGLEOBJECT mode, spawns a copy of the first prefab at each listed position. After each
 * counted donut it adds another copy at a random listed position, as long as it has fewer than ten
 * children.
 */
using UnityEngine;
using System.Collections.Generic;

public enum PLACEMODE { SINGLEOBJECT, LIST, MULTIPLEOBJECT }

public class GoPlacer : MonoBehaviour
{
    public PLACEMODE mode;
    public List<GameObject> gameObjects;
    public List<Vector3> transforms;
    public GameData gd;

    List<GameObject> goInstances = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        // Subscribed in every mode, so Replace runs even when nothing was placed at start.
        gd.donutAdded.AddListener(Replace);
        if (mode == PLACEMODE.SINGLEOBJECT)
        {
            if(gameObjects.Count>0 && transforms.Count>0)
            {
                foreach(Vector3 t in transforms)
                {
                    GameObject g = Instantiate(gameObjects[0]);
                    g.transform.position = t;
                    g.transform.SetParent(transform, true);
                    goInstances.Add(g);
                }
            }
        }
    }

    private void OnDestroy()
    {
        gd.donutAdded.RemoveListener(Replace);
    }

    public void Replace()
    {
        // Counts all child objects, including earlier spawns, so spawning stops at ten. Integer
        // Random.Range excludes its upper bound, so every listed position can be picked.
        if (transform.childCount < 10)
        {
            GameObject g = Instantiate(gameObjects[0]);
            g.transform.position = transforms[Random.Range(0, transforms.Count)];
            g.transform.SetParent(transform, true);
            goInstances.Add(g);
        }
    }

    private void OnDrawGizmos()
    {
        foreach(Vector3 t in transforms)
        {
            Gizmos.DrawSphere(t, 0.2f);
        }
    }
}
