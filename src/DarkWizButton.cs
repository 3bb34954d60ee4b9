using UnityEngine;

/// <summary>
/// Holds an ice flag for each of the five lanes, at heights 0.7, 1.3, 1.9, 2.5 and 3.1.
/// </summary>
public class DarkWizButton : MonoBehaviour
{
    private static readonly float[] laneHeights = { 0.7f, 1.3f, 1.9f, 2.5f, 3.1f };
    [SerializeField] private bool[] iceLanes = new bool[5];

    public bool GetIsIce(Vector2 pos)
    {
        int lane = System.Array.IndexOf(laneHeights, pos.y);
        return lane >= 0 && iceLanes[lane];
    }

    public void SetIce(Vector2 lanePos, bool set)
    {
        int lane = System.Array.IndexOf(laneHeights, lanePos.y);
        if (lane >= 0)
        {
            iceLanes[lane] = set;
        }
        foreach (DarkWizard wizard in FindObjectsOfType<DarkWizard>())
        {
            if (wizard.transform.position.y == lanePos.y)
            {
                wizard.SetIce(set);
            }
        }
    }

    /// <summary>
    /// true casts fire in every lane, false ice.
    /// </summary>
    public void SwitchAllWizardStates(bool fire)
    {
        for (int lane = 0; lane < iceLanes.Length; lane++)
        {
            iceLanes[lane] = !fire;
        }
        foreach (DarkWizard wizard in FindObjectsOfType<DarkWizard>())
        {
            wizard.SetIce(!fire);
        }
    }
}
