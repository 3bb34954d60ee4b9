/*
 * Keeps counters in memory, each unlocking a Steam achievement by id on the call that brings it to
 * its threshold; the unlock is sent only while Steam is initialised.
 */
using Steamworks;
using UnityEngine;

/// <summary>
/// Counts what the achievements need and unlocks each when its count is reached.
/// </summary>
public class SteamAchievements : MonoBehaviour
{
    [SerializeField] private int rightClicks, skellys, bigBoiKills, droppedOff;
    [SerializeField] private int rightClicksNeeded = 10, skellysNeeded = 6, bigBoiKillsNeeded = 3, droppedOffNeeded = 1;

    public void IncreaseRightClick()
    {
        rightClicks++;
        // An equality check: the unlock goes out on the call that makes the count exactly 10, not
        // on later calls.
        if (rightClicks == rightClicksNeeded) { UnlockSteamAchievement("ACH_RIGHT_CLICK"); }
    }

    public void IncreaseSkellys()
    {
        skellys++;
        if (skellys == skellysNeeded) { UnlockSteamAchievement("ACH_SKELLY_ARMY"); }
    }

    public void DecreaseSkellys()
    {
        // Lowering the count lets it climb back to 6 and send the unlock again.
        skellys--;
    }

    public void ResetSkellyCount()
    {
        skellys = 0;
    }

    public void IncreaseBigBoiCount()
    {
        bigBoiKills++;
        if (bigBoiKills == bigBoiKillsNeeded) { UnlockSteamAchievement("ACH_BIG_BOI"); }
    }

    public void IncreaseDroppedOff()
    {
        droppedOff++;
        if (droppedOff == droppedOffNeeded) { UnlockSteamAchievement("ACH_DROPPED"); }
    }

    public void UnlockSteamAchievement(string id)
    {
        if (SteamManager.Initialized)
        {
            // StoreStats sends the change to Steam; without initialisation the unlock is dropped,
            // not kept for later.
            SteamUserStats.SetAchievement(id);
            SteamUserStats.StoreStats();
        }
    }
}
