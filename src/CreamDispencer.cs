/*
 * Tints the dispenser's particle effects and fluid meshes with its cream colour. Any object with a
 * DonutBehaviour that enters its trigger gets that cream type and colour. A UI button cycles the
 * dispenser through the Donut assets in ld, taking each one's colour, type and icon.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CreamDispencer : MonoBehaviour
{

    [SerializeField] CREAMTYPE creamType;
    [SerializeField] Color creamColor;
    [SerializeField] bool destroyOnComplete;
    [SerializeField] List<ParticleSystem> listFx;
    [SerializeField] List<GameObject> fluids;
    public Image creamIcon;
    public Donut[] ld;
    int current;

    void Start()
    {
        foreach(ParticleSystem fx in listFx)
        {
            var c = fx.main;
            c.startColor = creamColor;
        }
        foreach(GameObject g in fluids)
        {
            g.GetComponent<Renderer>().material.SetColor("_Color", creamColor);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        DonutBehaviour d;
        if (d = other.GetComponent<DonutBehaviour>())
        {
            d.SetCream(creamType, creamColor);
        }
    }

    public void buttonCreamSwitch()
    {
        // current starts at 0 and is incremented before use, so the first press selects ld[1].
        // With three entries, successive presses select indices 1, 2, 0.
        current++;
        if (current >= ld.Length)
            current = 0;

        ChangeCreamType(ld[current]);
    }

    public void ChangeCreamType(Donut d)
    {
        foreach (ParticleSystem fx in listFx)
        {
            var c = fx.main;
            c.startColor = d.color;
        }
        foreach (GameObject g in fluids)
        {
            g.GetComponent<Renderer>().material.SetColor("_Color", d.color);
        }
        creamType = d.creamType;
        creamColor = d.color;
        creamIcon.sprite = d.img;
    }

    public CREAMTYPE GetCreamType()
    {
        return creamType;
    }
}
