using System.Collections;
using UnityEngine;

/// <summary>
/// Hands the level's waves to the spawner, each at its time after the level starts. In endless
/// mode EndlessDirector hands it a new set of waves for each round.
/// </summary>
public class AttackSpawnerDirector : MonoBehaviour
{
    [SerializeField] private WaveConfig[] waves;
    [SerializeField] private float[] waveTimes;
    [SerializeField] private AttackerSpawner spawner;
    [SerializeField] public bool endlessMode;
    [SerializeField] public bool lastWaveCalled;

    private bool started;

    private void Start()
    {
        started = true;
        StartCoroutine(CallWaves());
    }

    private IEnumerator CallWaves()
    {
        float elapsed = 0;
        for (int i = 0; i < waves.Length; i++)
        {
            yield return new WaitForSeconds(waveTimes[i] - elapsed);
            elapsed = waveTimes[i];
            spawner.SpawnWave(waves[i]);
        }
        lastWaveCalled = true;
    }

    /// <summary>
    /// A new round: every set after the first means the last round was cleared.
    /// </summary>
    public void SetNewWaves(WaveConfig[] newWaves)
    {
        waves = newWaves;
        lastWaveCalled = false;
        if (started)
        {
            FindObjectOfType<GameTimer>().IncreaseRounds();
            StartCoroutine(CallWaves());
        }
    }

    public float GetFirstWaveTime()
    {
        return waveTimes[0];
    }

    /// <summary>
    /// When the last wave sends its last round.
    /// </summary>
    public float GetWaveTimes()
    {
        WaveConfig last = waves[waves.Length - 1];
        return waveTimes[waves.Length - 1] + (last.GetRoundsToSpawn() - 1) * last.GetTimeBetweenSpawns();
    }
}
