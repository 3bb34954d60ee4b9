/*
 * Represents a placed unit that has a dread cost, can grant dread with a particle burst, and can
 * be removed. On Start it turns on hole checking if the level's bridge is damaged, and it locks
 * right-click removal in the scene with build index 1. Right-click removal refunds half the cost
 * and plays a sound at a random pitch. RemoveDefender does per-type cleanup, updates the level and
 * achievement counters, then destroys the object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Defender : MonoBehaviour
{
    [SerializeField] private int dreadCost;

    [Header("Dread Generator Only")]
    [SerializeField] private int dreadToAdd;
    [SerializeField] private GameObject dreadParticles;
    /// <summary>
    /// Toggled at runtime by SetNotDeleteable and SetDeleteable; Start sets it in the scene with
    /// build index 1.
    /// </summary>
    [SerializeField] private bool NotDeletableByRightclick = false;

    // Start is called before the first frame update
    void Start()
    {
        // Checked once at Start, so units placed before the bridge is damaged keep HoleCheck as it
        // was.
        if (FindObjectOfType<LevelController>().bridgeDamaged)
            GetComponent<HoleCheck>().enabled = true;

        if (SceneManager.GetActiveScene().buildIndex == 1)
            SetNotDeleteable();
    }

    public void AddDread(int amount)
    {
        FindObjectOfType<DreadDisplay>().AddDread(amount);

        // DreadParticle
        Instantiate(dreadParticles, new Vector2(transform.position.x, transform.position.y + 0.56f), Quaternion.identity);
    }

    public int GetDreadCost()
    {
        return dreadCost;
    }

    public void SetNotDeleteable()
    {
        NotDeletableByRightclick = true;
    }

    public void SetDeleteable()
    {
        NotDeletableByRightclick = false;
    }

    private void OnMouseOver() // right mouse button
    {
        // Removal needs a right-button press this frame, no lock, and the spawner's HoldingStatus
        // returning false.
        if (Input.GetMouseButtonDown(1) &&
            !NotDeletableByRightclick &&
            !FindObjectOfType<DefenderSpawner>().HoldingStatus()
            )
        {
            RemoveDefender();
            // Integer division rounds the refund down: a cost of 25 refunds 12, and a cost of 1
            // refunds 0.
            FindObjectOfType<DreadDisplay>().AddDread(dreadCost / 2);

            // Sound
            FindObjectOfType<AudioManager>().ChangePitch("wilhelm", Random.Range(0.8f, 1.1f));
            FindObjectOfType<AudioManager>().Play("wilhelm");
        }
    }

    public void RemoveDefender() // can also be called from script
    {
        // DreadParticle
        Instantiate(dreadParticles, new Vector2(transform.position.x, transform.position.y + 0.56f), Quaternion.identity);

        // if Hole
        if (GetComponent<HoleCheck>())
            GetComponent<HoleCheck>().NotifyHole();

        // if Altar
        if (GetComponent<Altar>())
            FindObjectOfType<DefenderSpawner>().IncreaseDreadSpawnTime();

        // if Ironmaiden, release attacker
        if (GetComponent<IronMaiden>())
            GetComponent<IronMaiden>().ReleaseAttacker();

        // increase right click achievement
        if (FindObjectOfType<SteamAchievements>())
            FindObjectOfType<SteamAchievements>().IncreaseRightClick();

        // if Skelly, delete from count
        if (GetComponent<Skelly>() && FindObjectOfType<SteamAchievements>())
            FindObjectOfType<SteamAchievements>().DecreaseSkellys();

        // Runs before Destroy, and Unity destroys the object only after the current update, so the
        // component checks above still find it.
        FindObjectOfType<LevelController>().AddDefenderDied();

        Destroy(gameObject);
    }
}
