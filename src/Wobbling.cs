/*
 * Plays the Animator's "Wobble" trigger when this object hits a Wall-tagged collider, if it has an
 * Animator.
 */
using UnityEngine;

public class Wobbling : MonoBehaviour
{
    private Animator aController;

    void Start()
    {
        aController = GetComponent<Animator>();
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(collision.collider.gameObject.tag == "Wall" && aController)
        {
            aController.SetTrigger("Wobble");
        }
    }
}
