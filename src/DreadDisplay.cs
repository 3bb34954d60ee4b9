/*
 * Holds an integer dread balance and shows it in a TextMeshPro label. Every change goes through
 * AddDread or SpendDread, and both refresh the label. A successful spend is also reported to the
 * LevelController. FlashRed blinks the label in the flash color.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class DreadDisplay : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI text;
    [SerializeField] Color32 ogColor, flashColor;

    [SerializeField] int dread = 100;
    // Start is called before the first frame update
    void Start()
    {
        // Replaces any label assigned in the inspector with the one on this object, so the
        // component must sit on the label itself.
        text = GetComponent<TextMeshProUGUI>();
        UpdateDisplay();
    }

    void UpdateDisplay() {
        text.text = dread.ToString();
    }

    /// <summary>
    /// A balance equal to the cost counts as enough: with 100 dread, a cost of 100 returns true.
    /// </summary>
    public bool HaveEnoughDread(int amount) {
        if (dread >= amount) {
            return true;
        } else {
            return false;
        }
    }

    public void AddDread(int amount) {
        dread = dread + amount;
        UpdateDisplay();
    }

    public void FlashRed() {
        StartCoroutine(DreadFlasher());
    }
    /// <summary>
    /// Shows the flash color three times at 0.15 s per step, about 0.75 s in all, and ends on the
    /// original color.
    /// </summary>
    IEnumerator DreadFlasher() {
        text.color = flashColor;
        yield return new WaitForSeconds(.15f);
        text.color = ogColor;
        yield return new WaitForSeconds(.15f);
        text.color = flashColor;
        yield return new WaitForSeconds(.15f);
        text.color = ogColor;
        yield return new WaitForSeconds(.15f);
        text.color = flashColor;
        yield return new WaitForSeconds(.15f);
        text.color = ogColor;
    }

    /// <summary>
    /// When the balance is short, dread stays unchanged and the method only logs a message.
    /// </summary>
    public void SpendDread(int amount) {
        if (dread >= amount) {
            dread = dread - amount;
            FindObjectOfType<LevelController>().SpentDread(amount);
            UpdateDisplay();
        } else {
            print("Not enough dread!");
        }
    }
}
