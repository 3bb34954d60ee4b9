// The tutorial levels 1 to 4: the tutorial dialogue with its manager (DialogueManager2 for 1-3,
// InGameDialogueManager for 4) and the objects each step shows, blocks or waits on.
using System.Linq;
using UnityEngine;
using static Build;

static partial class Scenes
{
    static void Tutorial(int level, LevelController controller, GameObject buttons, DefenderSpawner board, AttackSpawnerDirector director, Units units)
    {
        var canvas = Obj("Tutorial", active: false);
        var box = Obj("Tutorial box", canvas, 4.9f, 3.9f, false);
        box.Anim();
        var text = Text(box, "Tutorial text");
        var trigger = Obj("Tutorial dialogue").Add<DialogueTrigger>("dialogue", new Dialogue
        {
            name = "Tutorial",
            sentences = Enumerable.Range(1, 16).Select(i => "Tutorial " + level + ", step " + i + ".").ToArray()
        });
        Set(controller, "tutorialLevel", level < 4, "inGameTutorial", level == 4, "tutorialCanvas", canvas,
            "tutorialDialogueTrigger", trigger, "lvl2", level == 2, "lvl3", level == 3);

        var tut = new GameObject[7];
        for (int i = 1; i <= 6; i++) tut[i] = Obj("tut" + i, canvas, active: false);
        var arrow = Obj("Dialogue arrow", canvas, 6.5f, 3.9f, false);
        Obj("dots", arrow).Anim();
        var shift = Obj("Shift prompt", canvas, active: false);
        var defenderButtons = buttons.GetComponentsInChildren<DefenderButton>(true);

        if (level == 4)
        {
            var inGame = Obj("Tutorial manager");
            Blockers(tut, defenderButtons, inGame);
            inGame.Add<InGameDialogueManager>("dialogueText", text, "dialogueBox", box,
                "tut1", tut[1], "tut2", tut[2], "tut3", tut[3], "tut4", tut[4], "tut5", tut[5], "defSpawner", board);
            return;
        }
        if (level == 1)
        {
            // Arrows to the altar button and to the square for the first altar; the buttons'
            // blockers; the three altars hint.
            tut[1].transform.position = new Vector3(1, 5);
            tut[2].transform.position = new Vector3(2, 2.5f);
            defenderButtons[0].gameObject.AddComponent<TutorialTrigger>();
            defenderButtons[1].gameObject.Add<TutorialTrigger>("isSkellybutton", true);
            Set(board, "tutorial", true);
        }
        if (level == 2)
        {
            // The meat wall whose removal moves the tutorial on.
            var wall = Object.Instantiate(units.defenders["Meat wall"], new Vector2(3, 1.9f), Quaternion.identity).gameObject;
            wall.SetActive(false);
            tut[1].Sprite().enabled = false;
            tut[1].Add<DeleteMeatwallScript>("levelController", controller.gameObject, "meatWall", wall);
        }
        if (level == 3)
        {
            // Skellys on three lanes; a hero to knock down in the middle one, and two crouching
            // in the outer lanes; the spawner waits, disabled, for the last step.
            foreach (var y in new[] { 0.7f, 1.9f, 3.1f })
                Object.Instantiate(units.defenders["Skelly"], new Vector2(2, y), Quaternion.identity);
            tut[4] = Obj("Target post", null, 6, 1.9f);
            tut[3] = Dummy("Target hero", 6, 1.9f, 40, false);
            tut[3].tag = "Attacker";
            tut[3].AddComponent<Attacker>();
            tut[5] = Dummy("Crouching hero", 6, 0.7f, 200, true);
            tut[6] = Dummy("Crouching hero", 6, 3.1f, 200, true);
            var spawner = director.gameObject;
            spawner.SetActive(true);
            spawner.GetComponent<AttackerSpawner>().enabled = false;
            director.enabled = false;
            Object.FindObjectOfType<TacticsWheelPopup>().lvl3Tutorial = true;
        }
        var manager = Obj("Tutorial manager");
        if (level == 1) Blockers(tut, defenderButtons, manager);
        manager.Add<DialogueManager2>("lvl1", level == 1, "lvl2", level == 2, "lvl3", level == 3,
            "dialogueText", text, "dialogueBox", box, "dialogueCanvas", canvas, "tut1", tut[1], "tut2", tut[2], "tut3", tut[3],
            "tut4", tut[4], "tut5", tut[5], "tut6", tut[6], "defSpawner", board, "dialogueArrow", arrow, "shiftPrompt", shift);
    }

    /// <summary>
    /// tut4 and tut5 block the altar and skelly buttons from the mouse while their colliders are on; they go with the
    /// tutorial manager when the tutorial ends.
    /// </summary>
    static void Blockers(GameObject[] tut, DefenderButton[] buttons, GameObject manager)
    {
        for (int i = 4; i <= 5; i++)
        {
            tut[i].transform.parent = manager.transform;
            tut[i].SetActive(true);
            tut[i].transform.position = buttons[i - 4].transform.position;
            tut[i].Box(0.7f, 0.7f);
            tut[i].AddComponent<BlockRayCastScript>();
        }
    }

    static GameObject Dummy(string name, float x, float y, int health, bool active)
    {
        var dummy = Obj(name, null, x, y, active);
        dummy.Box(0.5f, 0.5f);
        dummy.Anim();
        var sprite = Obj("sprite", dummy);
        sprite.Sprite();
        sprite.Add<FlashWhite>("flashWhiteMaterial", Material("flash white"));
        dummy.Add<HealthScript>("health", health, "maxHealth", health, "hitSFX", "hit", "dieSFX", "die");
        return dummy;
    }
}
