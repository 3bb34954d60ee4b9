/*
 * Plays level 10's opening story with a set number of clicks and checks the sounds, speaker name
 * and portraits that follow each point in it, and how its music loops. The same file holds
 * BridgeTests for level 12's gifts, level 11's holes and archer lanes. The tests rely on the Game
 * helpers and compare log lines and object state after each Play.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class StoryTests
{
    /// <summary>Level 10's story, clicked on the given number of times.</summary>
    static string Story(int clicks, string then = "wait 0.1\n") =>
        Play(10, "wait 1.5\n" + string.Concat(Enumerable.Repeat("click 4 2\nwait 0.1\n", clicks)) + then);

    [Fact]
    public void StoryReactsToTheSentencesLeft()
    {
        // One click plays elvenlips and two play fanfare01, so the reactions depend on how many
        // clicks have gone through.
        Assert.Contains("sound: elvenlips", Story(1));
        Assert.Contains("sound: fanfare01", Story(2));
        // Each sound plays once while its count stays for a second.
        Assert.Single(Story(4, "wait 1\n").Split('\n'), l => l == "sound: spidersad");
        Assert.Equal("Elven Lips", Text("Speaker"));
        Story(5);
        // Five clicks bring up the sad portrait. Seven bring the angry one with its sound, and
        // then no "Portrait" object is left.
        Assert.True(Named("Spiderbro sad").activeSelf);
        Assert.Contains("sound: spiderangry", Story(7, "wait 1.1\n"));
        Assert.True(Named("Spiderbro angry").activeSelf);
        Assert.Null(Named("Portrait"));
        Story(9);
        // By nine clicks the speaker has changed. At ten the normal sound plays once and the angry
        // portrait is gone.
        Assert.Equal("Stanley Muskyweb", Text("Speaker"));
        Assert.Single(Story(10, "wait 1\n").Split('\n'), l => l == "sound: spidernormal");
        Assert.Null(Named("Spiderbro angry"));
    }

    [Fact]
    public void LoopingMusicRepeatsItsIntroUntilTheLevelStarts()
    {
        // With no clicks, 10.5 s of story play the level's intro clip three times and never its
        // transition. Thirteen clicks end the story, and the transition clip then comes before the
        // loop.
        string log = Story(0, "wait 9\n");
        Assert.Equal(3, log.Split('\n').Count(l => l == "sound: level 10 intro"));
        Assert.DoesNotContain("transition", log);
        log = Story(13, "wait 6\n");
        Assert.True(log.IndexOf("sound: level 10 transition") < log.IndexOf("sound: level 10 loop"));
    }

    [Fact]
    public void GiftsWaitForTheLevelStart()
    {
        // Level 12's defenders stay disabled before the level starts. Once it starts there are two
        // of them, all enabled, and within 6 s they lift the displayed dread past 150.
        Play(12, "wait 1\n");
        Assert.All(All<Defender>(), d => Assert.False(d.enabled));
        Play(12, Intro + "wait 0.6\n");
        Assert.Equal(2, All<Defender>().Length);
        Assert.All(All<MonoBehaviour>().Where(b => b.GetComponent<Defender>()), b => Assert.True(b.enabled));
        Play(12, Intro + "wait 6\n");
        Assert.True(int.Parse(Text("Dread")) > 150);
    }
}

public class BridgeTests
{
    [Fact]
    public void HolesSwallowUnitsButAltarsBridgeThemAndHeroesGoAround()
    {
        // Level 11 has holes at (5, 0.7), (4, 2.5) and (8, 0.7).
        string log = Play(11, Intro + "key Alpha2\nclick 5 0.7\nwait 2\n");
        Assert.Empty(All<Skelly>());
        Assert.Contains("achievement: ACH_DROPPED", log);
        Assert.Equal(1, All<LevelController>()[0].GetDefendersDead());

        // An altar on the hole at (4, 2.5) switches that hole's collider off and stays. Removing
        // the altar with a right click turns every hole's collider back on.
        Play(11, Intro + "key Alpha1\nclick 4 2.5\nwait 2\n");
        var hole = All<Hole>().Single(h => h.transform.position.y == 2.5f);
        Assert.False(hole.GetComponent<BoxCollider2D>().enabled);
        Assert.Single(All<Altar>());
        Play(11, Intro + "key Alpha1\nclick 4 2.5\nwait 2\nrclick 4 2.5\nwait 0.3\n");
        Assert.True(All<Hole>().All(h => h.GetComponent<BoxCollider2D>().enabled));

        // The graverobber (second wave) jumps the hole; the heroes of the third step around it.
        log = Play(11, Intro + "wait 36\n" + string.Concat(Enumerable.Repeat("wait 0.5\nlook\n", 12)));
        Assert.Contains("sound: jump", log);
        Assert.Matches(@"(Knight|Dwarf)\(Clone\) \([\d.]+, 1.30\): attacker", log);
    }

    [Fact]
    public void ArchersStandCloserOnLane25()
    {
        // The fourth wave sends ten archers into random lanes; the units in the two bottom lanes keep the level from
        // being lost before it comes.
        Archer[] archers = null;
        // Archer lanes are random, so the scenario is replayed up to four times until some archer
        // is at y 2.5. The first three units fill the bottom two rows.
        for (int run = 0; run < 4 && (archers == null || !archers.Any(a => a.transform.position.y == 2.5f)); run++)
        {
            Play(11, Intro + "key Alpha3\nclick 1 0.7\nkey Alpha2\nclick 1 1.3\nwait 5.1\nkey Alpha2\nclick 2 0.7\nwait 35.4\n");
            archers = All<Archer>();
        }
        Assert.Contains(archers, a => a.transform.position.y == 2.5f);
        // Archers in the 2.5 lane stand between x 8.5 and 8.85. The others stand between 7.48 and
        // 8.72.
        Assert.All(archers, a => Assert.InRange(a.transform.position.x, a.transform.position.y == 2.5f ? 8.5f : 7.48f, a.transform.position.y == 2.5f ? 8.85f : 8.72f));
    }
}
