/*
 * Queues waves and spawns them one at a time from a single coroutine, as Attacker copies parented
 * to this object's Lane children. SpawnWave enqueues, and it starts SpawnWaves only while the
 * spawning flag shows none is running. A boss wave spawns one boss and then holds the queue until
 * AdvanceFromBossfight clears inBossFight. Other waves spawn rounds of picked attackers into
 * random lanes. StopSpawning ends the coroutine and refuses every later wave.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns the waves the director hands it, one after another, into its Lane children.
/// </summary>
public class AttackerSpawner : MonoBehaviour
{
    [SerializeField] private Attacker[] attackers;
    [SerializeField] private Attacker[] specialAttackers;
    [SerializeField] private Attacker bigBoi, graveRobber, dwarf, elf, wizard, boss;
    [SerializeField] private int specialLimit = 2;

    private Queue<WaveConfig> waves = new Queue<WaveConfig>();
    private bool spawning;
    private bool inBossFight;
    private bool stopped;

    /// <summary>
    /// A stopped spawner takes no more waves.
    /// </summary>
    public void SpawnWave(WaveConfig wave)
    {
        if (stopped)
        {
            return;
        }
        waves.Enqueue(wave);
        if (!spawning)
        {
            StartCoroutine(SpawnWaves());
        }
    }

    private IEnumerator SpawnWaves()
    {
        spawning = true;
        while (waves.Count > 0)
        {
            // Peek, not Dequeue: the wave stays queued while it spawns, so Count stays above zero
            // and waves added meanwhile wait behind it.
            WaveConfig wave = waves.Peek();
            // Read again for each wave; the boss needs at least three lanes, and random picks use
            // the first GetLaneCount of them.
            Lane[] lanes = GetComponentsInChildren<Lane>();
            if (wave.GetBossFight1() || wave.GetBossFight2() || wave.GetBossFight3())
            {
                // The boss takes the middle lane, and the next wave waits for his defeat.
                Spawn(boss, lanes[2]);
                inBossFight = true;
                while (inBossFight)
                {
                    yield return null;
                }
            }
            else
            {
                for (int round = 0; round < wave.GetRoundsToSpawn(); round++)
                {
                    if (round > 0)
                    {
                        // There is no wait before the first round: 3 rounds with 2 s between spawn
                        // at 0, 2 and 4 s.
                        yield return new WaitForSeconds(wave.GetTimeBetweenSpawns());
                    }
                    // Reset for every round, so specialLimit caps each round, not the whole wave.
                    int specials = 0;
                    for (int i = 0; i < wave.GetAttackersPerRound(); i++)
                    {
                        // The int Random.Range excludes its upper bound, so a lane count of 3
                        // gives index 0, 1 or 2.
                        Spawn(PickAttacker(wave, ref specials), lanes[Random.Range(0, wave.GetLaneCount())]);
                    }
                }
            }
            waves.Dequeue();
        }
        spawning = false;
    }

    private Attacker PickAttacker(WaveConfig wave, ref int specials)
    {
        // Checked in this order, so the first only-flag that is set wins.
        if (wave.GetOnlyBigBoys()) { return bigBoi; }
        if (wave.GetOnlyGraveRobs()) { return graveRobber; }
        if (wave.GetOnlyDwarves()) { return dwarf; }
        if (wave.GetOnlyElves()) { return elf; }
        if (wave.GetOnlyWizards()) { return wizard; }

        // A special wave mixes in special heroes, at most specialLimit a round.
        if (wave.GetSpecialWave() && specials < specialLimit && Random.Range(0, 2) == 0)
        {
            // Reached on half the picks at most, so with a limit of 2 and five attackers a round,
            // no more than two are special.
            specials++;
            return specialAttackers[Random.Range(0, specialAttackers.Length)];
        }
        return attackers[Random.Range(0, attackers.Length)];
    }

    private void Spawn(Attacker attacker, Lane lane)
    {
        Attacker newAttacker = Instantiate(attacker, lane.transform.position, Quaternion.identity);
        newAttacker.transform.parent = lane.transform;
    }

    public bool isSpawning()
    {
        return spawning;
    }

    public void StopSpawning()
    {
        stopped = true;
        // The coroutine stops mid-wave and never reaches its own reset, so spawning is cleared
        // here.
        StopAllCoroutines();
        waves.Clear();
        spawning = false;
    }

    public void SetSpecialLimits(int limit)
    {
        // Read at every pick, so a new limit applies from the next pick, even inside a running
        // wave.
        specialLimit = limit;
    }

    public void AdvanceFromBossfight()
    {
        inBossFight = false;
    }
}
