/*
 * Controls one level's life cycle and its statistics. Start sets the cursor and fades in,
 * BeginLevel fires the intro dialogue, and dialogueFinished picks a scripted tutorial, an in-game
 * tutorial or startLevel, which shows the HUD and activates the spawner. AttackerSpawned and
 * AttackerDestroyed keep a live count that, together with the spawner director, decides when the
 * level is won; LevelLost and StartEndingCinematic are the other exits. The win, loss and ending
 * paths call SaveStats, and the NextLevel family loads scenes relative to the current build index.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelController : MonoBehaviour
{
  /// <summary>
  /// Raised by AttackerSpawned and lowered by AttackerDestroyed; the win check runs only on the
  /// decrement.
  /// </summary>
  private int numberOfAttackers;

  [SerializeField] private Camera mainCamera;
  private bool levelTimerFinished;
  [SerializeField] private DialogueManager dialogueManager;
  [SerializeField] private DialogueTrigger dialogueTrigger;

  [Header("Stats numbers")]
  [SerializeField] private bool savedStats;
  [SerializeField] private int dreadGenerated;
  [SerializeField] private int dreadUsed;
  [SerializeField] private int bonesThrown;
  [SerializeField] private int defendersDead;
  [SerializeField] private int humansDead;
  [SerializeField] private int damageTaken;
  [SerializeField] private int damageDone;

  [Header("Game start objects")]
  [SerializeField] public bool levelStarted;
  [SerializeField] private GameObject buttonsCanvas;
  [SerializeField] private GameObject buttonsTexts;
  [SerializeField] private GameObject dreadCanvas;
  [SerializeField] private GameObject levelTimer;
  [SerializeField] private GameObject levelSign;
  [SerializeField] private GameObject spawner;

  [Header("Level won/lost objects")]
  [SerializeField] public bool levelIsComplete;
  [SerializeField] private GameObject levelComplete;
  [SerializeField] private float wonWaitTime;
  [SerializeField] private GameObject fadeOut;
  [SerializeField] private GameObject lostCanvas;
  private int currentSceneIndex;

  [Header("Tutorial stuff")]
  [SerializeField] private bool tutorialLevel;
  [SerializeField] private bool inGameTutorial;
  [SerializeField] private GameObject tutorialCanvas;
  [SerializeField] private DialogueTrigger tutorialDialogueTrigger;
  [SerializeField] private bool lvl2;
  [SerializeField] private bool lvl3;

  [Header("Mouse cursor")]
  [SerializeField] private Texture2D mouseCursor;
  [SerializeField] private Vector2 hotspot;
  [SerializeField] private CursorMode curMode;

  [Header("Bridge damaged stuff")]
  [SerializeField] public bool bridgeDamaged;
  [SerializeField] public int beanCounter;

  /// <summary>
  /// Set by LevelLost; LevelWon checks it, so a lost level never shows the win screen.
  /// </summary>
  [SerializeField] private bool isLost;

  /// <summary>
  /// True for 2.85 seconds after RumbleCamera starts. That covers the 2.5 s shake plus the 0.33 s
  /// return, 2.83 s in total, so shakes never overlap.
  /// </summary>
  [SerializeField] private bool currentlyShaking;

  Sequence cutscene;
  /// <summary>
  /// Camera position captured in Start; shakes end by moving the camera back here.
  /// </summary>
  private Vector3 oldCam;

  // Start is called before the first frame update
  private void Start()
  {
        // Outside scripted tutorials, the tactics wheel and defender deletion stay off until
        // startLevel turns them on.
        if (!tutorialLevel) {
            FindObjectOfType<TacticsWheelPopup>().enabled = false;
            DisableRightClicks();
        }
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

        savedStats = false;

        Cursor.SetCursor(mouseCursor, hotspot, curMode);

        StartCoroutine(BeginLevel());

        currentSceneIndex = SceneManager.GetActiveScene().buildIndex;

        oldCam = mainCamera.transform.position;

        // Endless runs do not overwrite the saved level progress.
        if (!FindObjectOfType<EndlessDirector>())
            PlayerPrefsController.SetCurrentLevel(currentSceneIndex);

        if (FindObjectOfType<SteamAchievements>())
            FindObjectOfType<SteamAchievements>().ResetSkellyCount();
    }

  private IEnumerator BeginLevel()
  {

    fadeOut.SetActive(true);
    yield return new WaitForSeconds(1f);
    fadeOut.SetActive(false);

    if (dialogueTrigger) dialogueTrigger.TriggerDialogue();
  }

  public void dialogueFinished()
  {
    if (tutorialLevel) {
      startTutorial();
    }
    else if (inGameTutorial) {
      startInGameDialogue();
    }
    else {
      startLevel();
    }
  }

  /// <summary>
  /// lvl2 shows only the dread canvas, lvl3 shows none of the three HUD pieces, and any other
  /// tutorial level shows all three.
  /// </summary>
  private void startTutorial()
  {
    if (lvl2) {
        dreadCanvas.SetActive(true);
    } else if (!lvl3) {
        buttonsCanvas.SetActive(true);
        buttonsTexts.SetActive(true);
        dreadCanvas.SetActive(true);
    }
    tutorialCanvas.SetActive(true);
    FindObjectOfType<DialogueManager2>().StartDialogue(tutorialDialogueTrigger.GetDialogue());
  }

  private void startInGameDialogue()
  {
    buttonsCanvas.SetActive(true);
    buttonsTexts.SetActive(true);
    dreadCanvas.SetActive(true);
    tutorialCanvas.SetActive(true);
    FindObjectOfType<InGameDialogueManager>().StartDialogue(tutorialDialogueTrigger.GetDialogue());
    }

  /// <summary>
  /// Also called by InGameDialogueManager at its step 4. Shows the HUD, timer and optional level
  /// sign, activates the spawner, and turns deletion and the tactics wheel back on.
  /// </summary>
  public void startLevel()
  {
    EnableRightClicks();

    buttonsCanvas.SetActive(true);
    buttonsTexts.SetActive(true);
    dreadCanvas.SetActive(true);
    levelTimer.SetActive(true);
    if (levelSign)
      levelSign.SetActive(true);
    spawner.SetActive(true);

    if (FindObjectOfType<TacticsWheelPopup>())
        FindObjectOfType<TacticsWheelPopup>().enabled = true;

    if (FindObjectOfType<MusicLooper2>())
        FindObjectOfType<MusicLooper2>().timeToMove = true;

    levelStarted = true;
  }

  public void AttackerSpawned()
  {
    numberOfAttackers++;
  }

  public void AttackerDestroyed()
  {
    numberOfAttackers--;

    // The level counts as cleared only when no attackers remain, the director has called its last
    // wave and the spawner has stopped. The existence checks come before the member reads, so a
    // missing director or spawner simply fails the test.
    if (numberOfAttackers <= 0 && 
        FindObjectOfType<AttackSpawnerDirector>() && 
        FindObjectOfType<AttackSpawnerDirector>().lastWaveCalled &&
        FindObjectOfType<AttackerSpawner>() &&
        !FindObjectOfType<AttackerSpawner>().isSpawning()) 
    {
      print("level done!");
      // Endless mode moves to the next round instead of ending the level.
      if (FindObjectOfType<AttackSpawnerDirector>().endlessMode) {
        FindObjectOfType<EndlessDirector>().LoadNextRound();
      } else {
        StartCoroutine(LevelWon());
      }
    }
  }

  private IEnumerator LevelWon()
  {
    // If the level was already lost, this does nothing.
    if (!isLost) {
      levelIsComplete = true;
      StopAltars();
      DisableRightClicks();
      SaveStats();

      if (FindObjectOfType<TacticsWheelPopup>()) {
        FindObjectOfType<TacticsWheelPopup>().GameLostWinExit();
        // The exit is called again one real-time second later and the wheel is then disabled;
        // WaitForSecondsRealtime ignores Time.timeScale.
        StartCoroutine(TacWheelExitAfterSeconds());
      }

      yield return new WaitForSeconds(wonWaitTime);

      buttonsCanvas.GetComponent<Animator>().SetTrigger("exit");
      buttonsTexts.GetComponent<Animator>().SetTrigger("exit");
      dreadCanvas.GetComponent<Animator>().SetTrigger("exit");
      levelTimer.GetComponent<Animator>().SetTrigger("exit");
      
      levelComplete.SetActive(true);
      print("activated level won!");

      FindObjectOfType<AudioManager>().Play("win sound");

      // Records the next build index as the saved current level.
      PlayerPrefsController.SetCurrentLevel(currentSceneIndex + 1);
    }
  }

  IEnumerator TacWheelExitAfterSeconds() {
    yield return new WaitForSecondsRealtime(1f);
    FindObjectOfType<TacticsWheelPopup>().GameLostWinExit();
    FindObjectOfType<TacticsWheelPopup>().enabled = false;
  }

    #region Right Clicks
    /// <summary>
    /// Affects only the Defenders found at the moment of the call; defenders created later are not
    /// changed.
    /// </summary>
    public void DisableRightClicks() {
        Defender[] allDefenders = FindObjectsOfType<Defender>();
        foreach (Defender def in allDefenders) {
            def.SetNotDeleteable();
        }
    }

    public void EnableRightClicks() {
        Defender[] allDefenders = FindObjectsOfType<Defender>();
        foreach (Defender def in allDefenders) {
            def.SetDeleteable();
        }
    }
    #endregion

    #region Save Stats
    /// <summary>
    /// Adds this level's counters to the saved totals, with humansDead stored as attackers killed.
    /// Endless runs with a GameTimer also add score, time survived and waves cleared.
    /// </summary>
    public void SaveStats() {
        if (!savedStats) {
            PlayerPrefsController.AddToDreadGenerated(dreadGenerated);
            PlayerPrefsController.AddToDreadSpent(dreadUsed);
            PlayerPrefsController.AddToDamageDone(damageDone);
            PlayerPrefsController.AddToDamageTaken(damageTaken);
            PlayerPrefsController.AddToBonesThrown(bonesThrown);
            PlayerPrefsController.AddToAttackersKilled(humansDead);
            PlayerPrefsController.AddToDefendersDied(defendersDead);

            if (FindObjectOfType<EndlessDirector>() && FindObjectOfType<GameTimer>())
            {
                PlayerPrefsController.AddToHighScore(FindObjectOfType<GameTimer>().GetScore());
                PlayerPrefsController.AddToTimeSurvived(FindObjectOfType<GameTimer>().GetTime());
                PlayerPrefsController.AddToWavesCleared(FindObjectOfType<GameTimer>().GetWaves());
            }

            savedStats = true;
        }
    }
    #endregion

    private void StopAltars() {
        Altar[] allAltars = FindObjectsOfType<Altar>();
        foreach (Altar alt in allAltars) {
            alt.stopGeneratingDread();
        }
    }

  public void GoToNextLevel()
  {
    StartCoroutine(NextLevel(1));
  }

  public void RestartLevel()
  {
    StartCoroutine(NextLevel(0));
  }

  public void QuitToMenu()
  {
    // The offset is minus the current index: from scene 4, 4 + -4 loads build index 0.
    StartCoroutine(NextLevel(-currentSceneIndex));
  }

  /// <summary>
  /// number is an offset from the current build index, 1 for next and 0 for restart; the fade runs
  /// 2 seconds before loading.
  /// </summary>
  private IEnumerator NextLevel(int number)
  {
    fadeOut.SetActive(true);
    fadeOut.GetComponent<Animator>().SetTrigger("fadeOut");
    yield return new WaitForSeconds(2f);
    SceneManager.LoadScene(currentSceneIndex + number);
  }

  public void LevelTimerFinished()
  {
    levelTimerFinished = true;

    StopSpawners();
  }

  public void LevelLost()
  {
    isLost = true;
    StartCoroutine(LostLevel());

    if (FindObjectOfType<EndlessDirector>())
    {
        // In endless mode the timer freezes and the director is told the run is over.
        levelTimer.GetComponent<GameTimer>().StopTimer();
        FindObjectOfType<EndlessDirector>().levelLost = true;
    }
  }

  IEnumerator ShakeCheck() {
    currentlyShaking = true;
    yield return new WaitForSeconds(2.85f);
    currentlyShaking = false;
  }

  public void RumbleCamera() {
    if (!currentlyShaking) {
      Sequence rumble = DOTween.Sequence();
      rumble.
          Append(
              mainCamera.
                  DOShakePosition(2.5f, .04f, 10, 80, false).
                  SetEase(Ease.InOutCubic)
          ).
          Append(
              mainCamera.
                  transform.
                  DOMove(oldCam, .33f)
          );
      StartCoroutine(ShakeCheck());
    }
  }

  /// <summary>
  /// Stops spawning, dread, deletion and the wheel, saves stats, and plays the HUD exit animations
  /// with a 3 second camera shake. After 3.2 seconds it hides the HUD, disables the
  /// enemy-got-through trigger and shows the lost canvas.
  /// </summary>
  private IEnumerator LostLevel()
  {
    StopSpawners();
    StopAltars();
    SaveStats();
    DisableRightClicks();

      if (FindObjectOfType<TacticsWheelPopup>())
      {
          FindObjectOfType<TacticsWheelPopup>().GameLostWinExit();
          FindObjectOfType<TacticsWheelPopup>().enabled = false;
      }

    buttonsCanvas.GetComponent<Animator>().SetTrigger("exit");
    buttonsTexts.GetComponent<Animator>().SetTrigger("exit");
    dreadCanvas.GetComponent<Animator>().SetTrigger("exit");
    levelTimer.GetComponent<Animator>().SetTrigger("exit");

    cutscene = DOTween.Sequence();
    cutscene.
        Append(
            mainCamera.
                DOShakePosition(3f, .07f, 10, 80, false).
                SetEase(Ease.InCubic)
        );

    yield return new WaitForSeconds(3.2f);

    cutscene.
         Append(
             mainCamera.
                 transform.
                 DOMove(oldCam, .33f)
         );

    buttonsCanvas.SetActive(false);
    buttonsTexts.SetActive(false);
    dreadCanvas.SetActive(false);

    FindObjectOfType<EnemyGotThroughTrigger>().enabled = false;
    lostCanvas.SetActive(true);
  }

  private void StopSpawners()
  {
    AttackerSpawner[] spawners = FindObjectsOfType<AttackerSpawner>();
    foreach (AttackerSpawner spawner in spawners)
    {
      spawner.StopSpawning();
    }
  }

  /// <summary>
  /// Ends the level without the normal win screen: spawning stops, remaining attackers die, dread
  /// stops, stats are saved, then Cutscene1 takes over.
  /// </summary>
  public void StartEndingCinematic()
  {
    levelIsComplete = true;
    StopSpawners();
    KillAllAttackers();
    StopAltars();
    SaveStats();

    FindObjectOfType<Cutscene1>().StartCutscene();
  }

  public void KillAllAttackers()
  {
    Attacker[] attackers = FindObjectsOfType<Attacker>();
    foreach (Attacker attacker in attackers) { 
        // Beanclamp units survive the mass kill.
        if (!attacker.GetComponent<BeanclampUnit>())
        {
            attacker.GetComponent<HealthScript>().Die();
        }
    }
  }

    #region Stats

    /// <summary>
    /// These counters are fed during play, for example by AddHumanDied from IronMaiden, and
    /// SaveStats adds them to PlayerPrefsController.
    /// </summary>
    public void AddDread(int amount) {
        dreadGenerated += amount;
    }

    public int GetDread() {
        return dreadGenerated;
    }

    public void SpentDread(int amount) {
        dreadUsed += amount;
    }

    public void AddBoneThrown() {
        bonesThrown++;
    }

    public int GetBonesThrown() {
        return bonesThrown;
    }

    public void AddDamageDone(int amount) {
        damageDone += amount;
    }

    public void AddDamageTaken(int amount) {
        damageTaken += amount;
    }

    public int GetDamageDone() {
        return damageDone;
    }

    public void AddDefenderDied() {
        defendersDead++;
    }

    public int GetDefendersDead() {
        return defendersDead;
    }

    public void AddHumanDied() {
        humansDead++;
    }

    public int GetHumansDead() {
        return humansDead;
    }
    #endregion
}
