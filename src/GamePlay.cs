/*
 * Runs one level of the shooter. At scene start it reads the level number from PlayerPrefs, moves
 * the player to that level's spawn point, turns on its enemy and blocker groups, and opens an
 * objective panel with time frozen. Each frame it refreshes the health, ammo, kill and grenade
 * readouts, writes grenade counts back to PlayerPrefs, and decides whether the level was won, lost
 * to death or lost to an empty weapon. When the outcome leaves InProcess and the game is not
 * paused, it loads the game-over scene three seconds later. Button handlers for pause, resume,
 * restart and exit all go through ChangeScreen, which also sets Time.timeScale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;


public class GamePlay : MonoBehaviour {

  public GameObject AnimeScene;
  public GameObject MainObjectiveScreen;
  public GameObject PauseScreen;
  public GameObject LoadingScreen;


  public GameObject playerParent;

  public SmoothMouseLook smoothMouseLookScript;
  public FPSPlayer fpsPlayerScript;
  public PlayerWeapons playerWeaponsScript;

  public Transform playerSpawnerParent;
  public Transform levelEnemyParent;
  public Transform levelBlockerParent;
  Spawn spawner = new Spawn ();

  public GameObject timePanel;
  public Text timeText;
  Timer timer = new Timer ();
  public GameObject UnderGroundEnvironment;
  public GameObject CityEnvironment;
  public Text objectiveBody;
  [SeparatorAttribute("Civilian")]
  public GameObject Civilians;
  [SeparatorAttribute("UI Health Filler")]
  public Image healthImage;
  /// <summary>
  /// Hit points read in Start; this is the 100% reference for the health readout.
  /// </summary>
  float maxHealth;
  /// <summary>
  /// Number of enemies in the chosen level, counted in Start. A value of zero hides the kill
  /// counter.
  /// </summary>
  float maxEnemy;

  [SeparatorAttribute("UI Info Texts")]
  public Text healthText;
  public Text ammoText;
  public Text enemyText;
  public Text[] grenadeText;
  WeaponBehavior weaponBehaviorScript;

  [SeparatorAttribute("Loading Info")]
  public Image loadingBar;
  public Text percentageText;
  public float barFillingSpeed = 5f;
  [SeparatorAttribute("Ad Link")]
  public string adLink;

  /// <summary>
  /// Set when the game-over load is scheduled, so Update starts that coroutine only once.
  /// </summary>
  bool isNextScene;

  [SeparatorAttribute("Background Music")]
  public AudioClip gamePlayClip;

  AudioManager audioManager = new AudioManager();
  AudioSource menuSound;
  [HideInInspector]
  public bool gamePaused;
  [HideInInspector]
  public bool playingAnimation;

  /// <summary>
  /// Filled in Start in the same order as grenadeText, so index i pairs a counter text with grenade
  /// i.
  /// </summary>
  List<WeaponBehavior> grenadeScripts = new List<WeaponBehavior>();


  enum Screens { MainObjective, Pause, Conroller, Loading };


  /// <summary>
  /// Sets City mode and clears the run summary before Start reads them. The active weapon is the
  /// entry one past the saved selection, so SelectedItem 0 picks weaponOrder[1].
  /// </summary>
  void Awake () {
    GameData.Level.mode = GameData.GameMode.City;
    GameData.Summery.Reset ();
    GameData.Level.process = GameData.GamePlayProcess.InProcess;
    weaponBehaviorScript = playerWeaponsScript.weaponOrder [PlayerPrefs.GetInt ("SelectedItem", 0) + 1].GetComponent<WeaponBehavior> ();

    GameObject gameMusic = GameObject.Find ("BackgoundMusic");
    if (gameMusic) {
      menuSound = gameMusic.GetComponent<AudioSource> ();
    }
    // Music plays only when the saved volume is above zero. The saved value is divided by ten, so
    // a saved 5 fades to 0.5 over 2 seconds.
    if (menuSound && PlayerPrefs.GetFloat ("BackgroundMusicVolume", 1f) > 0f) {
      menuSound.clip = gamePlayClip;
      menuSound.Play ();
      audioManager.SetVolumeSmoothly (menuSound, ((PlayerPrefs.GetFloat ("BackgroundMusicVolume", 1f) / 10)), 2f);
    }

  }

  public void Start () {
    AdsScript.ShowTopLeftBanner();

    // Saved level numbers start at 1, while child indexes start at 0. For example,
    // CurrentLevel_City 3 selects child 2 inside group child 1. Underground level 1 keeps maxEnemy
    // at 0.
    if (GameData.Level.mode == GameData.GameMode.Underground) {
      if (PlayerPrefs.GetInt ("CurrentLevel_Underground", 1) == 1)
        maxEnemy = 0;
      else
        maxEnemy = levelEnemyParent.GetChild (0).GetChild (PlayerPrefs.GetInt ("CurrentLevel_Underground", 1) - 1).childCount;
    }
    else{
      if (PlayerPrefs.GetInt ("CurrentLevel_City", 1) == 1) 
      {
        Civilians.SetActive(true);
      }
      
      maxEnemy = levelEnemyParent.GetChild (1).GetChild (PlayerPrefs.GetInt ("CurrentLevel_City", 1) - 1).childCount;
    }
      

    // Captured before any damage, so the percentage starts at 100.
    maxHealth = fpsPlayerScript.hitPoints;

    // Opens the objective panel and sets timeScale to 0, so the level stays frozen until
    // ObjectivePanelCloseButton is pressed.
    ChangeScreen (Screens.MainObjective);

    if (GameData.Level.mode == GameData.GameMode.Underground) {
      UnderGroundEnvironment.SetActive (true);
      spawner.ResetPlayerCooardinates (fpsPlayerScript.transform, playerSpawnerParent.GetChild (0).GetChild (PlayerPrefs.GetInt ("CurrentLevel_Underground", 1) - 1), playerParent, smoothMouseLookScript);
      levelEnemyParent.GetChild (0).GetChild (PlayerPrefs.GetInt ("CurrentLevel_Underground", 1) - 1).gameObject.SetActive (true);
      levelBlockerParent.GetChild (0).GetChild (PlayerPrefs.GetInt ("CurrentLevel_Underground", 1) - 1).gameObject.SetActive (true);
      if (PlayerPrefs.GetInt ("CurrentLevel_Underground", 1) == 1) 
      {
        timePanel.SetActive(true);

        // Underground level 1 runs a 30-unit countdown on timeText.
        StartCoroutine (timer.Decrementer (timeText, 30));
      }
    }
    else {
      // The city intro animation plays once. Animation_City is cleared after the first showing, so
      // later loads of level 1 skip it.
      if(PlayerPrefs.GetInt("CurrentLevel_City",1)== 1 && PlayerPrefs.GetInt("Animation_City",1)== 1)
      { 
        AnimeScene.SetActive(true);
        PlayerPrefs.SetInt("Animation_City", 0);
      }

      Debug.Log(levelEnemyParent.GetChild (1).GetChild (PlayerPrefs.GetInt ("CurrentLevel_City", 1) - 1).gameObject);
      CityEnvironment.SetActive (true);
      spawner.ResetPlayerCooardinates (fpsPlayerScript.transform, playerSpawnerParent.GetChild (1).GetChild (PlayerPrefs.GetInt ("CurrentLevel_City", 1) - 1), playerParent, smoothMouseLookScript);
      levelEnemyParent.GetChild (1).GetChild (PlayerPrefs.GetInt ("CurrentLevel_City", 1) - 1).gameObject.SetActive (true);
      levelBlockerParent.GetChild (1).GetChild (PlayerPrefs.GetInt ("CurrentLevel_City", 1) - 1).gameObject.SetActive (true);
    }

    // Needs grenadeOrder to have at least as many entries as grenadeText. Each grenade's ammo
    // starts from its saved purchase count.
    for (int i = 0; i < grenadeText.Length; i++) {
      grenadeScripts.Add (playerWeaponsScript.grenadeOrder [i].GetComponent<WeaponBehavior> ());
      grenadeScripts [i].ammo = PlayerPrefs.GetInt ("PurchasedGrenade" + i, 0);



    }
  }


  void Update () {
    audioManager.UpdateVolume ();
    // Health is shown as a rounded percentage: 75 of 100 hit points gives 75. A result under 1, or
    // hit points under 1, is shown as 0.
    float currentHealth = Mathf.Round (fpsPlayerScript.hitPoints / maxHealth * 100);
    if (currentHealth < 1 || fpsPlayerScript.hitPoints < 1) {
      currentHealth = 0;
    }
    healthText.text = currentHealth + "%";
    // Each frame the bar moves a 10×deltaTime share of the way toward the target, so it eases
    // rather than jumps. At timeScale 0, deltaTime is 0 and the bar holds still.
    healthImage.fillAmount = Mathf.Lerp (healthImage.fillAmount, currentHealth / 100, 10 * Time.deltaTime);
    ammoText.text = weaponBehaviorScript.bulletsLeft + " | " + weaponBehaviorScript.ammo;

    if (maxEnemy == 0) {
      enemyText.text = string.Empty;
    } else {
      enemyText.text = GameData.Summery.killed + " / " + maxEnemy;
    }

    // Saving every frame keeps PlayerPrefs equal to the in-game grenade ammo, so thrown grenades
    // come off the saved purchases. The text then reads that saved value back.
    for (int i = 0; i < grenadeText.Length; i++) {
      PlayerPrefs.SetInt ("PurchasedGrenade" + i, grenadeScripts [i].ammo);
      grenadeText [i].text = PlayerPrefs.GetInt ("PurchasedGrenade" + i, 0).ToString ();	
    }

    // The order of checks sets priority. An empty city enemy group counts as success even if
    // health reached zero in the same frame, and death is checked before running out of ammo.
    if (levelEnemyParent.GetChild (1).GetChild (PlayerPrefs.GetInt ("CurrentLevel_City", 1) - 1).childCount <= 0 && GameData.Level.mode == GameData.GameMode.City) {
      GameData.Level.process = GameData.GamePlayProcess.succeeded;
    } else if (fpsPlayerScript.hitPoints < 1) {
      GameData.Level.process = GameData.GamePlayProcess.LifeEnd;
    } else if (weaponBehaviorScript.bulletsLeft + weaponBehaviorScript.ammo <= 0) {
      GameData.Level.process = GameData.GamePlayProcess.NoBulletLeft;
    }

    // While paused, the game-over load waits. It is scheduled after resume if the outcome is still
    // set.
    if (GameData.Level.process != GameData.GamePlayProcess.InProcess && !isNextScene && !gamePaused) {
      isNextScene = true;
      StartCoroutine (DelayedGameOverScene ());
    }
  }

  /// <summary>
  /// Hides only the first active panel, checked in the order objective, pause, loading, then shows
  /// the requested one. MainObjective and Pause freeze time. Conroller sets timeScale back to 1
  /// without showing a panel. Loading shows its panel and leaves timeScale as it is.
  /// </summary>
  void ChangeScreen (Screens window) {
    if (MainObjectiveScreen.activeSelf) {
      MainObjectiveScreen.SetActive (false);
    } else if (PauseScreen.activeSelf) {
      PauseScreen.SetActive (false);
    } else if (LoadingScreen.activeSelf) {
      LoadingScreen.SetActive (false);
    }
    if (window == Screens.MainObjective) {
      if (GameData.Level.mode == GameData.GameMode.Underground) {
        if (PlayerPrefs.GetInt ("CurrentLevel_Underground", 1) == 1) {
          objectiveBody.text = "Save hostages before they get hurt";
        } else {
          // The enemy count comes from the child count of the level's enemy group, the same source
          // that maxEnemy uses.
          objectiveBody.text = "There are total " + levelEnemyParent.GetChild (0).GetChild (PlayerPrefs.GetInt ("CurrentLevel_Underground", 1) - 1).childCount + " enemies. Kill them quickly";
        }
      } else {
        objectiveBody.text = "There are total " + levelEnemyParent.GetChild (1).GetChild (PlayerPrefs.GetInt ("CurrentLevel_City", 1) - 1).childCount + " enemies. Kill them quickly";
      }
      MainObjectiveScreen.SetActive (true);
      Time.timeScale = 0;
    } else if (window == Screens.Pause) {
      PauseScreen.SetActive (true);
      Time.timeScale = 0;
    } else if (window == Screens.Conroller) {
      Time.timeScale = 1;
    } else if (window == Screens.Loading) {
      LoadingScreen.SetActive (true);
    }
  }

  public void ObjectivePanelCloseButton () {
    ChangeScreen (Screens.Conroller);
  }

  public void PauseButton () {
    // This flag stops Update from scheduling game over while the pause panel is open.
    gamePaused = true;
    ChangeScreen (Screens.Pause);
    AdsScript.RemoveTopLeftBanner();
    AdsScript.ShowAdOnLevelCompleteOrPause();
  }
  public void Jeep(){
    Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.offroadjeep");
    
  }
  public void GameAdButton () {
    Application.OpenURL (adLink);
  }

  public void ResumeButton () {
    gamePaused = false;
    AdsScript.ShowTopLeftBanner();
    ChangeScreen (Screens.Conroller);
  }

  public void RestartButton () {
    // timeScale is set back to 1 first, because WaitForSeconds counts scaled time and would not
    // finish while frozen. The ad is requested after 1 second and the gameplay scene starts
    // loading after 2.
    Time.timeScale = 1;
    ChangeScreen (Screens.Loading);
    StartCoroutine (ShowAdBeforeRestart (1f));
    StartCoroutine (DelayedGameplayScene (2));
  }

  IEnumerator DelayedGameplayScene (float delay) {
    yield return new WaitForSeconds (delay);
    // Loads the gameplay scene asynchronously and drives loadingBar and percentageText at
    // barFillingSpeed.
    StartCoroutine (SceneIndex.LoadAsync (SceneIndex.gamePlay, loadingBar, percentageText, barFillingSpeed));
  }

  public void MainButton () {
    // Time is unfrozen before leaving, because timeScale is global and would stay at 0 in the
    // menu.
    Time.timeScale = 1;
    SceneIndex.Load (SceneIndex.mainMenu);
    AdsScript.RemoveTopLeftBanner();
    AdsScript.ShowUnity();
  }

  IEnumerator DelayedGameOverScene () {
    // The three-second wait leaves the outcome visible before the scene changes.
    yield return new WaitForSeconds (3f);
    SceneIndex.Load (SceneIndex.gameOver);
  }

  /// <summary>
  /// Shows the loading panel, waits, passes the four ad types in this order to ShowArrangedAds,
  /// waits again, then returns to the pause panel. With AdsLock set, it goes straight to the pause
  /// panel.
  /// </summary>
  IEnumerator ShowAdBeforePause (float delay) {
    if (PlayerPrefs.GetInt ("AdsLock", 0) == 0) {
      ChangeScreen (Screens.Loading);
      if (PlayerPrefs.GetInt ("ADSUNLOCK") == 0) {
        GameAds.AdsType[] adTypes = { GameAds.AdsType.heyzap, GameAds.AdsType.admobRewarded, GameAds.AdsType.appLovin, GameAds.AdsType.unity };
        yield return new WaitForSeconds (delay);
        GameAds.ShowArrangedAds (adTypes);
        yield return new WaitForSeconds (delay);
      }
    }
    ChangeScreen (Screens.Pause);
  }

  IEnumerator ShowAdBeforeRestart (float delay) {
    // An ad is shown before a restart only when both AdsLock and ADSUNLOCK are 0.
    if (PlayerPrefs.GetInt ("AdsLock", 0) == 0 && PlayerPrefs.GetInt ("ADSUNLOCK") == 0) {
      GameAds.AdsType[] adTypes = { GameAds.AdsType.adMobAd, GameAds.AdsType.adMobAd };
      yield return new WaitForSeconds (delay);
      GameAds.ShowArrangedAds (adTypes);
    }
  }
}
