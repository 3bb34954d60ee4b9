/*
 * Keeps a backline flag per lane, found by matching a y exactly against the five lane heights, and
 * pushes each change to every Charmer whose y matches.
 */
using UnityEngine;

/// <summary>
/// Holds a backline flag for each of the five lanes, at heights 0.7, 1.3, 1.9, 2.5 and 3.1.
/// </summary>
public class CharmerTacticsSwitcher : MonoBehaviour
{
    private static readonly float[] laneHeights = { 0.7f, 1.3f, 1.9f, 2.5f, 3.1f };
    [SerializeField] private bool[] backlineLanes = { true, true, true, true, true };

    public bool GetIsBacklineLane(Vector2 pos)
    {
        // IndexOf compares floats exactly: a y of 1.3 gives lane 1, while any y off the listed
        // heights gives -1 and so false.
        int lane = System.Array.IndexOf(laneHeights, pos.y);
        return lane >= 0 && backlineLanes[lane];
    }

    public void SetBackline(Vector2 lanePos, bool set)
    {
        int lane = System.Array.IndexOf(laneHeights, lanePos.y);
        if (lane >= 0)
        {
            backlineLanes[lane] = set;
        }
        // Charmers at lanePos.y switch even when that y is not a listed height and no flag
        // changed.
        foreach (Charmer charmer in FindObjectsOfType<Charmer>())
        {
            if (charmer.transform.position.y == lanePos.y)
            {
                charmer.SwitchTactic(set);
            }
        }
    }

    public void SwitchAllCharmers(bool backline)
    {
        for (int lane = 0; lane < backlineLanes.Length; lane++)
        {
            backlineLanes[lane] = backline;
        }
        foreach (Charmer charmer in FindObjectsOfType<Charmer>())
        {
            charmer.SwitchTactic(backline);
        }
    }
}
