/*
 * Runs the result screen after a level. Start requests ads, switches the shared background music
 * to the menu clip, then branches on whether the level succeeded. On success it shows the
 * mode-complete or mission-complete background and unlocks the next level when the finished one
 * was the newest. Only when arriving from gameplay does it award coins, update MaxScore and post
 * it to the leaderboard. Buttons then restart through a delayed async load, go to level selection,
 * or return to the main menu, with progress and coins kept in per-mode PlayerPrefs keys.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Advertisements;

public class GameOver : MonoBehaviour
{
    [Separator("Panels")]
    public GameObject summeryPanel;
    public GameObject loadingPanel;

    [Separator("BackGround")]
    public GameObject modeCompleteBackground;
    public GameObject missionCompleteBackground;
    public GameObject missionFailBackground;

    [Separator("UI Buttons")]
    public GameObject nextButton;

    [Separator("Summery Texts")]
    public Text levelBonus;
    public Text killedBonus;
    public Text headshotBonus;
    public Text totalBonus;

    [Separator("Coins Info")]
    public Text currentCoins;

    [Separator("Loading Info")]
    public Image loadingBar;
    public Text percentageText;

    [Separator("Background Music")]
    // MainMenu Sound
    public AudioClip mainMenuClip;
    /// <summary>
    /// Found by name in Start; when the object is missing it stays null and the music block is
    /// skipped.
    /// </summary>
    AudioSource backgroundMusic;

    /// <summary>
    /// Passed to SceneIndex.LoadAsync to set how fast the loading bar fills.
    /// </summary>
    public float barFillingSpeed = 5f;

    AudioManager audioManager = new AudioManager();

    void Start()
    {
        // The coroutine runs synchronously up to its first wait, so the banner is removed and the
        // loading panel shown before the result screen is set up.
        StartCoroutine(ShowAd(1f));

        #region BackgroundMusic Sound Management
        GameObject backgroundSound = GameObject.Find("BackgoundMusic");

        if (backgroundSound)
        {
            backgroundMusic = backgroundSound.GetComponent<AudioSource>();
        }

        if (backgroundMusic)
        {
            backgroundMusic.clip = mainMenuClip;
            backgroundMusic.Play();

            audioManager.SetVolumeSmoothly(backgroundMusic, PlayerPrefs.GetFloat("BackgroundMusicVolume", 1), 2f);
        }
        #endregion

        if (GameData.Level.process == GameData.GamePlayProcess.succeeded)
        {
            // Level 15 is treated as the last level of each mode: when the active mode's
            // current-level key equals 15, the mode-complete screen shows and Next is hidden.
            if ((GameData.Level.mode == GameData.GameMode.Underground && PlayerPrefs.GetInt("CurrentLevel_Underground", 1) == 15) ||
                 (GameData.Level.mode == GameData.GameMode.City && PlayerPrefs.GetInt("CurrentLevel_City", 1) == 15))
            {
                modeCompleteBackground.SetActive(true);
                nextButton.SetActive(false);
            }
            else
            {
                missionCompleteBackground.SetActive(true);
                print("gamecompleted");
                if (SceneIndex.previous == SceneIndex.gamePlay)
                {
                    // Unlocks only when the finished level is the newest unlocked one. Current 4
                    // with unlocked 4 raises unlocked to 5, while replaying level 2 leaves it at
                    // 4. The gamePlay check stops a return from another scene from unlocking
                    // again.
                    if (GameData.Level.mode == GameData.GameMode.Underground && PlayerPrefs.GetInt("CurrentLevel_Underground", 1) == PlayerPrefs.GetInt("UnlockedLevel_Underground", 1))
                    {
                        int unlockedLevel_Underground = PlayerPrefs.GetInt("UnlockedLevel_Underground", 1) + 1;
                        PlayerPrefs.SetInt("UnlockedLevel_Underground", unlockedLevel_Underground);
                    }
                    else if (GameData.Level.mode == GameData.GameMode.City && PlayerPrefs.GetInt("CurrentLevel_City", 1) == PlayerPrefs.GetInt("UnlockedLevel_City", 1))
                    {
                        int unlockedLevel_City = PlayerPrefs.GetInt("UnlockedLevel_City", 1) + 1;
                        PlayerPrefs.SetInt("UnlockedLevel_City", unlockedLevel_City);
                    }
                }
                
                nextButton.SetActive(true);
            }

            #region SUMMERY UPDATING
            if (SceneIndex.previous == SceneIndex.gamePlay)// you are going to show Summery on Mission complete and not on other scenes
            {
                // This block sits outside the level-15 branch, so the final level also pays out;
                // any mode other than Underground reads the City key. For example, level 3 with 7
                // kills and 2 headshots gives 600 + 140 + 60 = 800.
                int levelBonusInt = (GameData.Level.mode == GameData.GameMode.Underground ? PlayerPrefs.GetInt("CurrentLevel_Underground", 1) : PlayerPrefs.GetInt("CurrentLevel_City", 1)) * 200;

                int killedBonusInt = GameData.Summery.killed * 20;
                int headshotBonusInt = GameData.Summery.headshots * 30;
                int totalBonusInt = levelBonusInt + killedBonusInt + headshotBonusInt;

                levelBonus.text = levelBonusInt.ToString();
                killedBonus.text = killedBonusInt.ToString();
                headshotBonus.text = headshotBonusInt.ToString();
                totalBonus.text = totalBonusInt.ToString();

                int coins = PlayerPrefs.GetInt("CurrentCoins", 1000) + totalBonusInt;
                PlayerPrefs.SetInt("CurrentCoins", coins);
                // MaxScore keeps the best of the earlier best and this run's kill bonus times 5 (5
                // kills: 100 * 5 = 500), and then that best is posted.
                PlayerPrefs.SetInt("MaxScore", Mathf.Max(PlayerPrefs.GetInt("MaxScore", 0), killedBonusInt * 5));
                // A new LeaderboardManager is created for each post.
                LeaderboardManager leaderboardManager = new LeaderboardManager();
                leaderboardManager.postScore(PlayerPrefs.GetInt("MaxScore", 0));
                summeryPanel.SetActive(true);
            }
            #endregion
        }
        else
        {
            missionFailBackground.SetActive(true);
            nextButton.SetActive(false);
        }

        // Set last so it already includes any bonus added above.
        currentCoins.text = PlayerPrefs.GetInt("CurrentCoins", 1000).ToString();
    }

    public void Update()
    {
        audioManager.UpdateVolume();
    }

    public void NextButton()
    {
        SceneIndex.Load(SceneIndex.levelSelection);
    }

    public void RestartButton()
    {
        // The loading panel shows now, the adMob ad follows after 1 second and the gameplay load
        // after 2 seconds. Banner removal and ShowBackint run at once, since both coroutines
        // return at their first wait.
        loadingPanel.SetActive(true);
        StartCoroutine(ShowAdBeforeResart(1f));
        StartCoroutine(DelayedGameplayScene(2));
        AdsScript.RemoveTopLeftBanner();
        AdsScript.ShowBackint();
    }    

    public void MainButton()
    {
        SceneIndex.Load(SceneIndex.mainMenu);
        AdsScript.RemoveTopLeftBanner();
        // GameMainMenu.Start plays the menu music and runs its own ad when SceneIndex.previous is
        // gameOver.
        AdsScript.ShowUnity();
    }

    public void SummeryCloseButton()
    {
        summeryPanel.SetActive(false);
    }
    
    IEnumerator DelayedGameplayScene(float delay)
    {
        yield return new WaitForSeconds(delay);
        // The load runs as a coroutine on this component, driving loadingBar and percentageText at
        // barFillingSpeed.
        StartCoroutine(SceneIndex.LoadAsync(SceneIndex.gamePlay, loadingBar, percentageText, barFillingSpeed));
    }

    IEnumerator ShowAd(float delay)
    {
        // These two calls run on every result screen whatever the AdsLock value; only the loading
        // panel and the heyzap ad are gated.
        AdsScript.RemoveTopLeftBanner();
        AdsScript.ShowAdOnLevelCompleteOrPause();

        if (PlayerPrefs.GetInt("AdsLock", 0) == 0)
        {
            loadingPanel.SetActive(true);
            yield return new WaitForSeconds(delay);
            // The heyzap ad is requested only after a success and after the first wait, so a
            // failed level shows the panel for two waits with no ad here.
            if (GameData.Level.process == GameData.GamePlayProcess.succeeded)
            {
                if (PlayerPrefs.GetInt("ADSUNLOCK") == 0)
                {
                    GameAds.AdsType[] adTypes = { GameAds.AdsType.heyzap };
                    GameAds.ShowArrangedAds(adTypes);
                    Debug.Log("You Win");
                }
            }
            yield return new WaitForSeconds(delay);
            loadingPanel.SetActive(false);
        }
    }
    /// <summary>
    /// Checks AdsLock only, not ADSUNLOCK, and waits delay before requesting the ad; RestartButton
    /// passes 1.
    /// </summary>
    IEnumerator ShowAdBeforeResart(float delay)
    {
        if (PlayerPrefs.GetInt("AdsLock", 0) == 0)
        {
            GameAds.AdsType[] adTypes = { GameAds.AdsType.adMobAd };
            yield return new WaitForSeconds(delay);
            GameAds.ShowArrangedAds(adTypes);
        }
    }
}
