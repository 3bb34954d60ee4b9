using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
    DialogueManager2 dialMan;
    [SerializeField]bool isSkellybutton = false;

    void OnMouseDown()
    {
        
       // Any object with this component advances step 0 on click.
       if( dialMan.GetTutorialStep() < 1)
        {
            dialMan.AdvanceTutorial();
            print("clicked altar");
        }


        // A click advances at any step below 5, but the Alpha2 hotkey only advances at step 4.
        // Both also require canDrop. A click at step 0 advances once, by the check above.
        else if (isSkellybutton && dialMan.GetTutorialStep() < 5 && GetComponent<DefenderButton>().canDrop)
        {
            dialMan.AdvanceTutorial();
        }

    }
    void Start()
    {
        dialMan = FindObjectOfType<DialogueManager2>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1) && dialMan.GetTutorialStep() < 1)
        {
            dialMan.AdvanceTutorial();
            print("hotkeyed altar");
        }
        if (Input.GetKeyDown(KeyCode.Alpha2) && isSkellybutton && dialMan.GetTutorialStep() == 4 && GetComponent<DefenderButton>().canDrop)
        {
            dialMan.AdvanceTutorial();
        }

    }
}
