/*
 * Drives level scenes through Game.Play with newline-separated input scripts and checks both the
 * returned log and the objects left when the script ends. In the log, "> " echoes each command,
 * "sound: " lines mark clips played, and "look" lists objects with their positions. Each assertion
 * reads the state left by the most recent Play, so a second Play in a test replaces what the first
 * one built. Intro is the shared prefix that takes a level through its opening story until the
 * level starts, and most scripts add to it.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game;

public class LevelTests
{
    /// <summary>
    /// Reads the number shown by the on-screen "Dread" text, so checks go through the display
    /// rather than a field; int.Parse throws, failing the test, if that text is not an integer.
    /// </summary>
    static int Dread => int.Parse(Text("Dread"));

    [Fact]
    public void IntroIsTypedOutAndClicksStartTheLevel()
    {
        // The look at 1.1 s shows the sentence only typed as far as "Heroes ", and the one at 1.6
        // s shows it in full. Two clicks at (4, 2) after that are still not enough to start the
        // level.
        string log = Play(5, "wait 1.1\nlook\nwait 0.5\nlook\nclick 4 2\nclick 4 2\n");
        Assert.Contains("  Sentence (4.90, 0.40): text \"Heroes \"", log);
        Assert.Contains("  Sentence (4.90, 0.40): text \"Heroes are coming for level 5.\"", log);
        Assert.False(All<LevelController>()[0].levelStarted);
        Assert.False(All<TacticsWheelPopup>()[0].enabled);

        // Clicks on the pause menu do not advance it.
        Play(5, "wait 1.5\nkey Escape\nclick 4 2\nclick 4 2\nclick 4 2\nclick 4 2\n");
        Assert.False(All<LevelController>()[0].levelStarted);

        // Level 5 starts with 100 dread, which the placement tests spend from.
        Play(5, Intro);
        Assert.True(All<LevelController>()[0].levelStarted);
        Assert.True(All<TacticsWheelPopup>()[0].enabled);
        Assert.NotNull(Named("Timer"));
        Assert.Equal(100, Dread);
        Assert.Null(Named("Dialogue box"));
    }

    [Fact]
    public void UnitIsPlacedSnappedForItsDreadAndRightClickCancelsTheSelection()
    {
        // Moving to (1, 4.4) hovers the first unit button, which shows its cost. The click at
        // (2.2, 2.1) lands on the grid square at (2, 1.9), and 100 - 50 leaves 50, which is not
        // enough for the Alpha2 unit, so that key only plays the error sound.
        string log = Play(5, Intro + "move 1 4.4\nwait 0.1\nlook\nkey Alpha1\nclick 2.2 2.1\nkey Alpha2\nwait 0.2\n");
        Assert.Contains("  Tooltip text (1.00, 3.20): text \"Altar costs 50 dread.\"", log);
        var altar = All<Altar>().Single();
        Assert.Equal(new Vector3(2, 1.9f), altar.transform.position);
        Assert.Equal(50, Dread);
        Assert.EndsWith("> key Alpha2\nsound: error\n> wait 0.2\n", log);
        Assert.True(Named("mask").transform.localScale.y > 0.9f);

        // The right click drops the selected altar, so the click after it places nothing and
        // nothing is left held.
        log = Play(5, Intro + "key Alpha1\nwait 0.1\nrclick 5 3\nclick 5 3\nwait 0.1\n");
        Assert.Empty(All<Altar>());
        Assert.False(All<DefenderSpawner>()[0].HoldingStatus());
    }

    [Fact]
    public void AltarsAddDreadAndMoreAltarsChangeTheirPace()
    {
        // After 9.5 s the display shows the 50 left after buying plus GetDread, so GetDread counts
        // only the dread that altars have added.
        Play(5, Intro + "key Alpha1\nclick 1 0.7\nwait 9.5\n");
        var level = All<LevelController>()[0];
        Assert.True(level.GetDread() >= 50);
        Assert.Equal(50 + level.GetDread(), Dread);
        // The private field is read by reflection, so renaming timeBetweenDread in Altar breaks
        // this test before any assertion runs.
        var pace = typeof(Altar).GetField("timeBetweenDread", BindingFlags.NonPublic | BindingFlags.Instance);
        float fresh = (float)pace.GetValue(All<Altar>().Single());

        // Three altars wait longer; with one removed, the two left wait as long as a fresh altar.
        string three = Intro + "key Alpha1\nclick 1 0.7\nwait 8\nkey Alpha1\nclick 1 1.3\nwait 8\nkey Alpha1\nclick 1 1.9\nwait 0.1\n";
        Play(5, three);
        // With three altars each one waits 2.85 s, compared to three decimal places. Removing one
        // altar brings the other two back to the value of a lone fresh altar, compared to two
        // places.
        Assert.All(All<Altar>(), a => Assert.Equal(2.85f, (float)pace.GetValue(a), 3));
        Play(5, three + "wait 5.1\nrclick 1 1.9\nwait 0.1\n");
        Assert.Equal(2, All<Altar>().Length);
        Assert.All(All<Altar>(), a => Assert.Equal(fresh, (float)pace.GetValue(a), 2));
    }

    [Fact]
    public void RightClickRemovesAUnitForHalfItsCostUnlessAUnitIsHeld()
    {
        // Here the right click lands while Alpha1 still holds an altar, so it only cancels the
        // selection. In the second run a second right click then removes the altar: 100 - 50 + 25,
        // half of the cost returned, gives the 75 base plus the altars' output.
        string log = Play(5, Intro + "key Alpha1\nclick 2 1.9\nwait 5.1\nkey Alpha1\nrclick 2 1.9\nwait 0.1\n");
        Assert.Single(All<Altar>());
        log = Play(5, Intro + "key Alpha1\nclick 2 1.9\nwait 5.1\nkey Alpha1\nrclick 2 1.9\nrclick 2 1.9\nwait 0.1\n");
        Assert.Empty(All<Altar>());
        Assert.Equal(75 + All<LevelController>()[0].GetDread(), Dread);
        Assert.Contains("sound: wilhelm", log);
    }

    [Fact]
    public void WavesSpawnIntoLanesAndTheTimerEndsTheSpawning()
    {
        // The attack sound plays by 9.5 s, but the first hero appears only later. At 12 s it is a
        // child of a Lane and is still near the right edge.
        string log = Play(5, Intro + "wait 9.5\n");
        Assert.Empty(All<Attacker>());
        Assert.Contains("sound: heroes attacking", log);
        Play(5, Intro + "wait 12\n");
        var hero = All<Attacker>().Single();
        Assert.NotNull(hero.transform.parent.GetComponent<Lane>());
        Assert.InRange(hero.transform.position.x, 7.5f, 9.4f);
        float slider = Named("Timer").GetComponent<Slider>().value;
        // At 12 s the timer slider is between 0.1 and 0.2. At 41 s it is full, to two decimal
        // places, the spawner has stopped, and the director has called its last wave.
        Assert.InRange(slider, 0.1f, 0.2f);

        Play(5, Intro + "wait 41\n");
        Assert.Equal(1, Named("Timer").GetComponent<Slider>().value, 2);
        Assert.False(All<AttackerSpawner>()[0].isSpawning());
        Assert.True(All<AttackSpawnerDirector>()[0].lastWaveCalled);
    }

    [Fact]
    public void ThreeBreachesLoseTheLevelAndRetryReloadsIt()
    {
        // Level 14 with no defence: the third breach comes at about 45 s, while a press on a lane is still waiting to
        // open the wheel; the wizards' wave at 50 s never comes.
        string lose = Intro + "wait 43.45\ndown 4 1.9\nwait 1\nup\nwait 16\n";
        // Each of the three breaches plays its own scream. The loss text starts with "the ", and
        // neither a win nor the wizards' spawn sound follows.
        string log = Play(14, lose);
        Assert.Contains("sound: dungscream04", log);
        Assert.Contains("sound: dungscream02", log);
        Assert.Contains("sound: dungscream03", log);
        Assert.StartsWith("the ", Text("Lost message"));
        Assert.DoesNotContain("sound: win sound", log);
        Assert.DoesNotContain("sound: wizardspawn", log);
        // The first two breaches come together; the hearts' shakes leave them where they were.
        Assert.InRange(Named("Hearts").transform.position.x, 8.35f, 8.65f);
        Assert.InRange(Named("Hearts").transform.position.y, 4.25f, 4.55f);
        // After the loss, time runs at normal speed again, the spawner and the breach trigger are
        // off, the "Buttons" object is gone, and the level number is still stored as progress.
        Assert.Equal(1, Time.timeScale);
        Assert.False(All<AttackerSpawner>()[0].isSpawning());
        Assert.False(All<EnemyGotThroughTrigger>()[0].enabled);
        Assert.Null(Named("Buttons"));
        Assert.Equal(14, PlayerPrefs.GetInt("current level"));

        // Retry reloads level 14. After 2.1 s the lost screen is gone and the level waits for its
        // intro again.
        Play(14, lose + "press Retry\nwait 2.1\n");
        Assert.Null(Named("Level lost"));
        Assert.False(All<LevelController>()[0].levelStarted);
    }

    [Fact]
    public void ClearingTheWavesWinsCountsUpTheStatsAndNextLoadsTheNextLevel()
    {
        // Two altars go in the bottom two rows of column 1, then an Alpha2 unit goes on each of
        // four squares in columns 2 and 3, with 6 s between them for the dread to refill.
        string play = Intro + "key Alpha1\nclick 1 0.7\nwait 5.1\nkey Alpha1\nclick 1 1.3\n";
        foreach (var square in new[] { "2 0.7", "2 1.3", "3 0.7", "3 1.3" }) play += "wait 6\nkey Alpha2\nclick " + square + "\n";
        string log = Play(5, play + "wait 50\n");
        Assert.Contains("sound: win sound", log);
        var level = All<LevelController>()[0];
        Assert.True(level.levelIsComplete);
        // The end screen shows the level's own kill and bone counts. Winning stores level 6 as
        // progress, and after this one level the stored kill total equals the level's count.
        Assert.Equal(level.GetHumansDead().ToString(), Text("Heroes killed number"));
        Assert.Equal(level.GetBonesThrown().ToString(), Text("Bones thrown number"));
        Assert.Equal(6, PlayerPrefs.GetInt("current level"));
        Assert.Equal(level.GetHumansDead(), PlayerPrefs.GetInt("attackers killed"));

        // Next loads level 6; replaying level 3 from the menu keeps the progress.
        log = Play(5, play + "wait 50\npress Next\nwait 2.1\nlook\nkey Escape\npress Menu\nwait 2.1\npress Play\npress Level 3\nwait 2.1\n");
        Assert.Contains("scene 6 ", log);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(6, PlayerPrefs.GetInt("current level"));
    }

    [Fact]
    public void EscapePausesAndTheOptionsApplyTheirSettings()
    {
        // Escape sets timeScale to 0 and turns on the Pause canvas. The options then set the flash
        // setting that every FlashWhite picks up, set the music volume on the intro's AudioSource,
        // and turn fullscreen off.
        string log = Play(5, Intro + "key Escape\nwait 1\nlook\npress Options\ntoggle Colour only\nslide Music volume 0.3\ntoggle Fullscreen\n");
        Assert.Contains("timeScale 0\n  Pause (0.00, 0.00): canvas on", log);
        Assert.True(Named("OptionsMenu").GetComponent<Canvas>().enabled);
        Assert.True(PlayerPrefsController.GetEpilepsy());
        Assert.All(All<FlashWhite>(), f => Assert.True((bool)typeof(FlashWhite).GetField("epilepsy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f)));
        Assert.Equal(0.3f, All<AudioSource>().Single(s => s.clip.name == "level 5 intro").volume);
        Assert.False(Screen.fullScreen);

        // While paused a unit button takes no click.
        log = Play(5, Intro + "key Escape\nclick 1 4.4\nwait 0.1\n");
        Assert.DoesNotContain("sound: select", log);

        // The first Escape closes the options and the second resumes the game, so time runs again
        // and the pause canvas is off.
        Play(5, Intro + "key Escape\npress Options\nkey Escape\nkey Escape\n");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Named("Pause").GetComponent<Canvas>().enabled);

        // Back returns to the pause menu; the restarted level's music keeps the stored volume.
        Play(5, Intro + "key Escape\npress Options\nslide Music volume 0.3\npress Back\npress Restart\nwait 0.1\n");
        Assert.Equal(1, Time.timeScale);
        Assert.False(All<LevelController>()[0].levelStarted);
        Assert.Equal(0.3f, All<AudioSource>().Single(s => s.clip.name == "level 5 intro").volume);
    }
}
