/*
 * Plays a "fly in" animation with a sound once DialogueManager's sentence count equals
 * whenToDisplay, then plays "fly in reverse" and destroys the object a second later when the count
 * equals whenToLeave.
 */
using UnityEngine;

public class DisplayDuringDialogue : MonoBehaviour
{
    private DialogueManager dialogueManager;

    [SerializeField] private bool playSound = true;
    [SerializeField] private int whenToDisplay;
    [SerializeField] private int whenToLeave;
    [SerializeField] private GameObject glow;
    [SerializeField] private int sentenceCount;
    [SerializeField] private string customSound;

    private bool playedAnim;

    private Animator anim;

    
    // Start is called before the first frame update
    void Start()
    {
        dialogueManager = FindObjectOfType<DialogueManager>();
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Copied each frame into a serialized field that only this line writes.
        sentenceCount = dialogueManager.GetSentencesCount();

        if(dialogueManager.GetSentencesCount() == whenToDisplay && !playedAnim)
        {
            anim.Play("fly in");

            if (playSound)
            {
                // A null or empty customSound falls back to "fanfare01".
                if (!string.IsNullOrEmpty(customSound))
                {
                    FindObjectOfType<AudioManager>().Play(customSound);
                }
                else
                {
                    FindObjectOfType<AudioManager>().Play("fanfare01");
                }
            }

            // Set after the first display so the fly-in and sound happen only once, and the leave
            // check cannot fire before it.
            playedAnim = true;
        }

        if(playedAnim && dialogueManager.GetSentencesCount() == whenToLeave)
        {
            anim.Play("fly in reverse");
            Destroy(this.gameObject,1f);
        }
    }

}
