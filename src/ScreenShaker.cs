/*
 * Shakes its object around its starting position. ShakeItOverride sets a duration and radius,
 * replacing any shake underway, and Update jitters the position until the time runs out.
 */
using UnityEngine;

public class ScreenShaker : MonoBehaviour
{
    public static ScreenShaker instance;

    private Vector3 origin;
    private float remainingTime;
    private float intensity;

    // Start is called before the first frame update
    void Start()
    {
        // Callers reach the shaker through this static instance, which is set in Start.
        instance = this;
        origin = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if(remainingTime > 0)
        {
            transform.position = origin + Random.insideUnitSphere * intensity;
            remainingTime -= Time.deltaTime;

            if (remainingTime < 0)
                transform.position = origin;
        }
    }

    public void ShakeItOverride(float duration, float force)
    {
        remainingTime = duration;
        intensity = force;
    }
}
