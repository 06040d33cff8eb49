/*
 * Fills the level info popup each time it is enabled. It shows the stars earned on the level in
 * sl, the three star thresholds, a message chosen by the rating, and one line per cream type with
 * a nonzero goal.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InfoLevel : MonoBehaviour
{
    public Level sl;

    [SerializeField] GameObject star1;
    [SerializeField] GameObject star2;
    [SerializeField] GameObject star3;

    [SerializeField] TMP_Text condition1;
    [SerializeField] TMP_Text condition2;
    [SerializeField] TMP_Text condition3;

    [SerializeField] GameObject comandHolder;
    [SerializeField] GameObject linePrefab;
    public Sprite[] imgs;

    [SerializeField] TMP_Text dialogue;

    private void OnEnable()
    {
        DisplayInfo();
    }

    public void DisplayInfo()
    {
        // Ratings are ordered NONE < S < SS < SSS, so each higher comparison lights one more star.
        if (sl.stars > COMPLETION.NONE)
            star1.SetActive(true);
        else
            star1.SetActive(false);
        if (sl.stars > COMPLETION.S)
            star2.SetActive(true);
        else
            star2.SetActive(false);
        if (sl.stars > COMPLETION.SS)
            star3.SetActive(true);
        else
            star3.SetActive(false);

        condition1.text = "<" + sl.starConditions[0];
        condition2.text = "<" + sl.starConditions[1];
        condition3.text = "<" + sl.starConditions[2];

        ChooseDialog();

        // Removes the lines left by an earlier display before building new ones.
        for(int i = comandHolder.transform.childCount-1 ; i >= 0;--i)
            Destroy(comandHolder.transform.GetChild(i).gameObject);

        int counter = 0;
        // counter tracks the cream type's index, so imgs[counter] matches the goal even when
        // earlier types were skipped. For example, goals 0,0,4,0 give one line showing imgs[2] and
        // "x 4".
        foreach(int i in sl.objectives)
        {
            if (i>0)
            {
                GameObject g = Instantiate(linePrefab, transform.position, transform.rotation);
                g.transform.SetParent(comandHolder.transform, false);
                g.GetComponentInChildren<Image>().sprite = imgs[counter];
                g.GetComponentInChildren<TMP_Text>().text = "................ x " + i;
            }
            counter++;
        }
    }

    public void ChooseDialog()
    {
        // Each later check overwrites the text, so the message for the highest rating reached
        // wins.
        dialogue.text = "Good luck with this one.";
        if(sl.stars > COMPLETION.NONE)
        {
            dialogue.text = "You did it !\nBut can you make it to 3 stars ?";
        }
        if (sl.stars > COMPLETION.S)
        {
            dialogue.text = "wow ! Impressive !\nGo for 3 stars !";
        }
        if (sl.stars > COMPLETION.SS)
        {
            dialogue.text = "You nailed it !\nYou should go for harder challenge now.";
        }
    }
}
