/*
 * Tracks a donut's cream and decoration as dispensers and sprinkles set them. Once both are set
 * and the body has nearly stopped, it fires the "Die" animation. Wall hits shake the screen and
 * play a bump effect and sound. Comptabilize reports the cream to GameData and destroys the donut.
 */
using UnityEngine;

public class DonutBehaviour : MonoBehaviour
{
    [SerializeField] GameObject donutModel;
    [SerializeField] GameObject FxCream;
    [SerializeField] GameObject donutDecoration;
    [SerializeField] GameObject FxDecoration;
    [SerializeField] GameObject bongDir;
    [SerializeField] GameObject FxBong;
    [SerializeField] GameData gameData;
    public AudioSource sfx;

    CREAMTYPE cream;
    DECOTYPE decoration;
    bool isDead;

    public void SetCream(CREAMTYPE c, Color cc)
    {
        cream = c;
        donutModel.GetComponent<Renderer>().material.SetColor("_ShapeColor", cc);
        FxCream.SetActive(true);
        var n = FxCream.GetComponent<ParticleSystem>().main;
        n.startColor = cc;
        ChkCompletion();
    }
    public void SetDecoration(DECOTYPE d)
    {
        decoration = d;
        donutDecoration.SetActive(true);
        FxDecoration.SetActive(true);
        ChkCompletion();
    }

    public void ChkCompletion()
    {
        // isDead only marks the donut as ready; the death animation waits in Update until the
        // donut slows down.
        if(cream!=CREAMTYPE.NONE && decoration != DECOTYPE.NONE)
        {
            isDead = true;
        }
    }

    public void Comptabilize()
    {
        gameData.AddDonut(cream);
        Destroy(gameObject);
    }


    void Update()
    {
        if (isDead)
        {
            // At a speed of 0.1 or less the trigger fires. Clearing isDead keeps it from firing
            // again on every later frame.
            if (GetComponent<Rigidbody>().velocity.magnitude <= 0.1f && cream != CREAMTYPE.NONE && decoration != DECOTYPE.NONE)
            {
                GetComponent<Animator>().SetTrigger("Die");
                isDead = false;
            }
        }
    }


    private void OnCollisionEnter(Collision collision)
    {
        if(collision.collider.gameObject.tag == "Wall")
        {
            ScreenShaker.instance.ShakeItOverride(0.5f, 0.02f);
            // Points the bump effect along the normal of the first contact.
            bongDir.transform.forward = collision.GetContact(0).normal;
            FxBong.SetActive(true);
            sfx.Play();
        }
    }
}
