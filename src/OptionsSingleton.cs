/*
 * Keeps one copy of its object alive across scene loads.
 */
using UnityEngine;

public class OptionsSingleton : MonoBehaviour
{
    private void Awake()
    {
        SetupSingleton();
    }

    private void SetupSingleton()
    {
        // The count includes this instance, so more than one means an earlier copy exists and this
        // newer one removes itself.
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }

        else
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
