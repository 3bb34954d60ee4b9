using UnityEngine;
using Steamworks;

public class SteamScript : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        // The name is fetched and logged only when SteamManager has initialized.
        if(SteamManager.Initialized)
        {
            Debug.Log(SteamFriends.GetPersonaName());
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
