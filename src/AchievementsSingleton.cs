/*
 * Keeps one copy of this object across scene loads: in Awake any later duplicate destroys itself
 * and the first one persists.
 */
using UnityEngine;

public class AchievementsSingleton : MonoBehaviour
{
    // Start is called before the first frame update
    void Awake()
    {
        SetupSingleton();
    }

    private void SetupSingleton()
    {
        if(FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }
    }
    void Update()
    {
        
    }
}
