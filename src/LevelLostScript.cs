/*
 * Fills the lost-level text with a randomly assembled message each time the object is enabled, and
 * its retry button restarts the level through LevelController.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelLostScript : MonoBehaviour
{
  [SerializeField] private TextMeshProUGUI texty;
  [SerializeField] private string alwaysSamePart;
  [SerializeField] private string[] adjectives;
  [TextArea(2, 15)]
  [SerializeField] private string[] filler;

  void OnEnable()
  {
    texty.text = GenerateRandomLoseMessage();
  }

  public void RetryButton()
  {
    FindObjectOfType<LevelController>().RestartLevel();
  }

  private string GenerateRandomLoseMessage()
  {
    int firstPartIndex = Random.Range(0, adjectives.Length);
    int secondPartIndex = Random.Range(0, filler.Length);

    // Both arrays need at least one entry. No space is added between alwaysSamePart and the
    // filler, so any spacing must come from the strings themselves.
    return "the " + adjectives[firstPartIndex] + " " + alwaysSamePart + filler[secondPartIndex];
  }

  // Start is called before the first frame update
  void Start()
  {

  }

  // Update is called once per frame
  void Update() { }
}
