using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Game;

public class UnitTests
{
    static object Field(object target, string name) =>
        target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);

    [Fact]
    public void ShootersFireInTheirLaneAndHeroesStrikeArrowsAndJump()
    {
        // Level 14 sends two dwarves, then an archer, along the bottom lane.
        string log = Play(14, Intro + "key Alpha1\nclick 7 0.7\nkey Alpha3\nclick 2 0.7\nkey Alpha2\nclick 3 1.3\nwait 21\n");
        var level = All<LevelController>()[0];
        Assert.Contains("sound: defhit", log);
        Assert.True(All<Altar>().Length == 0 || All<Altar>()[0].GetComponent<HealthScript>().GetHealth() < 100);
        Assert.Equal(2, level.GetHumansDead());
        Assert.Equal(0, level.GetBonesThrown());
        Assert.Contains("sound: humandie", log);

        // Backline spiders land past x 7.4 and hit only there, not the dwarves striking their charmer.
        log = Play(14, Intro + "key Alpha4\nclick 3 0.7\nwait 20.6\nlook\nwait 1.5\nlook\n");
        var healths = log.Split("> look").Skip(1).Select(look =>
            string.Join(",", Regex.Matches(look, @"Dwarf\(Clone\) \(3\.59, 0\.70\): attacker, health (\d+)").Select(m => m.Groups[1].Value))).ToArray();
        Assert.Equal(2, healths[0].Split(',').Length);
        Assert.Equal(healths[0], healths[1]);

        // Every arrow lands by a unit of the bottom lane, and one it touches is hurt.
        log = Play(14, Intro + "key Alpha2\nclick 1 0.7\nkey Alpha1\nclick 3 0.7\nwait 5.1\nkey Alpha1\nclick 2 0.7\nwait 5.1\nkey Alpha1\nclick 4 0.7\nwait 18\n");
        Assert.Matches(@"collided with (Altar|Skelly)\(Clone\)", log);
        Assert.Contains("sound: arrowbreak", log);
        Assert.DoesNotContain(All<Projectile>(), p => p.transform.position.x > 10.5f);

        // A graverobber jumps the altar in its way.
        log = Play(14, Intro + "key Alpha3\nclick 1 0.7\nwait 20\nkey Alpha1\nclick 7 0.7\nwait 14\n");
        Assert.Contains("sound: jump", log);
    }

    [Fact]
    public void IronMaidenDigestsAHeroOrLetsItGoAtHalfHealthWhenRemoved()
    {
        // Level 9 sends its first heroes along the bottom lane.
        string log = Play(9, Intro + "key Alpha3\nclick 6 0.7\nwait 22\n");
        var maiden = All<IronMaiden>().Single();
        Assert.True(maiden.IsEating());
        Assert.Contains("sound: chonk", log);
        log = Play(9, Intro + "key Alpha3\nclick 6 0.7\nwait 36\n");
        Assert.Contains("sound: iron feasted", log);
        Assert.True(All<LevelController>()[0].GetHumansDead() >= 1);

        Play(9, Intro + "key Alpha3\nclick 6 0.7\nwait 22\nrclick 6 0.7\nwait 0.1\n");
        Assert.Empty(All<IronMaiden>());
        var freed = All<Attacker>().OrderBy(a => a.transform.position.x).First();
        Assert.NotNull(freed.transform.parent.GetComponent<Lane>());
        int max = freed.GetComponent<HealthScript>().GetMaxHealth();
        Assert.Equal(max / 2, freed.GetComponent<HealthScript>().GetHealth());

        log = Play(9, Intro + "key Alpha4\nclick 7 0.7\nwait 18\n");
        Assert.Contains("sound: meatspawn", log);
        Assert.Contains("sound: slime01", log);
    }

    [Fact]
    public void EnemyWizardGrowsFiresAndRegrowsHisShield()
    {
        // Level 11 opens with one enemy wizard along the bottom lane. He reaches its hole at x 8 and casts there,
        // short of where his own timer could stop him (x 8.15 at the most); his fired shields dodge the hole.
        string log = Play(11, Intro + "wait 26\n");
        var wizard = All<EnemyWizard>().Single();
        Assert.True(wizard.GetComponent<Animator>().GetBool("isAttacking"));
        Assert.InRange(wizard.transform.position.x, 8.2f, 9f);
        Assert.DoesNotContain("Exception", log);
        Assert.Contains("sound: wizardshield", log);
        var shields = All<MagicShield>();
        Assert.Contains(shields, s => s.transform.parent == null && s.transform.position.x < wizard.transform.position.x - 1.5f);
        Assert.True(shields.Length >= 3);
    }

    [Fact]
    public void TacticsWheelSwitchesALaneOrWithShiftEveryLaneAndNewUnitsFollow()
    {
        // Hold on the middle lane, hover Bone low, release; a skelly placed later takes it too.
        string log = Play(13, Intro + "key Alpha3\nclick 3 1.9\ndown 4 1.9\nwait 0.3\nlook\nmove 4.74 2.21\nwait 0.1\nup\nwait 1\n" +
            "key Alpha3\nwait 5\nkey Alpha3\nclick 5 1.9\nwait 0.1\ndown 4 1.9\nwait 0.3\n");
        Assert.Contains("timeScale 0.25", log);
        Assert.Equal(2, All<Skelly>().Length);
        Assert.All(All<Skelly>(), s => Assert.True(s.GetComponent<Animator>().GetBool("boneLow")));
        var highlights = All<Transform>().Where(t => t.name == "highlight").Select(t => t.parent.name).ToArray();
        Assert.Contains("Bone low", highlights);
        Assert.DoesNotContain("Bone high", highlights);

        // A short click, or a hold above the lanes, opens no wheel.
        log = Play(13, Intro + "down 4 1.9\nwait 0.1\nup\nwait 0.3\ndown 4 4.2\nwait 0.5\nlook\nup\n");
        Assert.DoesNotContain("timeScale 0.25", log);
        Assert.Null(Named("Tactics wheel"));

        // With Shift, Ice on one lane sets every lane's wizards.
        Play(13, Intro + "key Alpha4\nclick 3 0.7\nwait 5.1\nkey Alpha4\nclick 3 3.1\nhold LeftShift\ndown 4 1.9\nwait 0.3\n" +
            "move 3.69 2.64\nwait 0.1\nup\nrelease LeftShift\nwait 1\n");
        Assert.Equal(1, Time.timeScale);
        Assert.All(All<DarkWizard>(), w => Assert.True(w.GetComponent<Animator>().GetBool("ice")));

        // Frontline charmers on their lane; the enhanced altar of another lane shoots, the plain altar beside it
        // does not, and the wheel closes.
        Play(13, Intro + "key Alpha5\nclick 3 1.3\nkey Alpha1\nclick 2 2.5\nkey Alpha2\nclick 3 2.5\ndown 4 1.3\nwait 0.3\nmove 3.69 0.56\nwait 0.1\nup\nwait 1\n" +
            "down 4 2.5\nwait 0.3\nmove 4.31 1.76\nwait 0.1\nup\nwait 1\n");
        Assert.False(All<Charmer>()[0].GetBackline());
        var enhanced = All<Altar>().Single(a => a.GetComponent<Shooter>());
        Assert.True(enhanced.GetShooting());
        Assert.True(enhanced.GetComponent<Shooter>().enabled);
        Assert.False(All<Altar>().Single(a => a != enhanced).GetShooting());
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TooltipsShowAndHideAndHoversChangeTheDescription()
    {
        string log = Play(16, Intro + "move 8.5 4.4\nwait 0.1\nlook\nmove 8 4.6\nwait 0.1\nlook\nmove 4 0\nwait 0.5\n");
        Assert.Contains("  Tooltip text (8.50, 3.60): text \"Lose all three hearts and the dungeon falls.\"", log);
        Assert.Contains("  Tooltip text (8.00, 3.80): text \"The heroes' march: once it is full the last wave is out.\"", log);
        Assert.Null(Named("Tooltip"));

        Play(16, Intro + "move 1 4.4\nwait 0.1\nmove 4 0\nwait 0.1\nmove 1 4.4\nwait 0.1\n");
        Assert.Equal("Altars raise dread.", Text("Tooltip text"));
    }
}
