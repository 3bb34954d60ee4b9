/*
 * Passes its serialized Dialogue to the scene's DialogueManager on TriggerDialogue and exposes it
 * through GetDialogue.
 */
using UnityEngine;

public class DialogueTrigger : MonoBehaviour
{
    [SerializeField] private Dialogue dialogue;

    public void TriggerDialogue()
    {
        FindObjectOfType<DialogueManager>().StartDialogue(dialogue);
    }

    public Dialogue GetDialogue()
    {
        return dialogue;
    }
}
