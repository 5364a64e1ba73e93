/*
 * Drives the loadout screen, where coins saved in PlayerPrefs buy guns and grenades and the player
 * picks a gun. A selection index addresses parallel child lists: the item display, its selection
 * button, and a price Text at a fixed child path inside the item. Buying opens a confirm panel.
 * Confirming deducts the price and records either a gun ownership flag or one more grenade, and
 * then UpdateItemStatus redraws everything from PlayerPrefs. The chosen gun is saved as
 * SelectedItem, which the gameplay scene uses to equip a weapon. Next stays disabled until at
 * least one gun is owned.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Advertisements;

public class ItemSelection : MonoBehaviour {

  enum Screens { main, gun, grenade }

  [SeparatorAttribute("GunItems")]
  public Transform gunItemParent;
  public Transform gunButtonParent;
  public GameObject gunItemLock;
  [SeparatorAttribute("GrenadeItems")]
  public Transform grenadeItemParent;
  public Transform grenadeButtonParent;
  public Text[] grenadeText;

  [SeparatorAttribute("Panels")]
  public GameObject mainPanel;
  public GameObject gunPanel;
  public GameObject grenadePanel;
  public GameObject confirmPanel;
  public GameObject sorryPanel;
  public GameObject loadingPanel;

  [SeparatorAttribute("GunButton")]
  public GameObject gunSelectButton;
  public GameObject gunBuyButton;

  [SeparatorAttribute("Coins")]
  public Text currentCoinField;

  [SeparatorAttribute("Buttons")]
  public Button nextButton;

  [SeparatorAttribute("Loading Info")]
  public Image loadingBar;
  public Text percentageText;
  public float barFillingSpeed = 5f;

  int gunSelectionIndex;

  int grenadeSelectionIndex;

  /// <summary>
  /// Number of gun selection buttons shown per page.
  /// </summary>
  public int maxItemSameTime = 4;
  [SeparatorAttribute("Item Button Manupulators Info")]
  public GameObject upButton;
  public GameObject downButton;
  /// <summary>
  /// Current page of gun buttons, starting at 0.
  /// </summary>
  int selectionButtonMultiplier;

  public void Awake () {
    grenadeSelectionIndex = 0;
    // Reopening the screen shows the gun that was last saved.
    gunSelectionIndex = PlayerPrefs.GetInt ("SelectedItem", 0);
    UpdateItemStatus ();
  }
  public void Start () {
    if (PlayerPrefs.GetInt ("AdsLock", 0) == 0) {
    }
    ChangeScreen (Screens.main);
  }

  public void GunsMenuButton () {
    ChangeScreen (Screens.gun);
  }

  public void GrenadeMenuButton () {
    ChangeScreen (Screens.grenade);
  }

  public void BackToMainPanelButton () {
    ChangeScreen (Screens.main);
  }

  public void NextButton () {
    // Opens the loading panel, then waits 2 seconds before starting the async load of the gameplay
    // scene.
    loadingPanel.SetActive (true);

    AdsScript.RemoveTopLeftBanner();
    AdsScript.ShowBackint();
    StartCoroutine (DelayedGameplayScene (2f));
  }

  IEnumerator DelayedGameplayScene (float delay) {
    yield return new WaitForSeconds (delay);
    StartCoroutine (SceneIndex.LoadAsync (SceneIndex.gamePlay, loadingBar, percentageText, barFillingSpeed));
  }

  public void SelectButton () {
    // Only saves the choice. The select button is visible only for owned guns.
    PlayerPrefs.SetInt ("SelectedItem", gunSelectionIndex);
    ChangeScreen (Screens.main);
  }

  public void GunBuyButton () {
    // The price is parsed from the Text at GetChild(4).GetChild(0).GetChild(0) of the item, and
    // int.Parse throws if that text is not an integer. Coins default to 1000 when none are saved.
    // This only opens a panel; the deduction happens in ConfirmPanelOkButton.
    if (PlayerPrefs.GetInt ("CurrentCoins", 1000) >= int.Parse (gunItemParent.GetChild (gunSelectionIndex).GetChild (4).GetChild (0).GetChild (0).GetComponent<Text> ().text)) {
      confirmPanel.SetActive (true);
    }
    else {
      sorryPanel.SetActive (true);
    }
  }

  public void GrenadeBuyButton () {
    if (PlayerPrefs.GetInt ("CurrentCoins", 1000) >= int.Parse (grenadeItemParent.GetChild (grenadeSelectionIndex).GetChild (4).GetChild (0).GetChild (0).GetComponent<Text> ().text)) {
      confirmPanel.SetActive (true);
    }
    else {
      sorryPanel.SetActive (true);
    }
  }

  /// <summary>
  /// The open panel decides what is bought. With the gun panel active it buys the selected gun;
  /// otherwise it buys one selected grenade. Example: 1000 coins and a price of 300 leave 700.
  /// </summary>
  public void ConfirmPanelOkButton () {
    int currentCoin = PlayerPrefs.GetInt ("CurrentCoins", 1000);
    if (gunPanel.activeSelf) {
      currentCoin -= int.Parse (gunItemParent.GetChild (gunSelectionIndex).GetChild (4).GetChild (0).GetChild (0).GetComponent<Text> ().text);
      PlayerPrefs.SetInt ("PurchasedItem" + gunSelectionIndex, 1);
    }
    else {
      currentCoin -= int.Parse (grenadeItemParent.GetChild (grenadeSelectionIndex).GetChild (4).GetChild (0).GetChild (0).GetComponent<Text> ().text);
      // Each purchase adds one to the saved count that the gameplay scene loads as grenade ammo.
      PlayerPrefs.SetInt ("PurchasedGrenade" + grenadeSelectionIndex, PlayerPrefs.GetInt ("PurchasedGrenade" + grenadeSelectionIndex, 0) + 1);
    }

    PlayerPrefs.SetInt ("CurrentCoins", currentCoin);
    UpdateItemStatus ();
    confirmPanel.SetActive (false);
  }

  public void ConfirmPanelCloseButton () {
    confirmPanel.SetActive (false);
  }

  public void SorryPanelCloseButton () {
    sorryPanel.SetActive (false);
  }

  public void GunItemButton (int index) {
    gunSelectionIndex = index;
    UpdateItemStatus ();
  }

  public void GrenadeItemButton (int index) {
    grenadeSelectionIndex = index;
    UpdateItemStatus ();
  }

  public void BackButton () {
    SceneIndex.Load (SceneIndex.levelSelection);
  }

  public void DownArrowButton () {
    // No bound is applied here. UpdateSelectionButtons hides the arrow at each end of the list.
    selectionButtonMultiplier++;
    UpdateSelectionButtons ();
  }

  public void UpArrowButton () {
    selectionButtonMultiplier--;
    UpdateSelectionButtons ();
  }

  /// <summary>
  /// Page p shows buttons from p×maxItemSameTime up to p×maxItemSameTime + maxItemSameTime − 1.
  /// With 4 per page, page 1 shows buttons 4 to 7. The last-page test comes before the first-page
  /// test.
  /// </summary>
  public void UpdateSelectionButtons () {
    // Turns off the down arrow on the last page that holds buttons. For example, with 8 buttons and
    // 4 per page, page 1 ends at 8 >= 8.
    if ((selectionButtonMultiplier + 1) * maxItemSameTime >= gunButtonParent.childCount) {
      downButton.SetActive (false);
      upButton.SetActive (true);
    }
    else if (selectionButtonMultiplier <= 0) {
      downButton.SetActive (true);
      upButton.SetActive (false);
    }
    else {
      downButton.SetActive (true);
      upButton.SetActive (true);
    }

    for (int i = 0; i < gunButtonParent.childCount; i++) {
      if (i >= selectionButtonMultiplier * maxItemSameTime && i < selectionButtonMultiplier * maxItemSameTime + maxItemSameTime) {
        gunButtonParent.GetChild (i).gameObject.SetActive (true);
      }
      else {
        gunButtonParent.GetChild (i).gameObject.SetActive (false);
      }
    }
  }

  /// <summary>
  /// Rebuilds the screen from the current indexes and PlayerPrefs, so it runs after every selection
  /// and every purchase.
  /// </summary>
  void UpdateItemStatus () {
    currentCoinField.text = PlayerPrefs.GetInt ("CurrentCoins", 1000).ToString ();
    UpdateSelectionButtons ();

    for (int i = 0; i < gunItemParent.childCount; i++) {
      if (i == gunSelectionIndex) {
        gunItemParent.GetChild (i).gameObject.SetActive (true);
        // Child 0 of each item button marks it as the selected one.
        gunButtonParent.GetChild (i).GetChild (0).gameObject.SetActive (true);
      }
      else {
        gunItemParent.GetChild (i).gameObject.SetActive (false);
        gunButtonParent.GetChild (i).GetChild (0).gameObject.SetActive (false);
      }
    }

    // An owned gun shows Select and hides its lock; an unowned gun shows Buy.
    if (PlayerPrefs.GetInt ("PurchasedItem" + gunSelectionIndex, 0) == 1) {
      gunItemLock.SetActive (false);
      gunSelectButton.SetActive (true);
      gunBuyButton.SetActive (false);
    }
    else {
      gunItemLock.SetActive (true);
      gunSelectButton.SetActive (false);
      gunBuyButton.SetActive (true);
    }

    // Next becomes usable when any gun is owned, not only the selected one.
    nextButton.interactable = false;
    for (int i = 0; i < gunItemParent.childCount; i++) {
      if (PlayerPrefs.GetInt ("PurchasedItem" + i, 0) == 1) {
        nextButton.interactable = true;
        break;
      }
    }

    for (int i = 0; i < grenadeItemParent.childCount; i++) {
      if (i == grenadeSelectionIndex) {
        grenadeItemParent.GetChild (i).gameObject.SetActive (true);
        grenadeButtonParent.GetChild (i).GetChild (0).gameObject.SetActive (true);
      }
      else {
        grenadeItemParent.GetChild (i).gameObject.SetActive (false);
        grenadeButtonParent.GetChild (i).GetChild (0).gameObject.SetActive (false);
      }
    }

    // Shows the saved grenade counts, the same keys the gameplay scene reads and writes.
    for (int i = 0; i < grenadeText.Length; i++) {
      grenadeText [i].text = PlayerPrefs.GetInt ("PurchasedGrenade" + i, 0).ToString ();
    }
  }

  public void Goto_Shop(){
    Application.LoadLevel("Store");
  }
  /// <summary>
  /// Hides the first active panel in the order main, gun, grenade, then shows the requested one.
  /// </summary>
  void ChangeScreen (Screens window) {
    if (mainPanel.activeSelf) {
      mainPanel.SetActive (false);
    }
    else if (gunPanel.activeSelf) {
      gunPanel.SetActive (false);
    }
    else if (grenadePanel.activeSelf) {
      grenadePanel.SetActive (false);
    }

    if (window == Screens.main) {
      mainPanel.SetActive (true);
    }
    else if (window == Screens.gun) {
      gunPanel.SetActive (true);
    }
    else if (window == Screens.grenade) {
      grenadePanel.SetActive (true);
    }
  }
}
