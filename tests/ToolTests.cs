/*
 * Checks tool scenes in build index 19. One test counts the TextMeshPro and legacy TextMesh labels
 * that Benchmark03 spawns. The other runs a one-second DOTween move under six DOTweenCYInstruction
 * waits and records when each coroutine resumes. That test drives frames itself with Engine.Frame
 * after an empty Play, so the Waiter is created in the loaded scene.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Xunit;
using static Game;

public class ToolTests
{
    [Fact]
    public void Benchmark03SpawnsItsLabelsOfBothKinds()
    {
        string log = Play(19, "wait 0.1\nlook\n");
        // Benchmark03 makes 24 labels of "@" shown by look, all TextMeshPro at size 96, and 12
        // legacy TextMesh labels that use the Anton material.
        Assert.Equal(24, log.Split('\n').Count(line => line == "  New Game Object (0.00, 0.00): text \"@\""));
        Assert.All(All<TMPro.TextMeshPro>(), t => Assert.Equal(96, t.fontSize));
        var legacy = All<TextMesh>();
        Assert.Equal(12, legacy.Length);
        Assert.All(legacy, t => Assert.Equal("Anton material", t.GetComponent<Renderer>().sharedMaterial.name));
    }

    /// <summary>Waits on a one-second move with each instruction and notes when each resumes.</summary>
    class Waiter : MonoBehaviour
    {
        /// <summary>
        /// Maps each wait's name to the seconds between the coroutine starting and resuming, and is
        /// filled only once the wait ends.
        /// </summary>
        public readonly Dictionary<string, float> resumed = new Dictionary<string, float>();

        void Start()
        {
            // A linear tween to x 5 over 1 s, so each wait has a known time: 0 for start, 0.5 s
            // for position, and 1 s for the others.
            Tween move = transform.DOMoveX(5, 1f).SetEase(Ease.Linear);
            StartCoroutine(Wait("start", new DOTweenCYInstruction.WaitForStart(move)));
            StartCoroutine(Wait("position", new DOTweenCYInstruction.WaitForPosition(move, 0.5f)));
            StartCoroutine(Wait("loops", new DOTweenCYInstruction.WaitForElapsedLoops(move, 1)));
            StartCoroutine(Wait("completion", new DOTweenCYInstruction.WaitForCompletion(move)));
            StartCoroutine(Wait("kill", new DOTweenCYInstruction.WaitForKill(move)));
            StartCoroutine(Wait("rewind", new DOTweenCYInstruction.WaitForRewind(move)));
        }

        /// <summary>
        /// Notes the time before yielding on the instruction and stores the difference once it lets
        /// the coroutine go on.
        /// </summary>
        IEnumerator Wait(string name, CustomYieldInstruction instruction)
        {
            float from = Time.time;
            yield return instruction;
            resumed[name] = Time.time - from;
        }
    }

    [Fact]
    public void DOTweenWaitsResumeWhenTheTweenReachesTheirState()
    {
        Play(19, "");
        var waiter = new GameObject("waiter").AddComponent<Waiter>();
        // 90 frames cover 1.5 s if a frame is 1/60 s, which the three-frame tolerance below
        // assumes, so the tween completes and every wait resumes within the loop.
        for (int frame = 0; frame < 90; frame++) Engine.Frame();
        const float frames = 3f / 60;
        Assert.InRange(waiter.resumed["start"], 0, frames);
        Assert.InRange(waiter.resumed["position"], 0.5f, 0.5f + frames);
        foreach (var end in new[] { "loops", "completion", "kill", "rewind" })
            Assert.InRange(waiter.resumed[end], 1f, 1f + frames);
        Assert.Equal(5, waiter.transform.position.x);
    }
}
