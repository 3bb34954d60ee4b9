/*
 * Steps through the tutorials of levels 1 to 4 with scripted clicks, keys and drags, and checks
 * that each tutorial advances only on the expected action and that its manager then ends and
 * starts the level. Steps builds the scripts by adding lines to Intro after a 0.2 s pause. The
 * final checks read the step counter, the tutorial text and the state left when the script ends.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class TutorialTests
{
    /// <summary>
    /// Level 1's full tutorial: select and place the altar at (2, 1.9), place two more altars in
    /// column 1, then a skelly at (3, 1.9), with waits for dread between them.
    /// </summary>
    static readonly string[] level1 =
    {
        "click 1 4.4", "click 2 1.9", "wait 5.6", "key Alpha1", "click 1 0.7", "wait 5.1", "key Alpha1", "click 1 1.3",
        "wait 4.2", "click 2 4.4", "click 3 1.9", "wait 17.1"
    };

    /// <summary>
    /// Each step becomes its own line, and a newline ends the last one so Play reads it as a full
    /// command.
    /// </summary>
    static string Steps(params string[] steps) => Intro + "wait 0.2\n" + string.Join("\n", steps) + "\n";

    [Fact]
    public void Level1TeachesAltarsAndSkellysThenStartsTheLevel()
    {
        // The skelly, placed after the level starts, stays locked against removal in build index 1. The altar button
        // takes a mouse click again once the tutorial is over.
        string log = Play(1, Steps(level1) + "rclick 3 1.9\nwait 0.1\nclick 1.1 4.4\n");
        Assert.Contains("sound: select", log.Substring(log.IndexOf("> click 1.1 4.4")));
        Assert.Null(Named("Tutorial manager"));
        Assert.True(All<LevelController>()[0].levelStarted);
        Assert.Equal(3, All<Altar>().Length);
        Assert.Single(All<Skelly>());
    }

    [Fact]
    public void Level1TakesTheFirstAltarOnlyAtColumn2OfTheMiddleRow()
    {
        // A first altar at (2, 2.5) is refused and the step stays 1. At (2, 1.9) it is placed and
        // the step moves to 2.
        Play(1, Steps("click 1 4.4", "click 3 1.9", "click 2 2.5", "wait 0.1"));
        Assert.Empty(All<Altar>());
        Assert.Equal(1, All<DialogueManager2>()[0].GetTutorialStep());
        Play(1, Steps("click 1 4.4", "click 3 1.9", "click 2 1.9", "wait 0.1"));
        Assert.Equal(new Vector3(2, 1.9f), All<Altar>().Single().transform.position);
        Assert.Equal(2, All<DialogueManager2>()[0].GetTutorialStep());
    }

    [Fact]
    public void Level2MovesOnOnceTheMeatWallIsRemoved()
    {
        // Ten more clicks after removing the wall are not enough to pass step 2 here. The full
        // script removes the wall with the right click, finishes the dialogue, and wins after 50
        // s.
        string clicks = string.Concat(Enumerable.Repeat("click 5 3\n", 10));
        Play(2, Steps("wait 3", "click 5 3", "click 5 3", "wait 1") + clicks);
        Assert.Equal(2, All<DialogueManager2>()[0].GetTutorialStep());
        // Its last step starts the level once and ends the manager, so a hold on the level complete screen opens no wheel.
        Play(2, Steps("wait 3", "click 5 3", "click 5 3", "rclick 3 1.9", "wait 2.2", "click 5 3", "click 5 3", "wait 50", "down 4 1.3", "wait 1"));
        Assert.Null(Named("tut1"));
        Assert.True(All<LevelController>()[0].levelStarted);
        Assert.Null(Named("Tutorial manager"));
        Assert.NotNull(Named("Level complete"));
        // The press and hold on the complete screen leaves timeScale at 1, so no wheel opened.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Level3TeachesTheTacticsWheelThenStartsTheLevel()
    {
        // Two drag sequences on the tactics wheel, the second with LeftShift held, take the
        // tutorial to its last text and turn on the attacker spawner.
        Play(3, Steps("click 5 4", "wait 0.1", "down 4 1.9", "wait 0.3", "move 4.74 2.21", "wait 0.1", "up", "wait 1",
            "click 5 4", "click 5 4", "wait 3", "click 5 4", "click 5 4", "wait 0.2", "hold LeftShift", "down 4 0.7", "wait 0.3",
            "move 4.31 1.44", "wait 0.1", "up", "release LeftShift", "wait 1", "click 5 4", "click 5 4", "click 5 4", "click 5 4", "wait 0.5"));
        Assert.Null(Named("Tutorial manager"));
        Assert.Null(Named("Crouching hero"));
        Assert.True(All<LevelController>()[0].levelStarted);
        Assert.True(All<AttackerSpawner>()[0].enabled);
        Assert.False(All<TacticsWheelPopup>()[0].lvl3Tutorial);
        Assert.Equal("Tutorial 3, step 14.", Text("Tutorial text"));
    }

    [Fact]
    public void Level4InGameTutorialRunsToItsEnd()
    {
        // Level 4's tutorial runs during play. Its text stops at step 7 after the placements and
        // waits.
        Play(4, Steps("wait 9.5", "key Alpha2", "click 3 1.9", "key Alpha1", "click 1 0.7", "wait 5.1", "key Alpha1", "click 1 1.3",
            "wait 5.1", "key Alpha1", "click 1 3.1", "wait 17.7"));
        Assert.Null(Named("Tutorial manager"));
        Assert.True(All<LevelController>()[0].levelStarted);
        Assert.Equal("Tutorial 4, step 7.", Text("Tutorial text"));
    }
}
