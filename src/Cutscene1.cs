using UnityEngine;

/// <summary>
/// The boss level's ending: the boss's death, then the final cutscene with its continue button.
/// </summary>
public class Cutscene1 : MonoBehaviour
{
    [SerializeField] private GameObject finalCutscene;

    public void StartCutscene()
    {
        FindObjectOfType<TooltipScript>().CutSceneStarted();
        FindObjectOfType<MusicLooper>().FadeMusic();
        FindObjectOfType<BeanclampUnit>().StartDeath();
    }

    public void FinalCutscene()
    {
        finalCutscene.SetActive(true);
    }
}
