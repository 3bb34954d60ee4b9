using UnityEngine;
using TMPro;

public class SpiderNameChange : MonoBehaviour
{

    [SerializeField] private int whenChangeName;
    [SerializeField] private TextMeshProUGUI nameToChange;
    [SerializeField] private bool nameChanged;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The field is overwritten from the dialogue manager every frame. The name is replaced
        // once, when three sentences are reached.
        whenChangeName = FindObjectOfType<DialogueManager>().GetSentencesCount();

        if(whenChangeName == 3 && !nameChanged)
        {
            nameToChange.text = "Stanley Muskyweb";
            nameChanged = true;
        }
    }
}
