using UnityEngine;

public class BuyMenuSlideOut : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Resets the buy menu to its slide-in animation each time the object is disabled.
    /// </summary>
    private void OnDisable()
    {
        GetComponent<Animator>().Play("buy menu slide in");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
