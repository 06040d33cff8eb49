/*
 * Counts the linked donut and destroys it when this object's particle system stops.
 */
using UnityEngine;

public class DonutIsDead : MonoBehaviour
{
    [SerializeField] DonutBehaviour d;

    private void OnParticleSystemStopped()
    {
        d.Comptabilize();
    }
}
