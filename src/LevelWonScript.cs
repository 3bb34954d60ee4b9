/*
 * Shows the end-of-level summary: when enabled it reads four totals from the LevelController and
 * counts each panel number up from its serialized starting value, starting the panels one after
 * another. In endless mode it also shows the survival time, score and wave count from the
 * GameTimer. The button methods pass through to the same LevelController.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class LevelWonScript : MonoBehaviour
{
    [SerializeField] private float countUpTime;
    /// <summary>
    /// When this is shorter than countUpTime, the count-ups overlap.
    /// </summary>
    [SerializeField] private float waitInterval;
    [SerializeField] private int bonesThrown;
    [SerializeField] private int humansKilled;
    [SerializeField] private int monstersKilled;
    [SerializeField] private int damageDone;
    [SerializeField] private int damageTaken;
    [SerializeField] private int dreadGenerated;
    [SerializeField] private int dreadUsed;

    [SerializeField] private TextMeshProUGUI panel1;
    [SerializeField] private TextMeshProUGUI panel2;
    [SerializeField] private TextMeshProUGUI panel3;
    [SerializeField] private TextMeshProUGUI panel4;

    [SerializeField] private TextMeshProUGUI panel1number;
    [SerializeField] private TextMeshProUGUI panel2number;
    [SerializeField] private TextMeshProUGUI panel3number;
    [SerializeField] private TextMeshProUGUI panel4number;

    [Header("Endless mode")] [SerializeField]
    private bool endless;

    [SerializeField] TextMeshProUGUI time;
    [SerializeField] TextMeshProUGUI scores;
    [SerializeField] TextMeshProUGUI waves;

    private int i;
    private int score;

    private float timer;

    private LevelController lc;

    private void OnEnable()
    {
        // lc must be set before StartCoroutine, since the coroutine runs up to its first yield at
        // once and reads lc there.
        lc = FindObjectOfType<LevelController>();

        StartCoroutine(CountUpStats());
        if (endless == true)
        {
            var timer = FindObjectOfType<GameTimer>().GetTime();
            // Whole minutes and two-digit seconds: 125.7 gives 2 and 5, shown as 2:05.
            time.text = string.Format("{0}:{1:00}", (int) timer / 60, (int) timer % 60);
            int  score = FindObjectOfType<GameTimer>().GetScore();
            scores.text = score.ToString();
            // Each later threshold overwrites the text, so the last match wins; the space is a
            // literal separator, so 2500000 shows as 2 500 000.
            if (score >= 1000){
                scores.text = score.ToString("# ###");
            }
            if (score >= 10000){
                scores.text = score.ToString("## ###");
            }
            if (score >= 100000){
                scores.text = score.ToString("### ###");
            }
            if (score >= 1000000)
            {
                scores.text = score.ToString("# ### ###");
            }
            waves.text = FindObjectOfType<GameTimer>().GetWaves().ToString();
        }
    }

    private IEnumerator CountUpStats()
    {
        // Totals are read once, before the delay, so later changes do not reach the display.
        var boneThrows = lc.GetBonesThrown();
        var dreadGen = lc.GetDread();
        var dmgDone = lc.GetDamageDone();
        var attDeaths = lc.GetHumansDead();

        yield return new WaitForSeconds(1);
       
        // Tweens the field from its current value to the total over countUpTime, writing it into
        // the panel text on each update.
        DOTween.To(() => dreadGenerated, value => dreadGenerated = value, dreadGen, countUpTime).SetEase(Ease.OutCubic)
            .OnUpdate(() => panel1number.text = dreadGenerated.ToString());
        

        yield return new WaitForSeconds(waitInterval);
        
        DOTween.To(() => bonesThrown, value => bonesThrown = value, boneThrows, countUpTime).SetEase(Ease.InOutCubic)
            .OnUpdate(() => panel2number.text = bonesThrown.ToString());

        yield return new WaitForSeconds(waitInterval);

        DOTween.To(() => damageDone, value => damageDone = value, dmgDone, countUpTime).SetEase(Ease.OutCubic)
            .OnUpdate(() => panel3number.text = damageDone.ToString());

        yield return new WaitForSeconds(waitInterval);

        DOTween.To(() => humansKilled, value => humansKilled = value, attDeaths, countUpTime).SetEase(Ease.OutCubic)
            .OnUpdate(() => panel4number.text = humansKilled.ToString());
    }

    public void GoToNextLevel()
    {
        lc.GoToNextLevel();
    }

    public void QuitToMenu()
    {
        lc.QuitToMenu();
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
