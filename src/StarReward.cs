/*
 * Unlocks its button once the bundle's total stars reach condition. Otherwise it locks the button
 * and shows the stars needed. The check runs again on each enable.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StarReward : MonoBehaviour
{
    public LevelBundle lb;
    public int condition;
    public TMP_Text text;

    private void OnEnable()
    {
        if(condition <= lb.StarCount())
        {
            text.gameObject.SetActive(false);
            GetComponent<Button>().interactable = true;
        }
        else
        {
            GetComponent<Button>().interactable = false;
            text.gameObject.SetActive(true);
            text.text = condition + " x";
        }
    }
}
