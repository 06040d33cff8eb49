/*
 * Applies its decoration type to any donut whose collider enters its trigger, which may complete
 * that donut.
 */
using UnityEngine;

public class Sprinkles : MonoBehaviour
{
    [SerializeField] DECOTYPE decorationType;
    [SerializeField] bool destroyOnComplete;


    private void OnTriggerEnter(Collider other)
    {
        DonutBehaviour d;
        if(d = other.GetComponent<DonutBehaviour>())
        {
            d.SetDecoration(decorationType);
        }
    }

    public DECOTYPE GetDecorationType()
    {
        return decorationType;
    }
}
