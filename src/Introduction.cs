/*
 * Runs the intro scene. When "first" is already 2, it hides the policy panel, shows the background
 * and schedules a banner, a loading panel and the main-menu load around the video's length.
 * Otherwise the policy panel stays up until PolicyBtn records acceptance and loads MainMenu
 * directly.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class Introduction : MonoBehaviour
{
    public GameObject backgroundMusic;

    public GameObject bg;
    public GameObject policy;
    public VideoPlayer videoPlayer;
    public GameObject loadingPanel;
    public string gameURL;
    void Start()
    { if(PlayerPrefs.GetInt("first")==2){
    policy.SetActive(false);
    
    bg.SetActive(true);
    // The banner comes at the clip's end, the loading panel 0.5 s later, and the scene loads 0.8 s
    // after the clip ends.
    StartCoroutine (LoadNextScene ((float)videoPlayer.clip.length+0.8f));  
		    StartCoroutine (ShowAd ((float)videoPlayer.clip.length,0.5f));
    }
    }

    void Update()
    {
        
    }
     public void Policy () {
    Application.OpenURL(gameURL);
  }
    public void PolicyBtn()
    {
 // Storing 2 makes Start skip the policy panel on later launches.
 PlayerPrefs.SetInt("first",2);
     Application.LoadLevel("MainMenu");
    }

 IEnumerator LoadNextScene (float delay) {

		yield return new WaitForSeconds (delay);
     SceneIndex.Load (SceneIndex.mainMenu);
    // DontDestroyOnLoad keeps backgroundMusic alive through the scene change.
    DontDestroyOnLoad (backgroundMusic);
	}

   IEnumerator ShowAd (float firstDelay, float lastDelay) {

    // With AdsLock set, neither the banner nor the loading panel appears, but LoadNextScene still
    // changes scenes.
    if (PlayerPrefs.GetInt ("AdsLock", 0) == 0) {
      yield return new WaitForSeconds (firstDelay);
      GameAds.ShowAds (GameAds.AdsType.adMobLeftBanner);
      yield return new WaitForSeconds (lastDelay);
      loadingPanel.SetActive(true);
    }
  }
}
