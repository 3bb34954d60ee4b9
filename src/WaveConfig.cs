/*
 * Defines one enemy wave as an asset made from the Create menu. Read-only getters expose its spawn
 * timing, round and attacker counts, lane count, and a set of wave-type and boss-fight flags.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Enemy Wave Config")]
public class WaveConfig : ScriptableObject
{
    [SerializeField] float timeBetweenSpawns;
    [SerializeField] int roundsToSpawn;
    [SerializeField] int attackersPerRound;
    /// <summary>
    /// Range limits the Inspector slider to 1 to 5, and new assets start at 5. The getter does no
    /// clamping, so a value set another way is returned unchanged.
    /// </summary>
    [SerializeField] [Range(1, 5)] int lanes = 5;

    /// <summary>
    /// The flags are independent booleans, and nothing here stops several of them being set at
    /// once.
    /// </summary>
    [SerializeField] bool specialWave;
    [SerializeField] bool onlyBigBoys;
    [SerializeField] bool onlyGraveRobs;
    [SerializeField] bool onlyDwarves;
    [SerializeField] bool onlyElves;
    [SerializeField] bool onlyWizards;

    [SerializeField] bool bossFight1;
    [SerializeField] bool bossFight2;
    [SerializeField] bool bossFight3;


    public float GetTimeBetweenSpawns()
    {
        return timeBetweenSpawns;
    }

    public int GetRoundsToSpawn()
    {
        return roundsToSpawn;
    }

    public int GetAttackersPerRound()
    {
        return attackersPerRound;
    }

    public int GetLaneCount()
    {
        return lanes;
    }

    public bool GetSpecialWave()
    {
        return specialWave;
    }
    public bool GetOnlyBigBoys()
    {
        return onlyBigBoys;
    }
    public bool GetOnlyGraveRobs()
    {
        return onlyGraveRobs;
    }


    public bool GetOnlyDwarves()
    {
        return onlyDwarves;
    }
    public bool GetOnlyElves()
    {
        return onlyElves;
    }
    public bool GetOnlyWizards()
    {
        return onlyWizards;
    }

    public bool GetBossFight1()
    {
        return bossFight1;
    }
    public bool GetBossFight2()
    {
        return bossFight2;
    }

    public bool GetBossFight3()
    {
        return bossFight3;
    }
    
}
