/*
 * Drives the gameplay scene, scene 4, from setup through HUD updates, outcomes, pausing and the
 * restart and menu buttons. Start seeds the level pref before the first frame. The Weapon and
 * Enemies helpers reach into the player's weapon lists and the per-level enemy groups by index.
 * Time stays frozen behind the objective screen until it is closed, so most cases close it first.
 * Each outcome is forced by zeroing hit points or ammo, and Engine.Run advances time to show when
 * the result scene loads.
 */
using admob;
using StandIn;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class GamePlayTests
{
    static GamePlay Start(int level)
    {
        Play.Open(4);
        PlayerPrefs.SetInt("CurrentLevel_City", level);
        Engine.Frame();
        return Scenes.gamePlay;
    }

    static WeaponBehavior Weapon(GameObject[] order, int slot)
    {
        // slot indexes the given order array directly, so slot 3 in weaponOrder is the fourth
        // weapon object.
        return order[slot].GetComponent<WeaponBehavior>();
    }

    static Transform Enemies(GamePlay play, int level)
    {
        // Child 1 of the enemy parent holds one group per level, with level 1 at index 0, so level
        // 3 reads GetChild(2).
        return play.levelEnemyParent.GetChild(1).GetChild(level - 1);
    }

    [Fact]
    public void StartSetsUpTheChosenGunTheLevelAndTheObjectiveWithTimeFrozen()
    {
        Play.Open(4);
        // The prefs and the weapon's bullets are set before the first frame so start-up reads
        // them. Selected item 2 shows the weapon in slot 3, and its 7 bullets appear as "7 | 90".
        PlayerPrefs.SetInt("SelectedItem", 2);
        PlayerPrefs.SetInt("PurchasedGrenade0", 3);
        GamePlay play = Scenes.gamePlay;
        Weapon(play.playerWeaponsScript.weaponOrder, 3).bulletsLeft = 7;
        Engine.Frame();
        Transform spawn = play.playerSpawnerParent.GetChild(1).GetChild(0);
        Assert.Equal("7 | 90", play.ammoText.text);
        Assert.Equal(spawn.position, play.fpsPlayerScript.transform.position);
        Assert.Equal(spawn.rotation, play.smoothMouseLookScript.originalRotation);
        Assert.True(play.playerParent.activeSelf && play.CityEnvironment.activeSelf && play.Civilians.activeSelf && play.AnimeScene.activeSelf);
        Assert.True(Enemies(play, 1).gameObject.activeSelf && play.levelBlockerParent.GetChild(1).GetChild(0).gameObject.activeSelf);
        Assert.False(Enemies(play, 2).gameObject.activeSelf);
        Assert.Equal(3, Weapon(play.playerWeaponsScript.grenadeOrder, 0).ammo);
        // Level 1 has 2 enemies and level 3 has 4, as the next case checks.
        Assert.Equal("There are total 2 enemies. Kill them quickly", play.objectiveBody.text);
        Assert.True(play.MainObjectiveScreen.activeSelf);
        // Time scale stays 0 while the objective screen is up and returns to 1 when it is closed.
        Assert.Equal(0f, Time.timeScale);
        play.ObjectivePanelCloseButton();
        Assert.False(play.MainObjectiveScreen.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheIntroPlaysOnlyOnceAndALaterLevelHasNoCivilians()
    {
        Start(1);
        // Reloading level 1 skips the intro the second time, so its object is off.
        SceneIndex.Load(4);
        Engine.Run(0.04f);
        Assert.False(Scenes.gamePlay.AnimeScene.activeSelf);
        PlayerPrefs.SetInt("CurrentLevel_City", 3);
        SceneIndex.Load(4);
        Engine.Run(0.04f);
        GamePlay play = Scenes.gamePlay;
        Assert.False(play.Civilians.activeSelf || play.AnimeScene.activeSelf);
        Assert.True(Enemies(play, 3).gameObject.activeSelf);
        Assert.Equal(play.playerSpawnerParent.GetChild(1).GetChild(2).position, play.fpsPlayerScript.transform.position);
        Assert.Equal("There are total 4 enemies. Kill them quickly", play.objectiveBody.text);
    }

    [Fact]
    public void TheHudShowsHealthAmmoKillsAndSavesGrenades()
    {
        GamePlay play = Start(1);
        play.ObjectivePanelCloseButton();
        play.fpsPlayerScript.hitPoints = 37f;
        WeaponBehavior gun = Weapon(play.playerWeaponsScript.weaponOrder, 1);
        gun.bulletsLeft = 5;
        gun.ammo = 10;
        GameData.Summery.killed = 1;
        Weapon(play.playerWeaponsScript.grenadeOrder, 1).ammo = 2;
        // One second of play lets the HUD refresh. 37 hit points show as "37%" with a fill near
        // 0.37, and grenade ammo 2 is written back to PurchasedGrenade1.
        Engine.Run(1f);
        Assert.Equal("37%", play.healthText.text);
        Assert.InRange(play.healthImage.fillAmount, 0.36f, 0.38f);
        Assert.Equal("5 | 10", play.ammoText.text);
        Assert.Equal("1 / 2", play.enemyText.text);
        Assert.Equal(2, PlayerPrefs.GetInt("PurchasedGrenade1"));
        Assert.Equal("2", play.grenadeText[1].text);
    }

    [Theory]
    [InlineData(GameData.GamePlayProcess.succeeded)]
    [InlineData(GameData.GamePlayProcess.LifeEnd)]
    [InlineData(GameData.GamePlayProcess.NoBulletLeft)]
    public void EachOutcomeLoadsTheResultThreeSecondsLater(GameData.GamePlayProcess outcome)
    {
        GamePlay play = Start(1);
        play.ObjectivePanelCloseButton();
        WeaponBehavior gun = Weapon(play.playerWeaponsScript.weaponOrder, 1);
        if (outcome == GameData.GamePlayProcess.succeeded)
        {
            foreach (Transform enemy in Enemies(play, 1))
            {
                enemy.GetComponent<CharacterDamage>().hitPoints = 0f;
            }
        }
        else if (outcome == GameData.GamePlayProcess.LifeEnd)
        {
            play.fpsPlayerScript.hitPoints = 0f;
        }
        else
        {
            gun.bulletsLeft = gun.ammo = 0;
        }
        // After 0.2 seconds the outcome is recorded. At 2.9 seconds the scene is still 4, and by
        // 3.2 seconds the result scene 5 has loaded.
        Engine.Run(0.2f);
        Assert.Equal(outcome, GameData.Level.process);
        Engine.Run(2.7f);
        Assert.Equal(4, Play.Scene);
        Engine.Run(0.3f);
        Assert.Equal(5, Play.Scene);
    }

    [Fact]
    public void PauseStopsTimeAndHoldsTheResultUntilResume()
    {
        GamePlay play = Start(1);
        play.ObjectivePanelCloseButton();
        play.PauseButton();
        Assert.True(play.PauseScreen.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Play.Saw("AdMob: banner removed LeftSideBanner"));
        play.fpsPlayerScript.hitPoints = 0f;
        // With time scale 0 the death is held: four seconds pass without leaving scene 4, and the
        // load comes only within 3.1 seconds after resume.
        Engine.Run(4f);
        Assert.Equal(4, Play.Scene);
        play.ResumeButton();
        Assert.False(play.PauseScreen.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Engine.Run(3.1f);
        Assert.Equal(5, Play.Scene);
    }

    [Fact]
    public void RestartReloadsTheLevelAndMainLoadsTheMenu()
    {
        GamePlay play = Start(1);
        Admob.Instance().interstitialReady = true;
        // Both link buttons open their links without leaving the scene.
        play.Jeep();
        play.GameAdButton();
        Assert.True(Play.Saw("Link opened: https://example.com/ad"));
        Assert.True(Play.Saw("Link opened: https://play.google.com/store/apps/details?id=com.example.offroadjeep"));
        play.RestartButton();
        Assert.True(play.LoadingScreen.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        // After 2.1 seconds the interstitial has shown and the loading bar is still below full.
        // The reload lands within another 0.5 seconds as a new GamePlay instance.
        Engine.Run(2.1f);
        Assert.True(Play.Saw("AdMob: interstitial"));
        Assert.True(play.loadingBar.fillAmount < 1f);
        Engine.Run(0.5f);
        Assert.Equal(4, Play.Scene);
        Assert.NotSame(play, Scenes.gamePlay);
        // With a Unity Ads video ready, MainButton plays it and loads the menu with time scale
        // back at 1.
        Advertisement.ready = true;
        Engine.Frame();
        Scenes.gamePlay.MainButton();
        Engine.Frame();
        Assert.Equal(1, Play.Scene);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Play.Saw("Unity Ads: video"));
    }
}
