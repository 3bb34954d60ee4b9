/*
 * Each frame it shows its own sprite at tutorial step 2, switches the meat wall on once when the
 * level controller becomes active, and when the wall has been destroyed plays a sound and removes
 * itself.
 */
using UnityEngine;

public class DeleteMeatwallScript : MonoBehaviour
{
    [SerializeField] GameObject levelController;
    [SerializeField] GameObject meatWall;

    bool itsActive;

    DialogueManager2 DM2;

    private void Start()
    {
        DM2 = FindObjectOfType<DialogueManager2>();
    }

    // Update is called once per frame
    void Update()
    {
        if(DM2.GetTutorialStep() == 2)
        {
            GetComponent<SpriteRenderer>().enabled = true;
        }

        if (levelController.activeSelf && !itsActive)
        {
            meatWall.SetActive(true);
            itsActive = true;

        }
        // A destroyed Unity object compares as false, so this fires once the wall is gone.
        if (!meatWall)
        {
            FindObjectOfType<AudioManager>().Play("wilhelm");
            Destroy(gameObject);
        }

    } 
}
