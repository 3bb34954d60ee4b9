/*
 * Checks the main menu in build index 0: the level select, which unlocks buttons by the stored
 * progress, the Play and Survival buttons, the options, Quit, and the menu music. Each test starts
 * from a level or the menu through Game.Play and reads the log and the resulting objects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game;

public class MenuTests
{
    [Fact]
    public void LevelSelectUnlocksBySavedProgressAndLoadsALevel()
    {
        // Reaching level 5 saves it as the progress; quitting to the menu and pressing Play then
        // opens the select instead of starting level 1.
        string log = Play(5, "wait 0.5\nkey Escape\npress Menu\nwait 1\npress Play\nwait 0.7\nhover Level 2\n");
        // Progress 5 makes Level 5 pressable. Level 6 is shown but locked, Level 7 and its label
        // are hidden, and hovering Level 2 ends the log with a dialogue sound.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Named("Level 5").GetComponent<Button>().interactable);
        Assert.False(Named("Level 6").GetComponent<Button>().interactable);
        Assert.True(Named("Level 6").GetComponent<Image>().enabled);
        Assert.False(Named("Level 7").GetComponent<Image>().enabled);
        Assert.False(Named("Level 7 label").GetComponent<TMPro.TMP_Text>().enabled);
        Assert.EndsWith("sound: dialogue03\n", log);

        // Escape closes the level select altogether.
        log = Play(5, "wait 0.5\nkey Escape\npress Menu\nwait 1\npress Play\nkey Escape\nwait 0.1\n");
        Assert.Null(Named("Level select"));
        // A hidden level's button takes no press.
        log = Play(5, "wait 0.5\nkey Escape\npress Menu\nwait 1\npress Play\npress Level 7\nwait 1.6\nlook\npress Level 5\nwait 1.6\n");
        Assert.Contains("scene 0 ", log);
        Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void PlayWithoutProgressStartsLevel1AndSurvivalLoadsItsScene()
    {
        // From the menu, Play loads build index 1 and Survival loads build index 18, each after a
        // 1.6 s wait.
        Play(0, "press Play\nwait 1.6\n");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Play(0, "press Survival\nwait 1.6\n");
        Assert.Equal(18, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void OptionsButtonShowsTheOptionsAndQuitEndsTheGame()
    {
        // Escape or Back closes the options; Back shows no pause menu here.
        string log = Play(0, "press Options\nwait 0.1\nlook\nkey Escape\npress Options\npress Back\npress Quit\nwait 5\n");
        Assert.Contains("  OptionsMenu (0.00, 0.00): canvas on", log);
        Assert.False(Named("OptionsMenu").GetComponent<Canvas>().enabled);
        Assert.False(Named("Pause").GetComponent<Canvas>().enabled);
        Assert.EndsWith("> press Quit\nsound: click\nquit\n", log);
    }

    [Fact]
    public void MenuMusicPlaysItsIntroThenItsLoop()
    {
        // The menu intro is the first sound. The loop starts only after 3.9 s, later than the
        // look.
        string log = Play(0, "wait 3.9\nlook\nwait 0.2\n");
        Assert.StartsWith("sound: menu intro\n", log);
        Assert.True(log.IndexOf("sound: menu loop") > log.IndexOf("> look"));
    }
}
