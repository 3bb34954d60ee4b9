/*
 * Polls the dialogue's sentence count every frame. It plays the start sound once when the count
 * reads 11 and swaps the label text once when it reads 8.
 */
using UnityEngine;
using TMPro;

public class ElvenLips : MonoBehaviour
{
    [SerializeField] string startSound;
    [SerializeField] TextMeshProUGUI nameToChange;
    [SerializeField] string newName;
    [SerializeField] int whenChangeName;

    bool playedStart;
    bool changedName;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // This serialized value is overwritten every frame, so a value set in the inspector has no
        // effect.
        whenChangeName = FindObjectOfType<DialogueManager>().GetSentencesCount();
        if (whenChangeName == 11 && !playedStart) {
            FindObjectOfType<AudioManager>().Play(startSound);
            playedStart = true;
        }
        if (whenChangeName == 8 && !changedName) {
            nameToChange.text = newName;
            changedName = true;
        }

    }
}
