// The level scenes 5-16: one builder for the parts every level holds, and each level's units,
// heroes and waves, with the story, the damaged bridge and the gifts where a level has them.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Build;

class LevelSpec
{
    public string[] units = { "Altar", "Skelly" };
    public string[] heroes = { "Knight", "Dwarf" };
    public string[] specials = { };
    public (float time, int rounds, int perRound, int lanes, string flag)[] waves;
    public int dread = 100;
    public bool story, bridge, gifts, boss, endless;
    public int tutorial;
}

static partial class Scenes
{
    static readonly Dictionary<int, LevelSpec> levels = new Dictionary<int, LevelSpec>
    {
        [1] = new LevelSpec { dread = 150, tutorial = 1, waves = new[] { (15f, 2, 1, 3, (string)null) } },
        [2] = new LevelSpec { dread = 150, tutorial = 2, units = new[] { "Altar", "Skelly", "Meat wall" }, waves = new[] { (10f, 2, 1, 3, (string)null) } },
        [3] = new LevelSpec { tutorial = 3, waves = new[] { (10f, 2, 2, 5, (string)null) } },
        [4] = new LevelSpec { dread = 150, tutorial = 4, waves = new[] { (15f, 2, 1, 3, (string)null) } },
        [5] = new LevelSpec { waves = new[] { (10f, 2, 1, 2, (string)null), (25f, 2, 1, 2, null), (40f, 1, 2, 2, null) } },
        [6] = new LevelSpec { dread = 150, units = new[] { "Altar", "Skelly", "Meat wall" }, specials = new[] { "Shield knight" },
            waves = new[] { (10f, 2, 2, 5, (string)null), (30f, 3, 2, 5, "specialWave") } },
        [7] = new LevelSpec { dread = 200, units = new[] { "Altar", "Skelly", "Dark wizard" }, specials = new[] { "Archer", "Shield knight" },
            waves = new[] { (10f, 2, 2, 5, (string)null), (30f, 3, 3, 5, "specialWave") } },
        [8] = new LevelSpec { dread = 200, units = new[] { "Altar", "Skelly", "Dark wizard", "Charmer" }, specials = new[] { "Graverobber" },
            waves = new[] { (10f, 2, 2, 5, (string)null), (30f, 3, 3, 5, "specialWave") } },
        [9] = new LevelSpec { dread = 250, units = new[] { "Altar", "Skelly", "Iron maiden", "Meat wall" }, specials = new[] { "Big boi" },
            waves = new[] { (10f, 2, 1, 1, (string)null), (30f, 3, 3, 5, "specialWave") } },
        [10] = new LevelSpec { dread = 200, units = new[] { "Altar", "Skelly", "Dark wizard" }, specials = new[] { "Enemy wizard" }, story = true,
            waves = new[] { (10f, 2, 2, 5, (string)null), (30f, 3, 3, 5, "specialWave") } },
        [11] = new LevelSpec { dread = 250, units = new[] { "Altar", "Skelly", "Dark wizard", "Meat wall" }, specials = new[] { "Graverobber", "Archer" },
            bridge = true, waves = new[] { (10f, 1, 1, 1, "onlyWizards"), (20f, 1, 1, 1, "onlyGraveRobs"), (30f, 2, 1, 1, (string)null), (40f, 1, 10, 5, "onlyElves") } },
        [12] = new LevelSpec { dread = 150, units = new[] { "Altar", "Enhanced altar", "Skelly" }, gifts = true,
            waves = new[] { (10f, 3, 2, 5, (string)null), (30f, 3, 3, 5, null) } },
        [13] = new LevelSpec { dread = 600, units = new[] { "Altar", "Enhanced altar", "Skelly", "Dark wizard", "Charmer", "Iron maiden", "Meat wall" },
            specials = new[] { "Shield knight", "Archer", "Graverobber", "Big boi", "Enemy wizard" },
            waves = new[] { (10f, 3, 2, 5, "specialWave"), (35f, 4, 3, 5, "specialWave") } },
        [14] = new LevelSpec { dread = 300, units = new[] { "Altar", "Skelly", "Dark wizard", "Charmer" },
            waves = new[] { (10f, 1, 2, 1, "onlyDwarves"), (20f, 1, 1, 1, "onlyElves"), (30f, 1, 1, 1, "onlyGraveRobs"), (40f, 1, 3, 1, "onlyBigBoys"), (50f, 1, 1, 1, "onlyWizards") } },
        [15] = new LevelSpec { dread = 400, units = new[] { "Altar", "Enhanced altar", "Skelly", "Dark wizard", "Iron maiden" },
            specials = new[] { "Big boi", "Archer" }, waves = new[] { (10f, 3, 3, 5, "specialWave"), (40f, 4, 3, 5, "specialWave") } },
        [17] = new LevelSpec { dread = 600, units = new[] { "Altar", "Skelly", "Dark wizard", "Charmer", "Meat wall" }, boss = true,
            waves = new[] { (10f, 1, 1, 1, "bossFight1"), (12f, 2, 1, 1, (string)null), (25f, 1, 1, 1, "bossFight2"),
                (27f, 2, 1, 1, null), (40f, 1, 1, 1, "bossFight3") } },
        [18] = new LevelSpec { dread = 600, units = new[] { "Altar", "Skelly", "Dark wizard", "Charmer", "Iron maiden", "Meat wall" },
            specials = new[] { "Graverobber", "Big boi", "Archer" }, endless = true,
            waves = new[] { 15f, 19f, 23f, 27f, 31f, 35f, 39f, 43f }.Select(t => (t, 1, 1, 5, (string)null)).ToArray() },
        [16] = new LevelSpec { dread = 500, units = new[] { "Altar", "Enhanced altar", "Skelly", "Dark wizard", "Charmer", "Meat wall" },
            specials = new[] { "Graverobber", "Enemy wizard", "Shield knight" }, waves = new[] { (10f, 4, 3, 5, "specialWave"), (45f, 4, 4, 5, "specialWave") } },
    };

    static WaveConfig Wave(int rounds, int perRound, int lanes, string flag, float timeBetweenSpawns = 4f)
    {
        var wave = ScriptableObject.CreateInstance<WaveConfig>();
        Set(wave, "timeBetweenSpawns", timeBetweenSpawns, "roundsToSpawn", rounds, "attackersPerRound", perRound, "lanes", lanes);
        if (flag != null) Set(wave, flag, true);
        return wave;
    }

    static void Level(int index, LevelSpec spec)
    {
        Common();
        var units = new Units();
        var level = Obj("LevelController").AddComponent<LevelController>();
        var fade = Obj("Fade", active: false);
        fade.Anim();

        var dialogue = Obj("DialogueManager");
        var box = Obj("Dialogue box", dialogue, 4.9f, 0.4f, false);
        var speaker = Text(box, "Speaker");
        var manager = dialogue.Add<DialogueManager>("nameText", speaker, "dialogueText", Text(box, "Sentence"), "dialogueBox", box);
        var intro = Obj("Intro").Add<DialogueTrigger>("dialogue", spec.story ? Story() : new Dialogue
        {
            name = "Dungeon keeper",
            sentences = new[] { "Heroes are coming for level " + index + ".", "Raise altars for dread.", "Then hold every lane." }
        });

        var buttons = Obj("Buttons", active: false);
        var texts = Obj("Button texts", active: false);
        var dreadCanvas = Obj("Dread canvas", active: false);
        var dread = Text(dreadCanvas, "Dread", "", 0.2f, 4.4f).gameObject.Add<DreadDisplay>("dread", spec.dread,
            "ogColor", new Color32(255, 255, 255, 255), "flashColor", new Color32(200, 0, 0, 255));
        var timer = Obj("Timer", null, 8, 4.6f, false);
        timer.AddComponent<Slider>();
        timer.Box(1.5f, 0.3f);
        timer.Add<TooltipDescription>("description", "The heroes' march: once it is full the last wave is out.", "tooltipOffset", new Vector2(0, -0.8f));
        timer.Add<GameTimer>("anim", timer.Anim(), "looping", spec.boss);
        foreach (var canvas in new[] { buttons, texts, dreadCanvas }) canvas.Anim();
        var sign = Obj("Level sign", active: false);
        Text(sign, "Level name", "Level " + index);

        var spawner = Obj("Spawner", null, 9.5f, 0, false);
        for (int lane = 0; lane < 5; lane++) Obj("Lane " + (lane + 1), spawner, 0, 0.7f + 0.6f * lane).AddComponent<Lane>();
        var attackerSpawner = spawner.Add<AttackerSpawner>("attackers", spec.heroes.Select(h => units.attackers[h]).ToArray(),
            "specialAttackers", spec.specials.Select(h => units.attackers[h]).ToArray(),
            "bigBoi", units.attackers["Big boi"], "graveRobber", units.attackers["Graverobber"], "dwarf", units.attackers["Dwarf"],
            "elf", units.attackers["Archer"], "wizard", units.attackers["Enemy wizard"], "boss", units.attackers["Beanclamp"]);
        var director = spawner.Add<AttackSpawnerDirector>("waves", spec.waves.Select(w => Wave(w.rounds, w.perRound, w.lanes, w.flag)).ToArray(),
            "waveTimes", spec.waves.Select(w => w.time).ToArray(), "spawner", attackerSpawner, "endlessMode", spec.endless);

        var won = Obj("Level complete", active: false);
        won.AddComponent<Canvas>();
        var stats = new[] { "Dread generated", "Bones thrown", "Damage done", "Heroes killed" };
        var wonScript = won.Add<LevelWonScript>("countUpTime", 1f, "waitInterval", 0.5f);
        for (int i = 0; i < 4; i++)
            Set(wonScript, "panel" + (i + 1), Text(won, stats[i], stats[i]), "panel" + (i + 1) + "number", Text(won, stats[i] + " number", "0"));
        Button(won, "Next", wonScript.GoToNextLevel);
        Button(won, "Menu", wonScript.QuitToMenu);

        var lost = Obj("Level lost", active: false);
        lost.AddComponent<Canvas>();
        var lostScript = lost.Add<LevelLostScript>("texty", Text(lost, "Lost message"), "alwaysSamePart", "heroes ",
            "adjectives", new[] { "brave", "shiny", "smug" }, "filler", new[] { "broke your dungeon.", "took the treasure." });
        Button(lost, "Retry", lostScript.RetryButton);
        if (spec.endless) Survival(timer, lost, attackerSpawner, director);
        if (spec.boss) Ending();

        Set(level, "dialogueTrigger", intro, "buttonsCanvas", buttons, "buttonsTexts", texts, "dreadCanvas", dreadCanvas,
            "levelTimer", timer, "levelSign", sign, "spawner", spawner, "levelComplete", won, "wonWaitTime", 2f,
            "fadeOut", fade, "lostCanvas", lost, "mouseCursor", new Texture2D { name = "cursor" }, "bridgeDamaged", spec.bridge);

        var board = Obj("Board", null, 4, 1.9f);
        board.Box(7, 3);
        var defenderSpawner = board.AddComponent<DefenderSpawner>();
        Set(defenderSpawner, "defButtons", spec.units.Select((unit, i) => UnitButton(buttons, texts, units.defenders[unit], i)).ToArray());

        var highlight = Obj("Highlight");
        var square = Obj("Square highlight", highlight);
        square.Sprite();
        highlight.Add<HoverHighlightScript>("overlay", Overlay(highlight, "Row overlay"), "overlayVertical", Overlay(highlight, "Column overlay"),
            "overlayBox", Overlay(highlight, "Box overlay"), "squareHighlight", square, "defenderPrefab", Overlay(highlight, "Unit preview"));

        Obj("Breach", null, -0.5f, 1.9f).Box(0.6f, 4).gameObject.AddComponent<EnemyGotThroughTrigger>();
        Obj("Projectile sweeper", null, 10.4f, 1.9f).Box(0.5f, 6).gameObject.AddComponent<DestroyProjectiles>();
        Hearts().Add<Tooltipper>("description", "Lose all three hearts and the dungeon falls.", "offset", new Vector2(0, -0.8f));
        Tactics();
        var tooltips = Obj("Tooltips");
        var tooltip = Obj("Tooltip", tooltips, active: false);
        tooltip.Anim();
        Text(tooltip, "Tooltip text");
        tooltips.Add<TooltipScript>("tooltip", tooltip);
        if (index == 16)
            buttons.GetComponentsInChildren<DefenderButton>(true)[0].gameObject.Add<ChangeHoverScript>("tooltip", tooltip,
                "description1", "Altars raise dread.", "description2", "Still altars.", "description3", "Yes, altars.",
                "description4", "Altars, again.", "description5", "You like altars.", "description6", "Place one already.");

        if (spec.tutorial > 0) Tutorial(spec.tutorial, level, buttons, defenderSpawner, director, units);
        if (spec.story) StoryReactions(speaker);
        if (spec.bridge) Bridge();
        if (spec.gifts) Gifts(units);
        Music("level " + index, spec.story);
    }

    static GameObject Overlay(GameObject parent, string name)
    {
        var overlay = Obj(name, parent, active: false);
        overlay.Sprite();
        return overlay;
    }

    static DefenderButton UnitButton(GameObject buttons, GameObject texts, Defender unit, int index)
    {
        var g = Obj(unit.name + " button", buttons, 1 + index, 4.4f);
        g.Sprite();
        g.Box(0.8f, 0.8f);
        g.Anim();
        var selected = Obj("selected", g);
        selected.Sprite().enabled = false;
        var mask = Obj("mask", g);
        var cost = Text(texts, unit.name + " cost", unit.GetDreadCost().ToString(), 1 + index, 3.9f);
        return g.Add<DefenderButton>("hotkey", "Alpha" + (index + 1), "allowedInStart", true, "defenderPrefab", unit,
            "HLSprite", Art(unit.name + " lit"), "selectedSprite", selected, "text", cost, "textAnimator", cost.gameObject.Anim(),
            "hoverSFX", "hover", "clickSFX", "select", "errorSFX", "error", "mask", mask.transform, "maskAnimator", mask.Anim(),
            "description", unit.name + " costs " + unit.GetDreadCost() + " dread.", "tooltipOffset", new Vector2(0, -1.2f));
    }

    static GameObject Hearts()
    {
        var hearts = Obj("Hearts", null, 8.5f, 4.4f);
        hearts.AddComponent<RectTransform>();
        hearts.Box(1.2f, 0.4f);
        var animators = new Animator[3];
        var images = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            var heart = Obj("Heart " + (i + 1), hearts, 0.4f * i, 0);
            images[i] = heart.AddComponent<Image>();
            heart.AddComponent<HeartBeat>();
            animators[i] = heart.Bind(Clip("race", 0.5f, 0, "PlayHeartbeat", null), "race", true).Anim();
        }
        hearts.Add<CapacityDisplay>("maxDamage", 3, "heart1", animators[0], "heart2", animators[1], "heart3", animators[2],
            "h1", images[0], "h2", images[1], "h3", images[2], "pixelPerfect", Material("pixel perfect"), "flashRed", Material("flash red"));
        return hearts;
    }

    static void Tactics()
    {
        var tactics = Obj("Tactics");
        var wheel = Obj("Tactics wheel", tactics, active: false);
        var names = new[] { "Bone low", "Bone high", "Ice", "Fire", "Backline", "Frontline", "Altar shoot", "Altar generate" };
        var slices = names.Select((name, i) =>
        {
            var slice = Obj(name, wheel, 0.8f * Mathf.Sin((i + 0.5f) * Mathf.PI / 4 + Mathf.PI / 2), 0.8f * Mathf.Sin((i + 0.5f) * Mathf.PI / 4));
            slice.AddComponent<Image>();
            slice.Anim();
            slice.Box(0.4f, 0.4f);
            return slice.Add<TacticsSlice>("normalImage", Art(name), "hoverImage", Art(name + " lit"), "highlight", Obj("highlight", slice, active: false));
        }).ToArray();
        wheel.Add<TacticsWheelUI>("tacSlices", slices, "openSFX", "wheelopen", "selectSFX", "click");
        var laneOverlay = Obj("Lane overlay", tactics, 4, 1.9f, false);
        laneOverlay.Anim();
        tactics.Add<TacticsWheelPopup>("tacticalWheel", wheel, "laneOverlay", laneOverlay, "allOverlay", Obj("All lanes overlay", tactics, active: false));

        var icon = Prefab("Tactic icon");
        Obj("icon", icon).Sprite();
        icon.AddComponent<DestroyAfterSeconds>();
        var lanes = Obj("Lane tactics");
        lanes.Add<AltarTactics>("tacticIcon", icon, "altarShootIcon", Art("altar shoot"), "altarChillIcon", Art("altar chill"));
        lanes.AddComponent<SkellyTacticsButton>();
        lanes.AddComponent<DarkWizButton>();
        lanes.AddComponent<CharmerTacticsSwitcher>();
    }

    static Dialogue Story() => new Dialogue
    {
        name = "Spiderbro",
        sentences = new[]
        {
            "Bro. Bro. The heroes are back.", "They brought an elf this time.", "A singing elf.", "She calls herself the voice of the woods.",
            "Her lips could turn a knight to jelly.", "I am not crying.", "I am a little crying.", "Fine, I am angry now.",
            "Nobody sings in my dungeon.", "Get the skellys ready.", "And the wizards.", "Let them come.", "Bro, they are here."
        }
    };

    static void StoryReactions(TextMeshProUGUI speaker)
    {
        Obj("Elf").Add<ElvenLips>("startSound", "elvenlips", "nameToChange", speaker, "newName", "Elven Lips");
        Obj("Spider name").Add<SpiderNameChange>("nameToChange", speaker);
        var portrait = Obj("Portrait");
        portrait.Anim();
        portrait.Add<DisplayDuringDialogue>("whenToDisplay", 10, "whenToLeave", 5, "glow", Obj("glow", portrait));
        var spiderbro = Obj("Spiderbro");
        spiderbro.Add<SpiderbroEmotionController>("SpiderSad", Obj("Spiderbro sad", spiderbro, active: false),
            "SpiderAngry", Obj("Spiderbro angry", spiderbro, active: false), "firstCheck", 0, "secondCheck", 1,
            "whenChangeToSad", 7, "whenChangeToAngry", 5, "whenChangeToNormal", 2,
            "sadSound", "spidersad", "angrySound", "spiderangry", "normalSound", "spidernormal");
    }

    static void Bridge()
    {
        Obj("Hole mask").tag = "holemask";
        foreach (var (x, y) in new[] { (5f, 0.7f), (4f, 2.5f), (8f, 0.7f) })
        {
            var hole = Obj("Hole", null, x, y);
            hole.layer = 2;
            hole.Box(0.9f, 0.5f);
            hole.AddComponent<Hole>();
        }
    }

    static void Gifts(Units units)
    {
        foreach (var (unit, x, y) in new[] { ("Skelly", 2f, 1.9f), ("Altar", 1f, 1.9f) })
        {
            var gift = Object.Instantiate(units.defenders[unit], new Vector2(x, y), Quaternion.identity);
            foreach (var behaviour in gift.GetComponents<MonoBehaviour>()) behaviour.enabled = false;
        }
        Obj("Gifts").AddComponent<UnitGiftSystem>();
    }

    /// <summary>Survival: rounds of waves from the pools, the round, time and score, and the stats on the lost screen.</summary>
    static void Survival(GameObject timer, GameObject lost, AttackerSpawner spawner, AttackSpawnerDirector director)
    {
        Set(timer.GetComponent<GameTimer>(), "endlessMode", true, "WaitBeforeFirstWave", 3f, "round", Text(timer, "Round", "0", 0, -0.3f),
            "elapsedTime", Text(timer, "Time", "0:00", -0.6f, -0.3f), "score", Text(timer, "Score", "0", 0.6f, -0.3f));
        Obj("Endless").Add<EndlessDirector>("attSpawner", spawner, "attSpawnerDirector", director, "round", 1,
            "introWaves", new[] { Wave(1, 1, 5, null), Wave(1, 2, 5, null) },
            "easyWaves", new[] { Wave(2, 1, 5, null), Wave(1, 2, 5, "specialWave") },
            "toughWaves", new[] { Wave(2, 2, 5, null), Wave(1, 3, 5, "specialWave") },
            "nightmareWaves", new[] { Wave(2, 3, 5, "specialWave"), Wave(1, 2, 5, "onlyBigBoys") });
        var stats = lost.Add<LevelWonScript>("countUpTime", 1f, "waitInterval", 0.5f, "endless", true,
            "time", Text(lost, "Time survived", ""), "scores", Text(lost, "Final score", ""), "waves", Text(lost, "Waves cleared", ""));
        var names = new[] { "Dread generated", "Bones thrown", "Damage done", "Heroes killed" };
        for (int i = 0; i < 4; i++)
            Set(stats, "panel" + (i + 1), Text(lost, names[i], names[i]), "panel" + (i + 1) + "number", Text(lost, names[i] + " number", "0"));
    }

    /// <summary>The boss level's ending, whose continue button loads the next scene.</summary>
    static void Ending()
    {
        var ending = Obj("Ending", active: false);
        Text(ending, "Ending text", "The dungeon stands. Beanclamp is no more.");
        var loader = Obj("LevelLoader").AddComponent<LevelLoader>();
        Button(ending, "Continue", loader.LoadNextScene);
        Obj("Cutscene").Add<Cutscene1>("finalCutscene", ending);
    }
}
