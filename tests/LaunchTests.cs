/*
 * Covers the start-up path from the intro scene, scene 0, to the main menu, scene 1, and then the
 * menu's own buttons. The pref "first" decides whether the privacy policy blocks the intro: until
 * PolicyBtn sets it to 2, the intro stays in scene 0. The menu's start code reads the previous
 * scene index given to Menu, the saved coins and music volume, and a persistent object named
 * BackgoundMusic. Each case therefore creates or omits these before its first frame. Outside
 * effects are checked through the recorded engine events.
 */
using System.Linq;
using admob;
using StandIn;
using UnityEngine;
using Xunit;

public class LaunchTests
{
    static GameMainMenu Menu(int previous = 0)
    {
        Play.Open(1, previous);
        return Scenes.mainMenu;
    }

    [Fact]
    public void FirstLaunchKeepsThePolicyUpUntilAccepted()
    {
        Play.Open(0);
        Introduction intro = Scenes.introduction;
        // Two seconds past the intro length, the policy panel is still up and the scene has not
        // changed, because nothing was accepted.
        Engine.Run(Scenes.introLength + 2f);
        Assert.True(intro.policy.activeSelf);
        Assert.Equal(0, Play.Scene);
        intro.Policy();
        Assert.True(Play.Saw("Link opened: https://example.com/privacy-policy"));
        intro.PolicyBtn();
        Engine.Frame();
        // Accepting writes 2 to "first", the same value the later-launch case seeds to skip the
        // policy.
        Assert.Equal(2, PlayerPrefs.GetInt("first"));
        Assert.Equal(1, Play.Scene);
    }

    [Fact]
    public void LaterLaunchPlaysTheIntroThenLoadsTheMenuKeepingTheMusic()
    {
        Play.Open(0);
        Introduction intro = Scenes.introduction;
        PlayerPrefs.SetInt("first", 2);
        // At 0.7 seconds past the intro the loading panel shows but the menu has not loaded yet;
        // it arrives within another 0.2 seconds.
        Engine.Run(Scenes.introLength + 0.7f);
        Assert.False(intro.policy.activeSelf);
        Assert.True(intro.bg.activeSelf);
        Assert.True(Play.Saw("AdMob: banner LeftSideBanner"));
        Assert.True(intro.loadingPanel.activeSelf);
        Assert.Equal(0, Play.Scene);
        Engine.Run(0.2f);
        Assert.Equal(1, Play.Scene);
        // The music object is still found after the switch, so it survives the scene load.
        Assert.True(GameObject.Find("BackgoundMusic"));
    }

    [Fact]
    public void MenuGivesNewPlayersCoinsAndPlaysItsClipComingBackFromTheResult()
    {
        // Previous 5 is the result scene. With empty prefs, a new player is shown 1000 coins.
        GameMainMenu menu = Menu(5);
        AudioSource music = Scenes.Add<AudioSource>("BackgoundMusic");
        music.volume = 0f;
        PlayerPrefs.SetFloat("BackgroundMusicVolume", 0.5f);
        Admob.Instance().interstitialReady = true;
        Engine.Run(3f);
        Assert.Equal("1000", menu.currentCoins.text);
        Assert.Same(menu.mainMenuClip, music.clip);
        Assert.True(music.isPlaying);
        // The saved volume 0.5 replaces the object's 0 once the menu clip starts playing.
        Assert.Equal(0.5f, music.volume);
        Assert.True(Play.Saw("AdMob: interstitial"));
        Assert.True(Play.Saw("AdMob: banner LeftSideBanner"));
    }

    [Fact]
    public void MenuShowsSavedCoinsComingBackWithoutAMusicObject()
    {
        // Coming from gameplay, scene 4, the saved 300 coins show and the loading panel is up.
        GameMainMenu menu = Menu(4);
        PlayerPrefs.SetInt("CurrentCoins", 300);
        Engine.Frame();
        Assert.Equal("300", menu.currentCoins.text);
        Assert.True(menu.loadingPanel.activeSelf);
    }

    [Fact]
    public void SoundButtonTogglesTheMusicAndASavedSilenceShowsOffAtStart()
    {
        GameMainMenu menu = Menu();
        AudioSource music = Scenes.Add<AudioSource>("BackgoundMusic");
        Engine.Frame();
        menu.SoundButton();
        Engine.Frame();
        // The volume fades rather than jumps. One frame after the toggle it sits between 0.5 and
        // 0.99, and after two seconds it reaches 0 and is saved.
        Assert.InRange(music.volume, 0.5f, 0.99f);
        Engine.Run(2f);
        Assert.Equal(0f, music.volume);
        Assert.Equal(0f, PlayerPrefs.GetFloat("BackgroundMusicVolume"));
        Assert.Same(menu.soundButton.off, menu.soundButton.buttonImage.sprite);
        // Keeping the music object across the reload lets the next menu read the saved silence and
        // show the off sprite at start.
        Object.DontDestroyOnLoad(music);
        SceneIndex.Load(1);
        Engine.Run(0.04f);
        menu = Scenes.mainMenu;
        Assert.Same(menu.soundButton.off, menu.soundButton.buttonImage.sprite);
        menu.SoundButton();
        Engine.Run(2f);
        Assert.Equal(1f, music.volume);
        Assert.Equal(1f, PlayerPrefs.GetFloat("BackgroundMusicVolume"));
        Assert.Same(menu.soundButton.on, menu.soundButton.buttonImage.sprite);
    }

    [Theory]
    [InlineData("PlayButton", 2)]
    [InlineData("StoreButton", 6)]
    [InlineData("GetFreeCoinsButton", 6)]
    public void MenuButtonsLoadTheirScenes(string button, int scene)
    {
        GameMainMenu menu = Menu();
        Engine.Frame();
        typeof(GameMainMenu).GetMethod(button).Invoke(menu, null);
        Engine.Frame();
        Assert.Equal(scene, Play.Scene);
    }

    [Fact]
    public void MenuLinksOpenAndShareStartsASendIntentWithTheGameLink()
    {
        GameMainMenu menu = Menu();
        Engine.Frame();
        menu.RateUsButton();
        menu.MoreGamesButton();
        menu.PrivacyButton();
        menu.Granny();
        Assert.True(Play.Saw("Link opened: https://example.com/game"));
        Assert.True(Play.Saw("Link opened: https://example.com/more-games"));
        Assert.True(Play.Saw("Link opened: https://example.com/privacy-policy"));
        // Four link events are expected, one for each of the four calls, including Granny.
        Assert.Equal(4, Engine.events.Count(e => e.StartsWith("Link opened")));
        menu.ShareButton();
        // Share makes exactly one call on the current activity, startActivity. Its intent carries
        // the string GameMainMenu as subject and the game link as text.
        object[] started = AndroidJavaClass.currentActivity.calls.Single();
        Assert.Equal("startActivity", started[0]);
        AndroidJavaObject intent = (AndroidJavaObject)started[1];
        Assert.Contains(intent.calls, c => c[0].Equals("putExtra") && c[1].Equals("android.content.Intent.EXTRA_SUBJECT") && c[2].Equals("GameMainMenu"));
        Assert.Contains(intent.calls, c => c[0].Equals("putExtra") && c[1].Equals("android.content.Intent.EXTRA_TEXT") && c[2].Equals("https://example.com/game"));
    }

    [Fact]
    public void ExitAsksToQuitWithAnAd()
    {
        GameMainMenu menu = Menu();
        Admob.Instance().interstitialReady = true;
        Engine.Frame();
        menu.ExitButton();
        Assert.True(menu.quitPanel.activeSelf);
        Assert.True(Play.Saw("AdMob: interstitial"));
        menu.QuitPanelNoButton();
        Assert.False(menu.quitPanel.activeSelf);
        // Declining only hides the panel; a quit is recorded only after OK.
        Assert.False(Play.Saw("Quit"));
        menu.ExitButton();
        menu.QuitPanelOkButton();
        Assert.True(Play.Saw("Quit"));
        menu.notificationPanel.SetActive(true);
        menu.NotificationCloseButton();
        Assert.False(menu.notificationPanel.activeSelf);
    }
}
