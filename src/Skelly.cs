using UnityEngine;

/// <summary>
/// The skeleton defender: throws low or high bones by its lane's tactic.
/// </summary>
public class Skelly : MonoBehaviour
{
    [SerializeField] private GameObject lowBone, highBone;

    void Start()
    {
        if (FindObjectOfType<SkellyTacticsButton>() is SkellyTacticsButton tactics)
        {
            SetBoneLow(tactics.GetIsBoneLowLane(transform.position));
        }
        if (FindObjectOfType<SteamAchievements>())
        {
            FindObjectOfType<SteamAchievements>().IncreaseSkellys();
        }
    }

    public void SetBoneLow(bool low)
    {
        GetComponent<Animator>().SetBool("boneLow", low);
        GetComponent<Shooter>().ChangeProjectile(low ? lowBone : highBone);
    }

    // Animation event of the throw
    public void CountBone()
    {
        FindObjectOfType<LevelController>().AddBoneThrown();
    }
}
