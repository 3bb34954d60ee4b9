/*
 * Runs the main menu: a one-second fade on start, a level-select panel toggled by buttons and
 * Escape, and scene loads that play a fade-out before jumping a given number of build indices past
 * the current scene. currentLvl comes from saved progress and decides whether the level select
 * opens at all.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    [SerializeField] private GameObject levelSelect;
    [SerializeField] private int currentLvl;
    [SerializeField] private GameObject fadeOut;

    private void Start()
    {
        currentLvl = PlayerPrefsController.GetCurrentLevel();
        StartCoroutine(BeginLevel());

    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape only closes the panel; OpenLevelSelect toggles, so calling it while open
            // hides it.
            if (levelSelect.activeSelf)
            {
                OpenLevelSelect();
            }
        }
    }

    public void OpenLevelSelect()
    {
        // With progress still at level 0, the first level starts directly instead of the panel
        // opening.
        if (currentLvl == 0)
        {
            StartGame();
            return;
        }

        // Toggles the level select on and off
        levelSelect.SetActive(!levelSelect.activeSelf);
        if (levelSelect.activeSelf)
        {
            // Animation recycling
            levelSelect.GetComponent<Animator>().Play("level select anim");
        }
    }

    private IEnumerator BeginLevel()
    {
        fadeOut.SetActive(true);
        yield return new WaitForSeconds(1);
        fadeOut.SetActive(false);
    }

    public void StartSurvival()
    {
        // Survival mode is the scene 18 build indices after the current one.
        StartCoroutine(NextLevel(18));
    }

    public void OpenOptions()
    {
        FindObjectOfType<PauseMenuScript>().OptionsToggle();
    }

    public void StartGame()
    {
        StartCoroutine(NextLevel(1));
    }

    public void StartALevel(int number)
    {
        StartCoroutine(NextLevel(number));
    }

    private IEnumerator NextLevel(int number)
    {
        fadeOut.SetActive(true);
        fadeOut.GetComponent<Animator>().SetTrigger("fadeOut");
        // The wait lets the fade-out animation play before the scene is replaced.
        yield return new WaitForSeconds(1.5f);
        // number is an offset, not an index: from build index 0, StartALevel(3) loads scene 3.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + number);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
