/*
 * Flick control for the player piece. A touch that starts over the piece shows an aim line, and
 * lifting the finger pushes its rigidbody horizontally in the swipe's direction and records a
 * flick in GameData. Hitting a donut triggers "Bang", and ResetPosition returns the piece to its
 * spawn point.
 */
using UnityEngine;

public class SwipeControll : MonoBehaviour
{

    Vector2 startPos;                // Position where touch phase = began
    Vector2 endPos;                  //Position where touch phase = ended
    Vector2 direction;               //Position where swipe phase = direction of swipe
    float touchStartTime, touchEndTime;
    [Range(0.1f, 5f)] public float multiplier = 0.1f;
    public float MaxCap = 100;
    public GameData gd;

    public LineRenderer line;
    private Vector3 spawnPosition;

    public void Start()
    {
        spawnPosition = transform.position;
        line.enabled = false;
    }
    void Update()
    {
        bool touchOnPlayer = false;

        Vector3 touchPos = new Vector3(0, 0, 0);
        if (Input.touchCount > 0)
        {
            // The touch is turned into a world point, and a ray is cast straight down from it to
            // test whether it lies over the Player-tagged object.
            touchPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
            Ray ray = new Ray(touchPos, Vector3.down);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, Mathf.Infinity, -65))
            {
                if (hit.collider.gameObject.tag == "Player")
                {
                    touchOnPlayer = true;
                }
            }
        }

        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began && touchOnPlayer)       // swipe starting
        {
            touchStartTime = Time.time;                   //note down current time 
            startPos = Input.GetTouch(0).position;            // store position where the user started touching        
            line.enabled = true;

        }

        if (Input.touchCount > 0)        // continuous swipe
        {
            // touchStartTime doubles as the drag flag. It is nonzero only after a touch began on
            // the player, and finishing a flick sets it back to 0.
            if (Input.GetTouch(0).phase != TouchPhase.Ended && touchStartTime != 0)
            {
                line.SetPositions(new Vector3[] { transform.position, new Vector3(touchPos.x, transform.position.y, touchPos.z) });
            }
        }


        if (Input.touchCount > 0)        // user lift finger triggering the force
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended && touchStartTime != 0)
            {     // note down the time and position where the user finished swipe
                touchOnPlayer = false;
                line.enabled = false;
                touchEndTime = Time.time;
                endPos = Input.GetTouch(0).position;

                // Maps the screen-space swipe onto the ground plane, with screen y becoming world
                // z. For example, a swipe of (30, 40) pixels gives direction (0.6, 0, 0.8) and a
                // size of 0.1 × 50 = 5 at a multiplier of 0.1.
                Vector3 force = endPos - startPos;
                force.z = force.y;
                force.y = 0;

                GetComponent<Rigidbody>().AddForce(force.normalized * Clamp(0, MaxCap, multiplier * force.magnitude));
                touchStartTime = 0;
                gd.CapsUsed();
            }
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(collision.collider.gameObject.tag == "Donuts")
        {
            GetComponent<Animator>().SetTrigger("Bang");
        }
    }

    public void ResetPosition()
    {
        GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        transform.position = spawnPosition;
        GetComponent<Animator>().SetTrigger("Reset");
    }

    /// <summary>
    /// Returns t limited to the range [a, b]. The caller passes 0 and MaxCap, so the flick force is
    /// never negative and never exceeds MaxCap.
    /// </summary>
    public float Clamp(float a, float b, float t)
    {
        if (t < a)
            return a;
        if (t > b)
            return b;
        return t;
    }
}
