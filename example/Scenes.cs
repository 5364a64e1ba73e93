// Unity's part: when a scene loads, makes that scene's objects as its scene file would hold them
// (the script's object with the script, and the panels, texts, buttons, parents and children that
// the script looks up or is given), wired to the script's fields. The tests reuse it.
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

public static class Scenes
{
    /// <summary>
    /// Scene names by build index; Engine.LoadScene reads scenes[buildIndex], so the order must
    /// match the SceneIndex values used below.
    /// </summary>
    public static readonly string[] names = { "Introduction", "MainMenu", "LevelSelection", "ItemSelection", "GamePlay", "GameOver", "Store" };
    /// <summary>
    /// Number of levels: sets how many level buttons, and per mode how many spawners, enemy groups
    /// and blockers, are made.
    /// </summary>
    public const int levels = 15;
    /// <summary>
    /// Gun count: the shop gets this many items and buttons, while the player gets guns + 1
    /// weapons, Weapon0 to Weapon8.
    /// </summary>
    public const int guns = 8;
    public const int grenades = 2;
    /// <summary>
    /// Length in seconds given to the intro video's clip.
    /// </summary>
    public const float introLength = 3f;

    // Every object made for the current scene, for the example to watch.
    public static readonly List<GameObject> made = new List<GameObject>();
    /// <summary>
    /// Set anew each time its scene loads; after the scene is left, the old reference points at a
    /// destroyed object.
    /// </summary>
    public static Introduction introduction;
    public static GameMainMenu mainMenu;
    public static LevelSelection levelSelection;
    public static ItemSelection itemSelection;
    public static GamePlay gamePlay;
    public static GameOver gameOver;

    // A fresh engine that makes each scene's objects when the game loads it.
    public static void Launch(int buildIndex = SceneIndex.introduction)
    {
        // Reset clears SceneManager's listeners, so the handler has to be added after it and
        // before the first load, which then runs Make at once.
        Engine.Reset(names);
        SceneManager.sceneLoaded += (scene, mode) => Make(scene.buildIndex);
        Engine.LoadScene(buildIndex);
    }

    /// <summary>
    /// Builds the objects of one scene by build index; an index with no branch makes nothing. Each
    /// branch first makes the script's own object, then the objects its fields point to.
    /// </summary>
    static void Make(int buildIndex)
    {
        // Drops the previous scene's destroyed objects, which test false; objects kept with
        // DontDestroyOnLoad stay listed.
        made.RemoveAll(o => !o);
        if (buildIndex == SceneIndex.introduction)
        {
            introduction = Script<Introduction>();
            introduction.backgroundMusic = Obj("BackgoundMusic");
            introduction.backgroundMusic.AddComponent<AudioSource>();
            // The third argument of Obj makes a root object start hidden, so it appears only once
            // the script shows it.
            introduction.bg = Obj("Background", null, false);
            introduction.policy = Obj("PrivacyPolicyPanel");
            introduction.videoPlayer = Add<VideoPlayer>("IntroVideo");
            introduction.videoPlayer.clip = new VideoClip { length = introLength };
            introduction.loadingPanel = Obj("LoadingPanel", null, false);
            introduction.gameURL = "https://example.com/privacy-policy";
        }
        else if (buildIndex == SceneIndex.mainMenu)
        {
            mainMenu = Script<GameMainMenu>();
            mainMenu.notificationPanel = Obj("NotificationPanel", null, false);
            mainMenu.quitPanel = Obj("QuitPanel", null, false);
            mainMenu.loadingPanel = Obj("LoadingPanel", null, false);
            mainMenu.soundButton = Add<ToggleSpriteManager>("SoundButton");
            // The Image sits on the toggle's own object and starts on the on sprite, so sound
            // begins shown as on.
            mainMenu.soundButton.buttonImage = mainMenu.soundButton.gameObject.AddComponent<Image>();
            mainMenu.soundButton.on = new Sprite { name = "SoundOn" };
            mainMenu.soundButton.off = new Sprite { name = "SoundOff" };
            mainMenu.soundButton.buttonImage.sprite = mainMenu.soundButton.on;
            mainMenu.notificationHeadingText = Label("NotificationHeading");
            mainMenu.notificationBodyText = Label("NotificationBody");
            mainMenu.currentCoins = Label("Coins");
            mainMenu.mainMenuClip = new AudioClip { name = "MainMenuMusic" };
            mainMenu.gameURL = "https://example.com/game";
            mainMenu.accountURL = "https://example.com/more-games";
            mainMenu.privacyURL = "https://example.com/privacy-policy";
        }
        else if (buildIndex == SceneIndex.levelSelection)
        {
            levelSelection = Script<LevelSelection>();
            // Level buttons Level1 to Level15 are children of LevelParent in number order, each
            // with Number as child 0 and EffectHolder as child 1.
            levelSelection.LevelParent = Obj("Levels").transform;
            for (int i = 1; i <= levels; i++)
            {
                Transform level = Obj("Level" + i, levelSelection.LevelParent).transform;
                Obj("Number", level);
                Obj("EffectHolder", level);
            }
            levelSelection.loadingPanel = Obj("LoadingPanel", null, false);
            levelSelection.notificationPanel = Obj("NotificationPanel", null, false);
            levelSelection.notificationHeadingText = Label("NotificationHeading");
            levelSelection.notificationBodyText = Label("NotificationBody");
            levelSelection.nextButton = Obj("NextButton");
            levelSelection.levelUnlockButton = Obj("UnlockLevelButton");
            levelSelection.lockImage = Obj("LockImage");
            levelSelection.imageEffect = Obj("SelectionEffect");
            levelSelection.currentCoins = Label("Coins");
        }
        else if (buildIndex == SceneIndex.ItemSelection)
        {
            // One local name for the shop script, also stored in itemSelection so the example can
            // press its buttons.
            ItemSelection shop = itemSelection = Script<ItemSelection>();
            // Gun prices rise by 250 from 500: item 0 costs 500, item 7 costs 500 + 250 × 7 =
            // 2250; grenades cost 100 and 150.
            shop.gunItemParent = Items("GunItems", guns, 500, 250);
            shop.gunButtonParent = Buttons("GunButtons", guns);
            shop.gunItemLock = Obj("GunLock");
            shop.grenadeItemParent = Items("GrenadeItems", grenades, 100, 50);
            shop.grenadeButtonParent = Buttons("GrenadeButtons", grenades);
            // One count label per grenade type, matching grenades = 2.
            shop.grenadeText = new[] { Label("Grenade0Count"), Label("Grenade1Count") };
            shop.mainPanel = Obj("MainPanel");
            shop.gunPanel = Obj("GunPanel", null, false);
            shop.grenadePanel = Obj("GrenadePanel", null, false);
            shop.confirmPanel = Obj("ConfirmPanel", null, false);
            shop.sorryPanel = Obj("SorryPanel", null, false);
            shop.loadingPanel = Obj("LoadingPanel", null, false);
            shop.gunSelectButton = Obj("SelectButton");
            shop.gunBuyButton = Obj("BuyButton");
            shop.currentCoinField = Label("Coins");
            // The next button is a Button component on an object named PlayButton, unlike the
            // other buttons, which are plain objects.
            shop.nextButton = Add<Button>("PlayButton");
            shop.loadingBar = Add<Image>("LoadingBar");
            shop.percentageText = Label("LoadingPercentage");
            shop.upButton = Obj("UpArrow");
            shop.downButton = Obj("DownArrow");
        }
        else if (buildIndex == SceneIndex.gamePlay)
        {
            MakeGamePlay();
        }
        else if (buildIndex == SceneIndex.gameOver)
        {
            gameOver = Script<GameOver>();
            gameOver.summeryPanel = Obj("SummeryPanel", null, false);
            gameOver.loadingPanel = Obj("LoadingPanel", null, false);
            gameOver.modeCompleteBackground = Obj("ModeComplete", null, false);
            gameOver.missionCompleteBackground = Obj("MissionComplete", null, false);
            gameOver.missionFailBackground = Obj("MissionFail", null, false);
            gameOver.nextButton = Obj("NextButton", null, false);
            gameOver.levelBonus = Label("LevelBonus");
            gameOver.killedBonus = Label("KilledBonus");
            gameOver.headshotBonus = Label("HeadshotBonus");
            gameOver.totalBonus = Label("TotalBonus");
            gameOver.currentCoins = Label("Coins");
            gameOver.loadingBar = Add<Image>("LoadingBar");
            gameOver.percentageText = Label("LoadingPercentage");
            gameOver.mainMenuClip = new AudioClip { name = "MainMenuMusic" };
        }
    }

    /// <summary>
    /// Builds the gameplay scene: the player under a hidden parent, guns + 1 weapons and two
    /// grenades, and per mode a spawner, an enemy group and a blocker for each level.
    /// </summary>
    static void MakeGamePlay()
    {
        GamePlay play = gamePlay = Script<GamePlay>();
        play.AnimeScene = Obj("IntroAnimation", null, false);
        play.MainObjectiveScreen = Obj("MainObjectiveScreen", null, false);
        play.PauseScreen = Obj("PauseScreen", null, false);
        play.LoadingScreen = Obj("LoadingScreen", null, false);
        // The player's parent starts hidden, so the player's scripts are not active in the
        // hierarchy until the game shows it.
        play.playerParent = Obj("PlayerParent", null, false);
        GameObject player = Obj("Player", play.playerParent.transform);
        play.fpsPlayerScript = player.AddComponent<FPSPlayer>();
        play.smoothMouseLookScript = player.AddComponent<SmoothMouseLook>();
        play.playerWeaponsScript = player.AddComponent<PlayerWeapons>();
        // guns + 1 = 9 slots, each weapon given 30 bullets loaded and 90 in reserve.
        play.playerWeaponsScript.weaponOrder = new GameObject[guns + 1];
        for (int i = 0; i <= guns; i++)
        {
            play.playerWeaponsScript.weaponOrder[i] = Weapon("Weapon" + i, player.transform, 30, 90);
        }
        // Grenades are weapons with no bullets or ammo.
        play.playerWeaponsScript.grenadeOrder = new[] { Weapon("Grenade0", player.transform, 0, 0), Weapon("Grenade1", player.transform, 0, 0) };
        play.playerSpawnerParent = Obj("PlayerSpawners").transform;
        play.levelEnemyParent = Obj("Enemies").transform;
        play.levelBlockerParent = Obj("Blockers").transform;
        // Each mode gets its own child under all three parents, and under it the children follow
        // level order, so child level - 1 belongs to that level.
        foreach (string mode in new[] { "Underground", "City" })
        {
            Transform spawners = Obj(mode, play.playerSpawnerParent).transform;
            Transform enemies = Obj(mode, play.levelEnemyParent).transform;
            Transform blockers = Obj(mode, play.levelBlockerParent).transform;
            for (int level = 1; level <= levels; level++)
            {
                Transform spawner = Obj("Spawn" + level, spawners).transform;
                // Level 3's spawner, for example, sits at (30, 0, 5) turned 60 degrees about y.
                spawner.position = new Vector3(level * 10f, 0f, 5f);
                spawner.rotation = Quaternion.Euler(0f, level * 20f, 0f);
                // Enemy groups start hidden; only a group the game activates has enemies active in
                // the hierarchy.
                Transform group = Obj("Level" + level, enemies, false).transform;
                // Level n holds n + 1 enemies.
                for (int e = 0; e <= level; e++)
                {
                    // Level 1, for example, gets Enemy0 and Enemy1.
                    GameObject enemy = Obj("Enemy" + e, group);
                    // The NullItsParent component gets a reference to the CharacterDamage on the
                    // same enemy object.
                    enemy.AddComponent<NullItsParent>().characterDamageScript = enemy.AddComponent<CharacterDamage>();
                }
                // Blockers share the level's name and also start hidden.
                Obj("Level" + level, blockers, false);
            }
        }
        play.timePanel = Obj("TimePanel", null, false);
        play.timeText = Label("Time");
        play.UnderGroundEnvironment = Obj("UnderGroundEnvironment", null, false);
        play.CityEnvironment = Obj("CityEnvironment", null, false);
        play.objectiveBody = Label("ObjectiveBody");
        play.Civilians = Obj("Civilians", null, false);
        play.healthImage = Add<Image>("HealthBar");
        play.healthText = Label("Health");
        play.ammoText = Label("Ammo");
        play.enemyText = Label("Kills");
        play.grenadeText = new[] { Label("Grenade0Count"), Label("Grenade1Count") };
        play.loadingBar = Add<Image>("LoadingBar");
        play.percentageText = Label("LoadingPercentage");
        play.adLink = "https://example.com/ad";
        play.gamePlayClip = new AudioClip { name = "GamePlayMusic" };
    }

    /// <summary>
    /// A child of parent carrying a WeaponBehavior with the given loaded and reserve counts.
    /// </summary>
    static GameObject Weapon(string name, Transform parent, int bullets, int ammo)
    {
        GameObject weapon = Obj(name, parent);
        WeaponBehavior behavior = weapon.AddComponent<WeaponBehavior>();
        behavior.bulletsLeft = bullets;
        behavior.ammo = ammo;
        return weapon;
    }

    // Shop items: child 4 -> child 0 -> child 0 holds the price label.
    static Transform Items(string name, int count, int price, int step)
    {
        Transform parent = Obj(name).transform;
        for (int i = 0; i < count; i++)
        {
            Transform item = Obj("Item" + i, parent).transform;
            // Four Part children come first, so PriceTag lands at index 4, with Price and then
            // PriceLabel each at index 0 below it.
            for (int c = 0; c < 4; c++)
            {
                Obj("Part" + c, item);
            }
            Transform label = Obj("PriceLabel", Obj("Price", Obj("PriceTag", item).transform).transform).transform;
            // Item i costs price + step × i; gun item 2, for example, reads 500 + 250 × 2 = 1000.
            label.gameObject.AddComponent<Text>().text = (price + step * i).ToString();
        }
        return parent;
    }

    // Shop buttons: child 0 marks the selected one.
    static Transform Buttons(string name, int count)
    {
        Transform parent = Obj(name).transform;
        for (int i = 0; i < count; i++)
        {
            Obj("Marker", Obj("Button" + i, parent).transform);
        }
        return parent;
    }

    /// <summary>
    /// The script's object is named after its type, such as Introduction or GamePlay.
    /// </summary>
    static T Script<T>() where T : Component, new()
    {
        return Add<T>(typeof(T).Name);
    }

    /// <summary>
    /// Makes a fresh active root object and returns the new component on it.
    /// </summary>
    internal static T Add<T>(string name) where T : Component, new()
    {
        return Obj(name).AddComponent<T>();
    }

    internal static Text Label(string name)
    {
        return Add<Text>(name);
    }

    /// <summary>
    /// Every object made here, whatever its parent, is added to made; parent is set before
    /// activity, and since all scales are 1 the reparenting keeps them at 1.
    /// </summary>
    internal static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = parent;
        obj.SetActive(active);
        made.Add(obj);
        return obj;
    }
}
