/*
 * Makes its button toggle the options canvas of the PauseMenuScript, which is looked up again on
 * each click.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsButtonForMainMenu : MonoBehaviour
{
    private void Start()
    {
        var button = GetComponent<Button>();
        button.onClick.AddListener(ToggleOptions);
    }

    private void ToggleOptions()
    {
        FindObjectOfType<PauseMenuScript>().OptionsToggle();
    }

    private void Update()
    {
    }
}
