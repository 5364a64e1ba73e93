/*
 * Drives the shop scene, scene 3, through panel switching, gun browsing, buying and selecting, and
 * the Next path to gameplay. Shown lists the indices of a parent's active children; this is how
 * the picked gun and the current page of gun buttons are read. Buying goes through a confirm panel
 * and takes the price from CurrentCoins. When the coins fall short, a sorry panel shows instead.
 * Ownership is stored in PurchasedItem prefs per gun and PurchasedGrenade prefs per grenade.
 */
using System.Linq;
using admob;
using StandIn;
using UnityEngine;
using Xunit;

public class ShopTests
{
    static int[] Shown(Transform parent)
    {
        return Enumerable.Range(0, parent.childCount).Where(i => parent.GetChild(i).gameObject.activeSelf).ToArray();
    }

    [Fact]
    public void BrowsingSwitchesPanelsShowsThePickedGunAndPagesItsButtons()
    {
        Play.Open(3);
        // Gun 3 is marked owned before start, so picking it shows Select instead of the lock and
        // Buy.
        PlayerPrefs.SetInt("PurchasedItem3", 1);
        Engine.Frame();
        ItemSelection shop = Scenes.itemSelection;
        Assert.True(shop.mainPanel.activeSelf);
        shop.GrenadeMenuButton();
        Assert.True(shop.grenadePanel.activeSelf);
        shop.GunsMenuButton();
        Assert.False(shop.grenadePanel.activeSelf);
        Assert.True(shop.gunPanel.activeSelf);
        shop.GunItemButton(2);
        // Only the picked gun's model is active, and only its button shows its highlight child.
        Assert.Equal(new[] { 2 }, Shown(shop.gunItemParent));
        Assert.True(shop.gunButtonParent.GetChild(2).GetChild(0).gameObject.activeSelf);
        Assert.False(shop.gunButtonParent.GetChild(0).GetChild(0).gameObject.activeSelf);
        Assert.True(shop.gunItemLock.activeSelf && shop.gunBuyButton.activeSelf);
        Assert.False(shop.gunSelectButton.activeSelf);
        shop.GunItemButton(3);
        Assert.False(shop.gunItemLock.activeSelf || shop.gunBuyButton.activeSelf);
        Assert.True(shop.gunSelectButton.activeSelf);
        // Gun buttons are paged four at a time: the first page shows 0 to 3 and Down shows 4 to 7.
        // Up is hidden on the first page and Down on the page it reaches.
        Assert.Equal(new[] { 0, 1, 2, 3 }, Shown(shop.gunButtonParent));
        Assert.False(shop.upButton.activeSelf);
        shop.DownArrowButton();
        Assert.Equal(new[] { 4, 5, 6, 7 }, Shown(shop.gunButtonParent));
        Assert.False(shop.downButton.activeSelf);
        Assert.True(shop.upButton.activeSelf);
        shop.UpArrowButton();
        Assert.True(shop.downButton.activeSelf);
        Assert.False(shop.upButton.activeSelf);
        shop.BackToMainPanelButton();
        Assert.True(shop.mainPanel.activeSelf);
        shop.BackButton();
        Engine.Frame();
        Assert.Equal(2, Play.Scene);
    }

    [Fact]
    public void BuyingTakesThePriceAndSelectSavesTheGun()
    {
        Play.Open(3);
        Engine.Frame();
        ItemSelection shop = Scenes.itemSelection;
        // Next is not interactable at start and becomes so after a purchase.
        Assert.False(shop.nextButton.interactable);
        shop.GunsMenuButton();
        shop.GunItemButton(1);
        shop.GunBuyButton();
        Assert.True(shop.confirmPanel.activeSelf);
        shop.ConfirmPanelOkButton();
        Assert.False(shop.confirmPanel.activeSelf);
        // Buying gun 1 leaves 250 coins, shown on screen and saved.
        Assert.Equal(250, PlayerPrefs.GetInt("CurrentCoins"));
        Assert.Equal("250", shop.currentCoinField.text);
        Assert.Equal(1, PlayerPrefs.GetInt("PurchasedItem1"));
        Assert.True(shop.nextButton.interactable);
        shop.SelectButton();
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedItem"));
        Assert.True(shop.mainPanel.activeSelf);
        shop.GrenadeMenuButton();
        shop.GrenadeItemButton(1);
        shop.GrenadeBuyButton();
        shop.ConfirmPanelOkButton();
        // Grenade 1 costs 150 here, taking 250 to 100 and setting its count to 1.
        Assert.Equal(100, PlayerPrefs.GetInt("CurrentCoins"));
        Assert.Equal(1, PlayerPrefs.GetInt("PurchasedGrenade1"));
        Assert.Equal("1", shop.grenadeText[1].text);
        // A second grenade at 100 coins opens the sorry panel instead of the confirm panel and
        // leaves the coins unchanged.
        shop.GrenadeBuyButton();
        Assert.True(shop.sorryPanel.activeSelf);
        Assert.False(shop.confirmPanel.activeSelf);
        Assert.Equal(100, PlayerPrefs.GetInt("CurrentCoins"));
    }

    [Fact]
    public void NextShowsLoadingAndAdsThenFillsTheBarWhileGamePlayLoads()
    {
        Play.Open(3);
        Admob.Instance().interstitialReady = true;
        Engine.Frame();
        Scenes.itemSelection.NextButton();
        Assert.True(Scenes.itemSelection.loadingPanel.activeSelf);
        Assert.True(Play.Saw("AdMob: banner removed LeftSideBanner"));
        Assert.True(Play.Saw("AdMob: interstitial"));
        // After 2.1 seconds the shop is still loaded, with the bar partway and the label matching
        // its rounded fill. Gameplay loads within another 0.5 seconds.
        Engine.Run(2.1f);
        Assert.Equal(3, Play.Scene);
        Assert.InRange(Scenes.itemSelection.loadingBar.fillAmount, 0.01f, 1f);
        Assert.Equal(Mathf.Round(Scenes.itemSelection.loadingBar.fillAmount * 100) + "%", Scenes.itemSelection.percentageText.text);
        Engine.Run(0.5f);
        Assert.Equal(4, Play.Scene);
    }
}
