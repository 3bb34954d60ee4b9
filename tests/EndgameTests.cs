using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game;

public class EndgameTests
{
    static string Count(string log, string line) => log.Split('\n').Count(l => l == line).ToString();

    [Fact]
    public void BossRetreatsTwiceThenHisDeathStartsTheEnding()
    {
        // Level 17: the boss takes the middle lane, the heroes between his fights the bottom one. With one skelly
        // against him, his third defeat comes after the last wave's time, and the level timer does not end the level.
        string play = Intro + "key Alpha2\nclick 1 1.9\nkey Alpha2\nclick 1 0.7\nwait 5.1\nkey Alpha2\nclick 2 0.7\nwait 58\n";
        string log = Play(17, play + "move 8.5 4.4\nwait 7\n");
        var level = All<LevelController>()[0];
        Assert.Equal(3, level.beanCounter);
        Assert.Equal("3", Count(log, "sound: beanhurt"));
        Assert.Equal("3", Count(log, "sound: die"));
        Assert.True(level.levelIsComplete);
        Assert.Contains("sound: beanexplode", log);
        Assert.NotNull(Named("Ending"));
        Assert.Null(Named("Tooltip"));
        Assert.True(All<AudioSource>().Single(s => s.clip.name == "level 17 loop").volume < 0.05f);
        Assert.True(PlayerPrefs.GetInt("damage done") > 0);
        Assert.False(All<TacticsWheelPopup>()[0].enabled);

        Play(17, play + "wait 5\npress Continue\nwait 0.1\n");
        Assert.Equal(18, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void BossWalksCommandsLaughsAndTurnsBack()
    {
        // He walks in, commands at about 8.3, then walks back out before his next command; the march never fills.
        string log = Play(17, Intro + "wait 21\n");
        var boss = All<BeanclampUnit>().Single();
        Assert.Matches("sound: bean(attack|forward|slay|king)", log);
        Assert.Contains("sound: beanlaugh1", log);
        Assert.True(boss.GetComponent<Attacker>().GetOgWalkSpeed() > 0);
        Assert.InRange(boss.transform.position.x, 9.2f, 10f);
        Assert.Equal(0, Named("Timer").GetComponent<UnityEngine.UI.Slider>().value);
    }

    const string Defend = Intro + "key Alpha3\nclick 2 1.9\nkey Alpha1\nclick 1 1.9\nwait 5.1\nkey Alpha3\nclick 2 1.3\nkey Alpha1\nclick 1 1.3\n" +
        "wait 5.1\nkey Alpha3\nclick 2 2.5\nwait 5.1\nkey Alpha3\nclick 2 0.7\nwait 5.1\nkey Alpha3\nclick 2 3.1\nwait 80\n";

    [Fact]
    public void SurvivalClearsRoundsForScoreAndALossSavesTimeScoreAndWaves()
    {
        Play(18, Defend);
        var timer = All<GameTimer>()[0];
        Assert.Equal("1", Text("Round"));
        Assert.Equal(2, (int)typeof(EndlessDirector).GetField("round", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(All<EndlessDirector>()[0]));
        Assert.True(timer.GetScore() > 0);
        Assert.Equal(timer.GetScore().ToString(timer.GetScore() >= 1000 ? "# ###" : "0"), Text("Score"));

        // Every unit removed, the heroes get through. An archer left with nothing to shoot stands for good and holds its
        // round open, so a run can end short of the third breach; another run is made then.
        string removeAll = string.Concat(new[] { 0.7, 1.3, 1.9, 2.5, 3.1 }.Select(y => FormattableString.Invariant($"rclick 2 {y}\nrclick 1 {y}\n")));
        for (int run = 0; run < 3 && (run == 0 || Named("Level lost") == null); run++) Play(18, Defend + removeAll + "wait 60\n");
        timer = All<GameTimer>()[0];
        Assert.NotNull(Named("Level lost"));
        Assert.Equal(timer.GetScore(), PlayerPrefs.GetInt("high score"));
        Assert.Equal(1, PlayerPrefs.GetInt("waves cleared"));
        Assert.Equal(timer.GetTime(), PlayerPrefs.GetFloat("time survived"));
        Assert.Equal(Text("Time"), Text("Time survived"));

        // Lost in round 1 while two skellys fight on: the heroes they kill after the loss add no score. Runs are made
        // until such a kill comes.
        bool KilledAfterLoss() => Named("Level lost") != null && All<LevelController>()[0].GetHumansDead() > PlayerPrefs.GetInt("attackers killed");
        for (int run = 0; run < 4 && (run == 0 || !KilledAfterLoss()); run++)
            Play(18, Intro + "key Alpha2\nclick 1 1.9\nwait 5.1\nkey Alpha2\nclick 1 2.5\nwait 60\n");
        Assert.True(KilledAfterLoss());
        Assert.Equal(All<GameTimer>()[0].GetScore(), PlayerPrefs.GetInt("high score"));
    }

    [Fact]
    public void AchievementsCountAcrossScenesAndUnlockThroughSteam()
    {
        Assert.Contains("\n" + Environment.UserName + "\n", Play(0, "wait 0.1\n"));

        // Level 13: six units placed and removed, then six more.
        string place = "key Alpha1\nclick 1 0.7\nkey Alpha3\nclick 1 1.3\nkey Alpha4\nclick 1 1.9\nkey Alpha5\nclick 1 2.5\nkey Alpha6\nclick 1 3.1\nkey Alpha7\nclick 2 0.7\n";
        string remove = "rclick 1 0.7\nrclick 1 1.3\nrclick 1 1.9\nrclick 1 2.5\nrclick 1 3.1\nrclick 2 0.7\n";
        string log = Play(13, Intro + place + remove + "wait 5.1\n" + place + remove);
        Assert.Contains("achievement: ACH_RIGHT_CLICK", log);
        Assert.DoesNotContain("achievement: ACH_SKELLY_ARMY", log);
        // Six skellys, off the boss's lane of level 17, where no hero comes while the boss stands.
        string skellys = string.Join("wait 5.1\n", new[] { "3 0.7", "3 1.3", "3 2.5", "3 3.1", "4 0.7", "4 1.3" }.Select(at => "key Alpha2\nclick " + at + "\n"));
        log = Play(17, Intro + skellys);
        Assert.Contains("achievement: ACH_SKELLY_ARMY", log);

        // Level 14 ends with three big bois along the bottom lane.
        log = Play(14, Intro + "key Alpha3\nclick 1 0.7\nwait 5.1\nkey Alpha3\nclick 2 0.7\nwait 5.1\nkey Alpha3\nclick 3 0.7\nwait 50\n");
        Assert.Contains("achievement: ACH_BIG_BOI", log);

        // The achievements object and its counts outlive a restart.
        Play(5, Intro + "key Alpha1\nclick 1 0.7\nrclick 1 0.7\nkey Escape\npress Restart\nwait 0.5\n");
        var achievements = All<SteamAchievements>().Single();
        Assert.Equal(1, (int)typeof(SteamAchievements).GetField("rightClicks", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(achievements));
    }
}
