/*
 * Controls the pause and options canvases from an object kept across scene loads. Escape in the
 * main menu (build index 0) only closes an open options canvas; in other scenes it toggles
 * pausing, or leaves options for the pause canvas. Pausing shows the pause canvas and sets
 * Time.timeScale to 0; unpausing restores it to 1. Restart and quit save stats through a
 * LevelController when one is present before loading or quitting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseMenuScript : MonoBehaviour
{
    [SerializeField] public bool isPaused;
    [SerializeField] private GameObject pauseMenuUI;
    [SerializeField] private GameObject optionsMenuUI;
    [SerializeField] private Canvas optionsCanvas;
    [SerializeField] private Canvas pauseCanvas;
    [SerializeField] private Toggle fsButton;

    private void Awake()
    {
        SetupSingleton();
    }

    private void SetupSingleton()
    {
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }

        else
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    private void Start()
    {
        // Both canvases are read from their UI objects here, replacing any inspector values;
        // Update relies on optionsCanvas being set.
        optionsCanvas = optionsMenuUI.GetComponent<Canvas>();
        pauseCanvas = pauseMenuUI.GetComponent<Canvas>();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (SceneManager.GetActiveScene().buildIndex == 0)
            {
                if (optionsCanvas.enabled)
                {
                    OptionsToggle();
                }
            }
            else
            {
                if (!optionsCanvas.enabled)
                {
                    PauseGame();
                }
                else
                {
                    DisableOptions();
                }
            }
        }
    }

    public void PauseGame()
    {
        isPaused = !isPaused;
        ActivatePauseMenu(isPaused);
    }

    public void RestartLevel()
    {
        // PauseGame flips the state: called while paused it unpauses and resets Time.timeScale to
        // 1, which matters because this object and the time scale both carry into the reloaded
        // scene.
        PauseGame();
        if (FindObjectOfType<LevelController>())
        {
            FindObjectOfType<LevelController>().SaveStats();
        }

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void QuitToMenu()
    {
        // Same unpause as in RestartLevel, so the menu scene does not open with time stopped.
        PauseGame();
        if (FindObjectOfType<LevelController>())
        {
            FindObjectOfType<LevelController>().SaveStats();
        }

        SceneManager.LoadScene(0);
    }

    public void QuitApp()
    {
        if (FindObjectOfType<LevelController>())
        {
            FindObjectOfType<LevelController>().SaveStats();
        }

        Application.Quit();
    }

    public void EnableOptions()
    {
        // The toggle is synced to the current screen mode before the canvas is shown.
        fsButton.isOn = Screen.fullScreen;
        FindObjectOfType<OptionsController>().ResolutionCheck();
        optionsCanvas.enabled = true;
        pauseCanvas.enabled = false;
    }

    public void OptionsToggle()
    {
        // Only the options canvas flips; the pause canvas and time scale are left as they are.
        optionsCanvas.enabled = !optionsCanvas.enabled;
        
    }

    /// <summary>
    /// Goes back to the pause menu only where the game is paused, not in the main menu.
    /// </summary>
    public void DisableOptions()
    {
        optionsCanvas.enabled = false;
        pauseCanvas.enabled = isPaused;
    }

    public void ActivatePauseMenu(bool status)
    {
        pauseCanvas.enabled = status;
        if (status)
        {
            // A time scale of 0 halts deltaTime-scaled movement, physics and WaitForSeconds until
            // it is set back to 1.
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
}
