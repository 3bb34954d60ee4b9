using UnityEngine;

/// <summary>
/// Holds a bone-low flag for each of the five lanes, at heights 0.7, 1.3, 1.9, 2.5 and 3.1.
/// </summary>
public class SkellyTacticsButton : MonoBehaviour
{
    private static readonly float[] laneHeights = { 0.7f, 1.3f, 1.9f, 2.5f, 3.1f };
    [SerializeField] private bool[] boneLowLanes = new bool[5];

    public bool GetIsBoneLowLane(Vector2 pos)
    {
        // Heights are compared by exact equality, as AltarTactics does.
        int lane = System.Array.IndexOf(laneHeights, pos.y);
        return lane >= 0 && boneLowLanes[lane];
    }

    public void SetBoneLow(Vector2 lanePos, bool set)
    {
        int lane = System.Array.IndexOf(laneHeights, lanePos.y);
        if (lane >= 0)
        {
            boneLowLanes[lane] = set;
        }
        foreach (Skelly skelly in FindObjectsOfType<Skelly>())
        {
            if (skelly.transform.position.y == lanePos.y)
            {
                skelly.SetBoneLow(set);
            }
        }
    }

    /// <summary>
    /// true throws high in every lane, false low.
    /// </summary>
    public void SwitchAllSkellyStates(bool boneHigh)
    {
        for (int lane = 0; lane < boneLowLanes.Length; lane++)
        {
            boneLowLanes[lane] = !boneHigh;
        }
        foreach (Skelly skelly in FindObjectsOfType<Skelly>())
        {
            skelly.SetBoneLow(!boneHigh);
        }
    }
}
