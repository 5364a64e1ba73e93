/*
 * Fills the level briefing. ShowMainObjective pauses the game by setting Time.timeScale to 0,
 * writes the saved level number for the current mode (default 1) into heading, and chooses the
 * body text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Notifications : MonoBehaviour
{

    public class MainObjective
    {
        public void ShowMainObjective(Text heading, Text body, int enemyCount)        
        {
            Time.timeScale = 0;
            if (GameData.Level.mode == GameData.GameMode.Underground)
            {
                heading.text = PlayerPrefs.GetInt("CurrentLevel_Underground", 1).ToString();
            }
            else
            {
                heading.text = PlayerPrefs.GetInt("CurrentLevel_City", 1).ToString();
            }
            
            // Only Underground level 1 gets the hostage message. All other cases, including every
            // City level, report the count, e.g. "There are total 5 enemies. Kill them quickly".
            if (GameData.Level.mode == GameData.GameMode.Underground && PlayerPrefs.GetInt("CurrentLevel_Underground", 1) == 1)
            {
                body.text = "Save hostages before they get hurt";
            }
            else
            {
                body.text = "There are total " + enemyCount + " enemies. Kill them quickly";
            }
        }
    }

}
