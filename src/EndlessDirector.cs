/*
 * Builds each endless-mode round as eight waves drawn at random from four difficulty pools, then
 * hands the array to the AttackSpawnerDirector. Awake prepares the round held in the round field,
 * and LoadNextRound increments it and repeats. InitializeWaves must run before
 * SendWavesToDirector, because it resets wavesFilled and refills the same array.
 */
using UnityEngine;

public class EndlessDirector : MonoBehaviour
{

    [SerializeField] AttackerSpawner attSpawner;
    [SerializeField] AttackSpawnerDirector attSpawnerDirector;

    [SerializeField] int round;
    [SerializeField] int wavesFilled;
    [SerializeField] public bool levelLost;

    [SerializeField] WaveConfig[] introWaves;
    [SerializeField] WaveConfig[] easyWaves;
    [SerializeField] WaveConfig[] toughWaves;
    [SerializeField] WaveConfig[] nightmareWaves;

    [Header("Attacker arrays")]
    [SerializeField] WaveConfig[] wavesForDirector = new WaveConfig[8];

    
    void Awake()
    {
        // With the field left at 0, the first round falls to the default branch and gets eight
        // nightmare waves.
        InitializeWaves(round);
        SendWavesToDirector();
    }

    public void LoadNextRound()
    {
        print("CALLED TO GO TO NEXT ROUND ONCE YEAH ###############");
        round++;
        InitializeWaves(round);
        SendWavesToDirector();
    }




    /// <summary>
    /// Each branch adds exactly eight waves, which matches the eight slots of wavesForDirector. For
    /// example, round 2 fills slot 0 from easy, slots 1-5 from tough and slots 6-7 from nightmare.
    /// </summary>
    public void InitializeWaves(int round)
    {
        wavesFilled = 0;
        if (round == 1)
        {
            //amount of intro, easy, tough and nightmare waves is 2,3,3,0
            AddIntroWavesToDirector(2);
            AddEasyWavesToDirector(3);
            AddToughWavesToDirector(3);
        }
        else if (round == 2)
        {
            //amount of  waves is 0,1,5,2
            AddEasyWavesToDirector(1);
            AddToughWavesToDirector(5);
            AddNightmareWavesToDirector(2);                                                                    
        }
        else if (round == 3)
        {
            //amount of  waves is 0,0,2,6
            AddToughWavesToDirector(2);
            AddNightmareWavesToDirector(6);
        }
        else
        {
            //amount of intro, easy, tough and nightmare waves is 0,0,0,8
            AddNightmareWavesToDirector(8);
        }

        // Only rounds 5, 7 and 9 change the spawner's special limits, to 3, 4 and 5; any other
        // round leaves the previous value in place.
        if (round == 5) { attSpawner.SetSpecialLimits(3); }
        if (round == 7) { attSpawner.SetSpecialLimits(4); }
        if (round == 9) { attSpawner.SetSpecialLimits(5); }
    }

    public void SendWavesToDirector()
    {
        // Arrays are reference types, so the director gets the same instance that the next
        // InitializeWaves overwrites.
        attSpawnerDirector.SetNewWaves(wavesForDirector);
    }


    
    /// <summary>
    /// Picks amount waves, rerolling any index equal to the one just picked, so adjacent picks
    /// differ but earlier ones can repeat. Three picks from a pool of three could give 0, 2, 0. The
    /// previous index starts at -1 on each call, so the first pick is unrestricted.
    /// </summary>
    private void AddIntroWavesToDirector(int amount)
    {
        int prev_i = -1;
        for (int k = 0; k < amount; k++)
        {
            int intro_i = Random.Range(0, introWaves.Length);
            while (intro_i == prev_i)
            {
                intro_i = Random.Range(0, introWaves.Length);
            }
            wavesForDirector[wavesFilled] = introWaves[intro_i];
            wavesFilled++;
            prev_i = intro_i;
        }
    
    }
    
    private void AddEasyWavesToDirector(int amount)
    {
        int prev_i = -1;
        for (int k = 0; k < amount; k++)
        {
            int easy_i = Random.Range(0, easyWaves.Length);
            while (easy_i == prev_i)
            {
                easy_i = Random.Range(0, easyWaves.Length);
            }
            wavesForDirector[wavesFilled] = easyWaves[easy_i];
            wavesFilled++;
            prev_i = easy_i;
        }

    }
    
    private void AddToughWavesToDirector(int amount)
    {
        int prev_i = -1;
        for (int k = 0; k < amount; k++)
        {
            int tough_i = Random.Range(0, toughWaves.Length);
            while (tough_i == prev_i)
            {
                tough_i = Random.Range(0, toughWaves.Length);
            }
            wavesForDirector[wavesFilled] = toughWaves[tough_i];
            wavesFilled++;
            prev_i = tough_i;
        }

    }
    
    /// <summary>
    /// Uses the same picking rule; from round 4 on, all eight slots come from this pool.
    /// </summary>
    private void AddNightmareWavesToDirector(int amount)
    {
        int prev_i = -1;
        for (int k = 0; k < amount; k++)
        {
            int nightmare_i = Random.Range(0, nightmareWaves.Length);
            while (nightmare_i == prev_i)
            {
                nightmare_i = Random.Range(0, nightmareWaves.Length);
            }
            wavesForDirector[wavesFilled] = nightmareWaves[nightmare_i];
            wavesFilled++;
            prev_i = nightmare_i;
        }

    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
