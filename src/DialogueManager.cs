using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows a story dialogue: the speaker's name and one sentence at a time, typed out; a click moves
/// to the next. When it ends the level controller is told.
/// </summary>
public class DialogueManager : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI nameText;
    [SerializeField] private TextMeshProUGUI dialogueText;
    [SerializeField] private GameObject dialogueBox;

    private Queue<string> sentences = new Queue<string>();
    private int dialoguesStarted;
    private bool talking;

    public void StartDialogue(Dialogue dialogue)
    {
        dialoguesStarted++;
        talking = true;
        dialogueBox.SetActive(true);
        nameText.text = dialogue.name;

        sentences.Clear();
        foreach (string sentence in dialogue.sentences)
        {
            sentences.Enqueue(sentence);
        }
        DisplayNextSentence();
    }

    void Update()
    {
        // Clicks on the pause menu do not advance the dialogue.
        if (talking && Input.GetMouseButtonDown(0) && !FindObjectOfType<PauseMenuScript>().isPaused)
        {
            DisplayNextSentence();
        }
    }

    public void DisplayNextSentence()
    {
        if (sentences.Count == 0)
        {
            EndDialogue();
            return;
        }
        StopAllCoroutines();
        StartCoroutine(TypeSentence(sentences.Dequeue()));
    }

    IEnumerator TypeSentence(string sentence)
    {
        dialogueText.text = string.Empty;
        foreach (char letter in sentence)
        {
            dialogueText.text += letter;
            yield return null;
        }
    }

    private void EndDialogue()
    {
        talking = false;
        dialogueBox.SetActive(false);
        FindObjectOfType<LevelController>().dialogueFinished();
    }

    /// <summary>
    /// The sentences still queued after the one shown.
    /// </summary>
    public int GetSentencesCount()
    {
        return sentences.Count;
    }

    /// <summary>
    /// The dialogues started after the first.
    /// </summary>
    public int GetExtraTriggerCount()
    {
        return dialoguesStarted - 1;
    }
}
