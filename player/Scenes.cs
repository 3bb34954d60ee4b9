// The scenes by build index, set up in code as loading them in the engine would give: the parts
// every scene holds, the menu (0) and the levels 5-16, built from the game's real classes.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Build;

static partial class Scenes
{
    static readonly string[] soundNames = (
        "altar death,altar spawn 01,altar spawn 02,arrowbreak,beanattack,beanexplode,beanforward,beanhurt,beanking," +
        "beanlaugh1,beanslay,click,dialogue03,dialogue04,dungscream02,dungscream03,dungscream04,e altar spawn,ealtarhigh," +
        "fanfare01,gobhigh,goblow,heartbeat,heroes attacking,hitstone,iron feasted,magehigh,magelow,skellytachigh," +
        "skellytaclow,slomo01,slomo02,wilhelm,win sound,wizardshield,hit,defhit,defdie,shieldhit,shieldbreak,humandie1," +
        "humandie2,humandie4,humandie5,humandie6,die,goblinhit1,goblinhit2,goblindie1,goblindie2,goblindie3,goblindie4," +
        "slime01,slime02,knightspawn,knightwalk,dwarfspawn,wizardspawn,meatspawn,ironspawn,chonk,goblinspawn1,goblinspawn2," +
        "goblinspawn3,goblinspawn4,goblinshoot1,bowdraw,arrow,landing,fabric,jump,hover,select,error,wheelopen,beanhit," +
        "elvenlips,spidersad,spiderangry,spidernormal").Split(',');

    public static void Register()
    {
        SceneManager.AddScene(0, Menu);
        SceneManager.AddScene(19, Benchmark);
        foreach (var level in levels) SceneManager.AddScene(level.Key, () => Level(level.Key, level.Value));
    }

    /// <summary>Main Camera, AudioManager, the pause menu with its options, the achievements object.</summary>
    static void Common()
    {
        var camera = Obj("Main Camera", null, 4.9f, 2.2f);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        var audio = Obj("AudioManager");
        audio.Add<AudioManager>("sounds", soundNames.Select(name => Sound(audio, name)).ToArray());

        var pause = Obj("PauseMenu");
        var menu = pause.Add<PauseMenuScript>();
        pause.AddComponent<PauseSingleton>();
        var pauseUI = Obj("Pause", pause);
        pauseUI.AddComponent<Canvas>().enabled = false;
        Button(pauseUI, "Resume", menu.PauseGame);
        Button(pauseUI, "Restart", menu.RestartLevel);
        Button(pauseUI, "Options", menu.EnableOptions);
        Button(pauseUI, "Menu", menu.QuitToMenu);
        Button(pauseUI, "Quit", menu.QuitApp);

        var options = Obj("OptionsMenu");
        options.AddComponent<OptionsSingleton>();
        options.AddComponent<Canvas>().enabled = false;
        var controller = options.AddComponent<OptionsController>();
        var music = Obj("Music volume", options).AddComponent<Slider>();
        music.value = PlayerPrefsController.GetMusicVolume();
        music.onValueChanged.AddListener(controller.SetMusicVolume);
        var colourOnly = Obj("Colour only", options).AddComponent<Toggle>();
        colourOnly.onValueChanged.AddListener(controller.SetColourOnlyFlashes);
        var fullscreen = Obj("Fullscreen", options).AddComponent<Toggle>();
        fullscreen.isOn = Screen.fullScreen;
        fullscreen.onValueChanged.AddListener(controller.SetFullscreen);
        Button(options, "Back", menu.DisableOptions);
        Set(controller, "musicSlider", music, "colourOnlyToggle", colourOnly);
        Set(menu, "pauseMenuUI", pauseUI, "optionsMenuUI", options, "fsButton", fullscreen);

        var achievements = Obj("Achievements");
        achievements.AddComponent<AchievementsSingleton>();
        achievements.AddComponent<SteamAchievements>();
    }

    static void Music(string name, bool looper2 = false)
    {
        var music = Obj("Music");
        var intro = Sound(music, name + " intro", 4f, !looper2);
        var loop = Sound(music, name + " loop", 8f);
        if (looper2)
            music.Add<MusicLooper2>("musicIntro", intro, "musicTransition", Sound(music, name + " transition", 2f), "musicLoop", loop);
        else
            music.Add<MusicLooper>("musicIntro", intro, "musicLoop", loop);
    }

    static void Menu()
    {
        Common();
        var fade = Obj("Fade", active: false);
        fade.Anim();
        var select = Obj("Level select", active: false);
        select.Anim();
        select.AddComponent<LvlSelectScript>();
        var main = Obj("Main menu").Add<MainMenu>("levelSelect", select, "fadeOut", fade);
        for (int level = 1; level <= 17; level++)
        {
            var button = Obj("Level " + level, select, (level - 1) % 6 + 1, 3 - (level - 1) / 6);
            button.AddComponent<Image>();
            button.Anim();
            var lvl = button.AddComponent<LvlButton>();
            var b = button.AddComponent<Button>();
            b.onClick.AddListener(lvl.PlayClickSfx);
            b.onClick.AddListener(lvl.StartLevel);
            Player.hovers[button] = lvl.PlayHoverSfx;
            Text(button, "Level " + level + " label", level.ToString());
        }
        var buttons = Obj("Menu buttons");
        Button(buttons, "Play", main.OpenLevelSelect);
        Button(buttons, "Survival", main.StartSurvival);
        Button(buttons, "Quit", main.QuitGame);
        Button(buttons, "Options", () => { }).gameObject.AddComponent<OptionsButtonForMainMenu>();
        Music("menu");
        Obj("Steam").AddComponent<SteamScript>();
    }

    static void Benchmark()
    {
        Common();
        Obj("Benchmark").AddComponent<TMPro.Examples.Benchmark03>().SpawnType = 0;
        var legacy = Obj("Legacy benchmark").AddComponent<TMPro.Examples.Benchmark03>();
        legacy.SpawnType = 1;
        legacy.TheFont = new Font { name = "Anton", material = Material("Anton material") };
    }
}
