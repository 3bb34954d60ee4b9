/*
 * Keeps one copy of its object across scene loads; a newer copy found in Awake destroys its own
 * object, so the first survives.
 */
using UnityEngine;

public class PauseSingleton : MonoBehaviour
{
    private void Awake()
    {
        SetupSingleton();
    }

    private void SetupSingleton()
    {
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }

        else
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    private void Update()
    {
    }
}
