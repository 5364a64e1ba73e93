/*
 * Runs the main menu scene. Awake seeds the coin balance, sets the mode to City and restores the
 * saved background music volume. Start shows the banner, and when arriving from gameplay or game
 * over it swaps in the menu music and runs an ad. Button handlers load scenes, open links, share
 * through an Android intent or toggle the music. The saved volume key is read by Awake,
 * SoundButton and GameOver, and Update keeps calling the AudioManager each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameMainMenu : MonoBehaviour
{
    [Separator ("Panels")]
	// Panels
	public GameObject notificationPanel;
	public GameObject quitPanel;
    public GameObject loadingPanel;

    [Separator ("Sound Button")]
    public ToggleSpriteManager soundButton;

    [Separator ("Notification Info")]
    public Text notificationHeadingText;
	public Text notificationBodyText;

    [Separator ("Coins Info")]
    public Text currentCoins;

    [Separator ("MainMenu Sound")]
    public AudioClip mainMenuClip;
    /// <summary>
    /// Found by name in Awake rather than assigned in the inspector; stays null when no such object
    /// exists, and every music step checks for that.
    /// </summary>
    AudioSource backgroundMusic;

    [Separator ("Links")]
    // Links
    public string gameURL;
    public string accountURL;
    public string privacyURL;

    bool videoAdCoroutine = false;

    /// <summary>
    /// Created with new rather than added as a component, so Update calls UpdateVolume on it each
    /// frame.
    /// </summary>
    AudioManager audioManager = new AudioManager ();

    void Awake ()
    {
        // Seeds 1000 coins only when the key is missing; the same 1000 is the default in every
        // read of this key.
        if (!PlayerPrefs.HasKey ("CurrentCoins"))
            PlayerPrefs.SetInt ("CurrentCoins", 1000);

        // Entering the menu always resets the mode to City, so later level checks read the City
        // keys unless something sets the mode afterwards.
        GameData.Level.mode = GameData.GameMode.City;

        #region BackgroundMusic Sound Management
        // Looks the music object up by this exact name, spelling included; any other name leaves
        // backgroundMusic null and skips all music handling.
        GameObject backgroundSound = GameObject.Find ("BackgoundMusic");

        if (backgroundSound) {
            backgroundMusic = backgroundSound.GetComponent<AudioSource> ();
        }
       
        if (backgroundMusic) { 
            // Starts a smooth change toward the saved volume, defaulting to full volume 1 when
            // nothing is saved.
            audioManager.SetVolumeSmoothly (backgroundMusic, PlayerPrefs.GetFloat ("BackgroundMusicVolume", 1), 2f);

            // Here a missing key falls back to the source's current volume, so the off sprite
            // appears only for a volume of 0 or below; otherwise the button keeps the sprite it
            // was set up with.
            if (PlayerPrefs.GetFloat ("BackgroundMusicVolume", backgroundMusic.volume) <= 0)
                soundButton.SetToggleSprite (false);
        } 
        #endregion
        
    }

    public void Start ()
    {
        AdsScript.ShowTopLeftBanner();

        // Menu music and the ad are used only when arriving from gameplay or game over; on other
        // arrivals the clip is left as it is.
        if(SceneIndex.previous == SceneIndex.gameOver || SceneIndex.previous == SceneIndex.gamePlay)
        {
            if (backgroundMusic)
            {
                backgroundMusic.clip = mainMenuClip;
                backgroundMusic.Play();
            }
            StartCoroutine(ShowAd(1f));
        }

        currentCoins.text = PlayerPrefs.GetInt ("CurrentCoins", 1000).ToString ();
    }

    public void Update () {
        audioManager.UpdateVolume ();
    }

    public void GetFreeCoinsButton ()
    {
        Application.LoadLevel ("Store");
    }

    /// <summary>
    /// Polls the ad flags once a second; the loop ends only when one flag is set, so one of the
    /// branches below runs and the panel always opens.
    /// </summary>
    IEnumerator CheckVideoAdStatus ()
    {
        videoAdCoroutine = true;
        do
        {
            yield return new WaitForSeconds(1.0f);
        } while (GameAds.videoAdCompleted == false && GameAds.videoError == false);

        if (GameAds.videoAdCompleted) {
            // The reward is a fixed 250: a balance of 1000 becomes 1250, shown in both the
            // notification and the coin counter.
            int coins = 250;
            PlayerPrefs.SetInt ("CurrentCoins", PlayerPrefs.GetInt ("CurrentCoins", 1000) + coins);
            notificationHeadingText.text = "Congratulations";
            notificationBodyText.text = "You earned " + coins + " coins and your current coins are " + PlayerPrefs.GetInt ("CurrentCoins", 1000); 
            currentCoins.text = PlayerPrefs.GetInt ("CurrentCoins", 1000).ToString ();
        } else if (GameAds.videoError) {
            notificationHeadingText.text = "Sorry";
            notificationBodyText.text = "At this time, There is no video ad available. Try again later.";
        }

        notificationPanel.SetActive (true);
        videoAdCoroutine = false;
    }

    public void StoreButton()
    {
        SceneIndex.Load(SceneIndex.store);
    }

    public void PlayButton ()
    {
        SceneIndex.Load (SceneIndex.levelSelection);
    }

	public void RateUsButton ()
	{
		Application.OpenURL (gameURL);
	}

	public void MoreGamesButton()
	{
		Application.OpenURL(accountURL);
	}

	public void PrivacyButton ()
	{
		Application.OpenURL (privacyURL);
	}

	public void ShareButton ()
	{
        #region Native Sharing Code
        // Builds an Android ACTION_SEND intent with plain text, using this GameObject's name as
        // the subject and gameURL as the body, and starts it from Unity's current activity; it
        // relies on the Android Java bridge, so it only works in an Android build.
        AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
		intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject> ("setType", "text/plain");
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_SUBJECT"), name);
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), gameURL);

        AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
        currentActivity.Call ("startActivity", intentObject); 
        #endregion
    }

	public void SoundButton()
	{
        #region BackgroundMusic Sound Management
        if (backgroundMusic) {
            // Treats exactly 1 as on and any other value as off, and a missing key reads as 1. So
            // the first press mutes: saved 1 gives the off sprite, a fade to 0 and a saved 0,
            // while saved 0 gives the on sprite, a fade to 1 and a saved 1.
            if (PlayerPrefs.GetFloat ("BackgroundMusicVolume", 1) == 1f) {
                soundButton.SetToggleSprite (false);
                audioManager.SetVolumeSmoothly (backgroundMusic, 0f, 4f);
                PlayerPrefs.SetFloat ("BackgroundMusicVolume", 0f);
            } else {
                soundButton.SetToggleSprite (true);
                audioManager.SetVolumeSmoothly (backgroundMusic, 1f, 4f);
                PlayerPrefs.SetFloat ("BackgroundMusicVolume", 1f);
            }
        } 
        #endregion
    }

    public void NotificationCloseButton()
	{
		notificationPanel.SetActive (false);
	}

    public void ExitButton()
    {
        // Opens the quit dialog first, then requests the exit ad with zero delay.
        quitPanel.SetActive (true);
        StartCoroutine(ShowAdBeforeExit(0f));
    }

    public void QuitPanelOkButton ()
    {
        // Application.Quit is ignored in the Editor, so there only the hidden panel is seen.
        Application.Quit ();
        quitPanel.SetActive (false);
    }

    public void QuitPanelNoButton()
    {
        quitPanel.SetActive(false);
    }

    public void Granny ()
    {
        // Opens a fixed store page instead of one of the inspector-set URLs.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.othergame");
    }

    IEnumerator ShowAd(float delay)
    {
        // Any AdsLock value other than 0 skips the whole sequence, including the loading panel,
        // while ADSUNLOCK suppresses only the ad request. The panel stays up for two waits of
        // delay each, which is 2 seconds when Start passes 1.
        if (PlayerPrefs.GetInt("AdsLock", 0) == 0)
        {
            loadingPanel.SetActive(true);
            if (PlayerPrefs.GetInt("ADSUNLOCK") == 0)
            {
                GameAds.AdsType[] adTypes = { GameAds.AdsType.adMobAd };
                GameAds.ShowArrangedAds(adTypes);
            }
            yield return new WaitForSeconds(delay);
            yield return new WaitForSeconds(delay);
            loadingPanel.SetActive(false);
        }
    }
    
    IEnumerator ShowAdBeforeExit(float delay)
    {
        // Unlike ShowAd, the ad is requested before the loading panel appears; ExitButton passes
        // 0, so both waits are zero-length.
        if (PlayerPrefs.GetInt("AdsLock", 0) == 0)
        {
            if (PlayerPrefs.GetInt("ADSUNLOCK") == 0)
            {
                GameAds.AdsType[] adTypes = { GameAds.AdsType.adMobAd };
                GameAds.ShowArrangedAds(adTypes);
            }
            loadingPanel.SetActive(true);
            yield return new WaitForSeconds(delay);
            yield return new WaitForSeconds(delay);
            loadingPanel.SetActive(false);
        }
    }
}
