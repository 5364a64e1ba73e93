/*
 * Lets the player choose a level for the current game mode, shows whether it is unlocked, and
 * unlocks one more level for each completed rewarded video. Levels count from 1:
 * levelSelectionIndex 0 means none is chosen, and index n maps to child n−1 of LevelParent.
 * NextButton saves the choice under the mode's CurrentLevel key, which the gameplay scene reads as
 * its level. After a return from the game-over scene, an ad is shown behind a loading panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LevelSelection : MonoBehaviour {
  [SeparatorAttribute("Panels")]
  public Transform LevelParent;
  public GameObject loadingPanel;
  public GameObject notificationPanel;

  [SeparatorAttribute("Notification Info")]
  public Text notificationHeadingText;
  public Text notificationBodyText;

  [SeparatorAttribute("Buttons")]
  public GameObject nextButton;
  public GameObject levelUnlockButton;

  [SeparatorAttribute("LockImage")]
  public GameObject lockImage;
  [SeparatorAttribute("effect")]
  public GameObject imageEffect;
  [SeparatorAttribute("Coins Info")]
  public Text currentCoins;

  int levelSelectionIndex;
  /// <summary>
  /// True while a video result is being polled, so repeated taps start only one poll.
  /// </summary>
  bool videoAdCoroutine;


  void Start () {
    if (PlayerPrefs.GetInt ("AdsLock", 0) == 0) {
    }

    if (SceneIndex.previous == SceneIndex.gameOver) {
      StartCoroutine (ShowAdAfterGameover (1));
    }

    UpdateLevel ();
  }

  public void LevelButton (int index) {
    levelSelectionIndex = index;
    UpdateLevel ();
  }

  public void NextButton () {
    string levelName = GameData.Level.mode == GameData.GameMode.Underground ? "CurrentLevel_Underground" : "CurrentLevel_City";
    // Saves the 1-based index that the gameplay scene turns into child index n−1.
    PlayerPrefs.SetInt (levelName, levelSelectionIndex);
    SceneIndex.Load (SceneIndex.ItemSelection);
  }

  public void BackButton () {
    SceneIndex.Load (SceneIndex.mainMenu);
  }

  public void UnlockLevelButton () {
    if (!videoAdCoroutine) {
      GameAds.ShowRewardedVideo ();
      StartCoroutine (CheckVideoAdStatus ());
    }
  }

  /// <summary>
  /// Checks the ad flags once per second until the video completes or fails. A completed video
  /// raises the mode's unlocked count by one. Either result opens the notification panel.
  /// </summary>
  IEnumerator CheckVideoAdStatus () {
    videoAdCoroutine = true;
    do{
      yield return new WaitForSeconds (1);
    }while(!GameAds.videoAdCompleted && !GameAds.videoError);

    if (GameAds.videoAdCompleted) {
      if (GameData.Level.mode == GameData.GameMode.Underground) {
        PlayerPrefs.SetInt ("UnlockedLevel_Underground", PlayerPrefs.GetInt ("UnlockedLevel_Underground", 1) + 1);
      }
      else {
        PlayerPrefs.SetInt ("UnlockedLevel_City", PlayerPrefs.GetInt ("UnlockedLevel_City", 1) + 1);
      }
      notificationHeadingText.text = "Congratulations";
      notificationBodyText.text = "You unlocked a new level.";
      UpdateLevel ();
    }
    else if (GameAds.videoError) {
      notificationHeadingText.text = "Sorry";
      notificationBodyText.text = "At this time, There is no video ad available. Try again later.";
    }

    notificationPanel.SetActive (true);
    videoAdCoroutine = false;
  }

  public void NotificationCloseButton () {
    notificationPanel.SetActive (false);
  }

  void UpdateLevel () {
    int unlockedLevel = GameData.Level.mode == GameData.GameMode.Underground ? PlayerPrefs.GetInt ("UnlockedLevel_Underground", 1) : PlayerPrefs.GetInt ("UnlockedLevel_City", 1);
    currentCoins.text = PlayerPrefs.GetInt ("CurrentCoins", 1000).ToString ();

    // Example: choosing level 3 with 2 unlocked shows the lock. Index 0 also shows the lock.
    if (levelSelectionIndex > 0 && levelSelectionIndex <= unlockedLevel) {
      nextButton.SetActive (true);
      lockImage.SetActive (false);
    }
    else {
      nextButton.SetActive (false);
      lockImage.SetActive (true);
    }

    // The unlock button disappears once 15 levels are unlocked.
    if (unlockedLevel >= 15) {
      levelUnlockButton.SetActive (false);
    }
    else {
      levelUnlockButton.SetActive (true);
    }

    // Removes old highlight effects under child 1 of every level, then places a new one under the
    // selected level. Destroy runs at the end of the frame.
    for (int i = 0; i < LevelParent.childCount; i++) {
      if (LevelParent.GetChild (i).GetChild (1).childCount > 0) {
        foreach(Transform child in LevelParent.GetChild(i).GetChild(1)){
          Destroy (child.gameObject);
        }
      }
    }

    if (levelSelectionIndex > 0) {
      Instantiate (imageEffect, LevelParent.GetChild (levelSelectionIndex - 1).GetChild (1));
    }
  }

  IEnumerator ShowAd (float delay) {
    if (PlayerPrefs.GetInt ("AdsLock", 0) == 0) {
      yield return new WaitForSeconds (delay);
      StartCoroutine (ShowAdAfterGameover (1));
    }
  }

  IEnumerator ShowAdAfterGameover (float delay) {
    // Shows the loading panel, waits, shows an ad, waits again, then hides the panel. When
    // ADSUNLOCK is set, the panel is shown and hidden in the same frame.
    if (PlayerPrefs.GetInt ("AdsLock", 0) == 0) {
      loadingPanel.SetActive (true);
      if (PlayerPrefs.GetInt ("ADSUNLOCK") == 0) {
        yield return new WaitForSeconds (delay);
        GameAds.ShowAds (GameAds.AdsType.adMobAd);
        yield return new WaitForSeconds (delay);
      }
      loadingPanel.SetActive (false);
    }
  }
}
