/*
 * Runs the level clock, reporting progress through a Slider when waves are timed and showing
 * elapsed time, round and score when endless. In timed mode Start reads the total and first-wave
 * times from AttackSpawnerDirector, and WaitUntilFirstWave sets attackStarted so Update begins
 * filling the slider. Update asks LevelController to finish the level once time is up and the
 * director and spawner report no more waves pending. In endless mode Update counts up and formats
 * the clock, while IncreaseRounds and IncreaseScore update the text and animator triggers.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameTimer : MonoBehaviour
{
    [SerializeField] private float WaitBeforeFirstWave;
    [SerializeField] private float levelTime = 10f;
    [SerializeField] bool timerAllowed = true;
    private bool triggeredLevelFinished;
    private bool attackStarted;
    private float counter;
    [SerializeField] Animator anim;
    public bool looping;

    [SerializeField] bool endlessMode;
    [SerializeField] TextMeshProUGUI round;
    [SerializeField] TextMeshProUGUI elapsedTime;
    [SerializeField] TextMeshProUGUI score;

    [SerializeField] int scoreNumber;
    [SerializeField] int roundNumber;

    // Start is called before the first frame update
    void Start()
    {
        if (endlessMode == false)
        {
            AttackSpawnerDirector director = FindObjectOfType<AttackSpawnerDirector>();
            levelTime = director.GetWaveTimes();
            // Example: wave times 60 and first wave 10 give a wait of 7 s, then levelTime 53, so
            // the slider fills over the 53 s after the wait.
            WaitBeforeFirstWave = director.GetFirstWaveTime() - 3;

            levelTime -= WaitBeforeFirstWave;
            StartCoroutine(WaitUntilFirstWave());
        }
        else
        {
            // The coroutine still runs here, using the serialized wait, and sets the same flag
            // again before playing the attack sound.
            anim.SetBool("isAttacking", true);
            StartCoroutine(WaitUntilFirstWave());
        }
        
    }
    private void Update()
    {
        if (endlessMode == false)
        {
            if (triggeredLevelFinished)
            {
                return;
            }

            // While looping is true the counter and slider stay paused.
            if (attackStarted&&looping==false)
            {
                counter += Time.deltaTime;
                // The slider value is the fraction of levelTime used; counter keeps growing past
                // levelTime until the finish conditions below all hold.
                GetComponent<Slider>().value = counter / (levelTime);

                // triggeredLevelFinished makes LevelTimerFinished fire only once per level, once
                // the waves already called are spawned, so that its stop cuts none of them.
                bool LevelFinished = (counter >= levelTime);
                if (LevelFinished && FindObjectOfType<AttackSpawnerDirector>().endlessMode == false &&
                    FindObjectOfType<AttackSpawnerDirector>().lastWaveCalled && !FindObjectOfType<AttackerSpawner>().isSpawning())
                {
                    FindObjectOfType<LevelController>().LevelTimerFinished();
                    triggeredLevelFinished = true;
                }
            }
        }
        else
        {
            if (timerAllowed)
            {
                counter += Time.deltaTime;
                // Example: counter 125.7 gives 125 / 60 = 2 and 125 % 60 = 5, shown as "2:05".
                elapsedTime.text = string.Format("{0}:{1:00}", (int)counter / 60, (int)counter % 60);

                // 420 s is 7:00; once past it the unlock is requested again on every frame while
                // the timer runs.
                if (counter >= 420 && FindObjectOfType<SteamAchievements>())
                {
                    FindObjectOfType<SteamAchievements>().UnlockSteamAchievement("ACH_7_MINUTES");
                }
            }
        }
    }

    IEnumerator WaitUntilFirstWave()
    {
        yield return new WaitForSeconds(WaitBeforeFirstWave);
        anim.SetBool("isAttacking", true);
        attackStarted = true;

        FindObjectOfType<AudioManager>().Play("heroes attacking");
    }

    /// <summary>
    /// Stops timer
    /// </summary>
    public void StopTimer()
    {
        // Only the endless branch of Update reads timerAllowed, so this has no effect in timed
        // mode.
        timerAllowed = false;
    }

    /// <summary>
    /// Increases round number by 1
    /// </summary>
    public void IncreaseRounds()
    {
        roundNumber++;
        // The text and animation only change once roundNumber is positive; a serialized start of
        // -1 makes the first call reach 0 silently.
        if (roundNumber > 0)
        {
            round.text = roundNumber.ToString();
            anim.SetTrigger("wavepop");
        } 
    }

    /// <summary>
    /// Increased score by amount given.
    /// </summary>
    /// <param name="value">Amount to increase by</param>
    public void IncreaseScore(int value)
    {
        anim.SetTrigger("scorepop");
        scoreNumber += value;
        score.text = scoreNumber.ToString();

        // Each larger threshold overwrites the text with a wider pattern, so the last matching one
        // wins; 1234567 with "# ### ###" becomes "1 234 567".
        if (scoreNumber >= 1000)
        {                     
            score.text = scoreNumber.ToString("# ###");
        }
        if (scoreNumber >= 10000)
        {            
            score.text = scoreNumber.ToString("## ###");
        } 
        // Checked only when score changes, so a single increase that jumps from below 20000 to
        // above 21000 never unlocks this.
        if (scoreNumber >= 20000 && scoreNumber <= 21000)
        {           
            if (FindObjectOfType<SteamAchievements>())
            {
                FindObjectOfType<SteamAchievements>().UnlockSteamAchievement("ACH_HALF");
            }
        }
        if (scoreNumber >= 100000)
        {
            score.text = scoreNumber.ToString("### ###");
        }
        if (scoreNumber >= 1000000)
        {          
            score.text = scoreNumber.ToString("# ### ###");  
           
        }
    }

    /// <summary>
    /// Returns score
    /// </summary>
    /// <returns>Score</returns>
    public int GetScore()
    {
        return scoreNumber;
    }

    /// <summary>
    /// Returns time
    /// </summary>
    /// <returns>Time seconds</returns>
    public float GetTime()
    {
        return counter;
    }

    /// <summary>
    /// Returns waves completed. Starts from 0.
    /// </summary>
    /// <returns>WAves</returns>
    public int GetWaves()
    {
        // Returns the raw count, including any serialized starting value.
        return roundNumber;
    }

}
