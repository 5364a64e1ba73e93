/*
 * Scene-loading helpers keyed by fixed build-index constants. Both loaders store the active
 * scene's build index in previous before switching, so it stays readable after the change.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneIndex : MonoBehaviour
{
    public static int previous;

    public const int introduction = 0;
    public const int mainMenu = 1;
    public const int levelSelection = 2;
    public const int ItemSelection = 3;
    public const int gamePlay = 4;
    public const int gameOver = 5;
    public const int store = 6;


    public static void Load(int sceneIndex)
    {
        previous = SceneManager.GetActiveScene().buildIndex;
        SceneManager.LoadScene(sceneIndex);
    }

    /// <summary>
    /// Coroutine that drives a UI fill bar and percentage label while the async load runs.
    /// </summary>
    public static IEnumerator LoadAsync(int sceneIndex, Image loadingBar, Text percentageText, float fillingSpeed)
    {
        float percentage = 0;
        loadingBar.fillAmount = 0;
        previous = SceneManager.GetActiveScene().buildIndex;
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneIndex);
        do
        {
            Debug.Log(async.progress);
            yield return new WaitForSeconds(0.01f);
            // AsyncOperation.progress reports at most 0.9 before the scene activates; the 0.15
            // offset makes the target 1.05, so the bar can still fill.
            loadingBar.fillAmount = Mathf.Lerp(loadingBar.fillAmount, async.progress + 0.15f, Time.deltaTime * fillingSpeed);
            // E.g. a fillAmount of 0.456 shows as "46%".
            percentage = Mathf.Round(loadingBar.fillAmount * 100);
            percentageText.text = percentage + "%";

        } while (loadingBar.fillAmount <= 1);
    }
}
