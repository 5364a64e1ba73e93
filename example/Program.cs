// Plays the game from a first launch as Unity would: Scenes makes each scene's objects, this runs
// frames and presses buttons, and prints what a player would see. All that is printed comes from
// the game's own code.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Last active state and Text content printed for each object; Show compares against it so only
    /// changes print, and Loaded seeds it with empty text so every label's first text shows up.
    /// </summary>
    static readonly Dictionary<GameObject, (bool active, string text)> seen = new Dictionary<GameObject, (bool, string)>();
    /// <summary>
    /// How many entries of Engine.events have been printed; Show prints from here to the end and
    /// advances it.
    /// </summary>
    static int eventsSeen;

    public static void Main()
    {
        Scenes.Launch(SceneIndex.introduction);
        // Registered after Launch has already loaded the first scene, so that scene is announced
        // by the direct call below rather than by this handler.
        SceneManager.sceneLoaded += (scene, mode) => Loaded();
        Loaded();
        // Each step presses, then runs frames for the given seconds: 0.5 at the default
        // 0.02-second step is 25 frames.
        Press("Accept the privacy policy", () => Scenes.introduction.PolicyBtn(), 0.5f);
        Press("Play", () => Scenes.mainMenu.PlayButton(), 0.5f);
        Press("Pick level 1", () => Scenes.levelSelection.LevelButton(1), 0.1f);
        Press("Next", () => Scenes.levelSelection.NextButton(), 0.5f);
        Press("Open the guns", () => Scenes.itemSelection.GunsMenuButton(), 0.1f);
        Press("Pick gun 0 and buy it", () =>
        {
            Scenes.itemSelection.GunItemButton(0);
            Scenes.itemSelection.GunBuyButton();
        }, 0.1f);
        Press("OK", () => Scenes.itemSelection.ConfirmPanelOkButton(), 0.1f);
        Press("Select", () => Scenes.itemSelection.SelectButton(), 0.1f);
        Press("Open the grenades and buy one", () =>
        {
            Scenes.itemSelection.GrenadeMenuButton();
            Scenes.itemSelection.GrenadeItemButton(0);
            Scenes.itemSelection.GrenadeBuyButton();
        }, 0.1f);
        Press("OK", () => Scenes.itemSelection.ConfirmPanelOkButton(), 0.1f);
        Press("Next", () => Scenes.itemSelection.NextButton(), 2.1f);
        Press("(loading)", () => { }, 0.5f);
        Press("Close the objective", () => Scenes.gamePlay.ObjectivePanelCloseButton(), 0.5f);
        // Objects under a hidden parent fail activeInHierarchy, so only the enemies of the level
        // group the game has shown are hit and counted.
        Press("Shoot the level's enemies", () =>
        {
            // As the shooter asset's damage code would: hit points to 0, kills and headshots counted.
            foreach (CharacterDamage enemy in Scenes.made.Where(o => o && o.activeInHierarchy).Select(o => o.GetComponent<CharacterDamage>()).Where(c => c != null))
            {
                enemy.hitPoints = 0;
                GameData.Summery.killed++;
            }
            // Set rather than added: the level ends with one headshot however many enemies there
            // were.
            GameData.Summery.headshots = 1;
        }, 0.5f);
        Press("(the result comes)", () => { }, 3.5f);
        Press("Main", () => Scenes.gameOver.MainButton(), 2.5f);
    }

    /// <summary>
    /// Prints the action, runs it, advances the frames, then prints what changed, including scene
    /// loads that happen during those frames.
    /// </summary>
    static void Press(string action, Action press, float seconds)
    {
        Console.WriteLine("> " + action);
        press();
        Engine.Run(seconds);
        Show();
    }

    static void Loaded()
    {
        // Flushes events recorded before the switch; the old scene's objects are already destroyed
        // and test false, so they are skipped.
        Show();
        Console.WriteLine("== Scene " + SceneManager.GetActiveScene().buildIndex + ": " + SceneManager.GetActiveScene().name);
        foreach (GameObject obj in Scenes.made.Where(o => o))
        {
            // The baseline is the state Scenes gave each object, so changes made by Awake or Start
            // in later frames are what Show reports.
            seen[obj] = (obj.activeSelf, "");
        }
    }

    static void Show()
    {
        // Only root objects known since the last load are watched, so children such as level
        // buttons or enemies are never printed.
        foreach (GameObject obj in Scenes.made.Where(o => o && o.transform.parent == null && seen.ContainsKey(o)))
        {
            string text = obj.GetComponent<Text>()?.text ?? "";
            if (text != seen[obj].text)
            {
                Console.WriteLine("   " + obj.name + ": " + text);
            }
            if (obj.activeSelf != seen[obj].active)
            {
                Console.WriteLine("   " + obj.name + (obj.activeSelf ? " shown" : " hidden"));
            }
            seen[obj] = (obj.activeSelf, text);
        }
        for (; eventsSeen < Engine.events.Count; eventsSeen++)
        {
            Console.WriteLine("   * " + Engine.events[eventsSeen]);
        }
    }
}
