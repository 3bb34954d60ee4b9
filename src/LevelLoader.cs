using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour
{
  [SerializeField] private float timeToWait;
  private int currentSceneIndex;

  // Start is called before the first frame update
  void Start()
  {
    currentSceneIndex = SceneManager.GetActiveScene().buildIndex;
    // Only scene 0 advances by itself after timeToWait. Other scenes must call LoadNextScene.
    if (currentSceneIndex == 0)
      StartCoroutine(WaitForTime());
  }

  private IEnumerator WaitForTime()
  {
    yield return new WaitForSeconds(timeToWait);

    LoadNextScene();
  }

  public void LoadNextScene()
  {
    // Loads the next build index with no wrap-around after the last scene.
    SceneManager.LoadScene(currentSceneIndex + 1);
  }

  // Update is called once per frame
  void Update()
  {

  }
}
