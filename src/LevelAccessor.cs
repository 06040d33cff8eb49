/*
 * Rebuilds the level select grid each time it is enabled. It creates one numbered button per level
 * in the bundle, with spacer prefabs between them and marks on finished levels. Clicking a button
 * copies that level into selectedLevel and opens the popup.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelAccessor : MonoBehaviour
{
    [SerializeField] LevelBundle lb;
    [SerializeField] GameObject butonPrefab;
    [SerializeField] GameObject verticalPrefab;
    [SerializeField] GameObject horizontalPrefab;
    [SerializeField] GameObject holder;


    [SerializeField] GameObject popup;
    [SerializeField] Level selectedLevel;

    void OnEnable()
    {
        bool lastCompleted = true;
        int i = 0;
        for (int i1 = holder.transform.childCount - 1; i1 >= 0; --i1)
            Destroy(holder.transform.GetChild(i1).gameObject);
        foreach (Level l in lb.levels)
        {
            GameObject newUi = Instantiate(butonPrefab, transform.position, transform.rotation);
            newUi.transform.SetParent(holder.transform, false);
            newUi.GetComponentInChildren<TMP_Text>().text = "Level\n" + (i + 1);
            // The index is stored in the button's name and parsed back in the click handler, so
            // each button launches its own level.
            newUi.name = i+"";

            newUi.GetComponent<Button>().onClick.AddListener(() => {LaunchLevel(int.Parse(newUi.name));});

            // After every fifth button, nine horizontal spacers are added; otherwise one vertical
            // spacer follows.
            if((i+1)%5 == 0)
            {
                for(int j = 0; j < 9; j++)
                {
                    Instantiate(horizontalPrefab, transform.position, transform.rotation).transform.SetParent(holder.transform, false);
                }
            }
            else
            {
                GameObject g = Instantiate(verticalPrefab, transform.position, transform.rotation);
                g.transform.SetParent(holder.transform, false);
            }

            if (!l.completed)
            {
                // Hides the second Image found in the button's hierarchy when the level is
                // unfinished.
                newUi.GetComponentsInChildren<Image>()[1].gameObject.SetActive(false);
                // The first unfinished level stays clickable. lastCompleted never turns true
                // again, so every later unfinished level is locked.
                if (lastCompleted)
                    lastCompleted = false;
                else
                    newUi.GetComponent<Button>().interactable = false;
            }
            i++;
        }
    }

    public void LaunchLevel(int n)
    {
        selectedLevel.CpLevel(lb.levels[n]);
        popup.SetActive(true);

    }
}
