/*
 * Sets up the level-select buttons from saved progress in Awake and, after a short delay in Start,
 * flashes every clickable button in turn.
 */
using System.Collections;
using UnityEngine;

public class LvlSelectScript : MonoBehaviour
{
    [SerializeField] private LvlButton[] buttons;
    [SerializeField] private int currentLevel;

    private void Awake()
    {
        currentLevel = PlayerPrefsController.GetCurrentLevel();
        buttons = GetComponentsInChildren<LvlButton>();
        CheckButtons();
    }

    private void Start()
    {
        StartCoroutine(EnableButtons());
    }

    private void CheckButtons()
    {
        for (var i = 0; i < buttons.Length; i++)
        {
            buttons[i].SetMyPos(i);
            // With currentLevel 2, buttons 0 and 1 stay clickable, button 2 becomes unclickable
            // and 3 onward are hidden.
            if (i > currentLevel)
            {
                buttons[i].Disable();
            }

            if (i == currentLevel)
            {
                buttons[i].SetQuestionMark();
            }
        }
    }

    private IEnumerator EnableButtons()
    {
        yield return new WaitForSeconds(0.6f);
        
        foreach(LvlButton button in buttons)
        {
            
            if (button.GetComponent<UnityEngine.UI.Button>().interactable)
            { 
                button.GetComponent<Animator>().SetTrigger("Highlighted");  
                // The pause between Highlighted and Normal makes the flash ripple across the
                // buttons one at a time.
                yield return new WaitForSeconds(0.03f);
                button.GetComponent<Animator>().SetTrigger("Normal"); 
            }
            
        }
    }

    private void Update()
    {
    }
}
