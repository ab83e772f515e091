/*
 * Tests the main menu scene MainManu: the consent panel on first launch, the delayed Play load,
 * volume settings, links, the player carousel with purchases, and rewarded cash. Menu boots with
 * PrivacyPolicy saved as 1, the state in which the first test shows the panel is skipped. The
 * first test boots bare so it can see the panel. Printed collects console output for the link
 * calls, each of which is expected to print open followed by its target.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    static void Menu(params string[] lines)
    {
        Boot("pref PrivacyPolicy 1", "scene MainManu");
        Do(lines);
    }

    [Fact]
    public void FirstLaunchAsksForConsentAndLaterLoadsSkipIt()
    {
        // PrivacyPolicy_OnOFF flips the saved flag between 1 and 0. The close button's
        // interactable state and the toggle sprite follow the flag.
        Boot();
        Assert.True(Active("PrivacyPolicyPanel"));
        Do("call ManuManager PrivacyPolicy_OnOFF");
        Assert.Equal(1, Int("PrivacyPolicy"));
        Assert.True(Get<Button>("PrivacyCloseButton").interactable);
        Assert.Equal("ToggleOn", Get<Image>("PrivacyToggle").sprite.name);
        Do("call ManuManager PrivacyPolicy_OnOFF");
        Assert.Equal(0, Int("PrivacyPolicy"));
        Assert.False(Get<Button>("PrivacyCloseButton").interactable);
        Assert.Equal("ToggleOff", Get<Image>("PrivacyToggle").sprite.name);

        // Closing after accepting hides the panel and saves Volume 1 and Player0 as 1. The Fader
        // keeps blocking input until it has emptied, within 0.5 seconds.
        Do("call ManuManager PrivacyPolicy_OnOFF", "call ManuManager HidePrivacyPolicy");
        Assert.False(Active("PrivacyPolicyPanel"));
        Assert.True(Get<Image>("Fader").raycastTarget);
        Assert.Equal(1f, PlayerPrefs.GetFloat("Volume"));
        Assert.Equal(1, Int("Player0"));
        Do("wait 0.5");
        Assert.Equal(0f, Get<Image>("Fader").fillAmount);
        Assert.False(Get<Image>("Fader").raycastTarget);

        // A reload with consent already saved skips the panel but still starts with the Fader
        // blocking input.
        Do("scene MainManu");
        Assert.False(Active("PrivacyPolicyPanel"));
        Assert.True(Get<Image>("Fader").raycastTarget);
    }

    [Fact]
    public void PlayFillsTheLoadingBarThenLoadsLevelSelection()
    {
        // The scene is still MainManu 49 seconds after Play and is LevelSelection by 50.1 seconds.
        Menu("call ManuManager Play", "wait 49");
        Assert.True(Active("Loading"));
        Assert.Equal("MainManu", Scene);
        Do("wait 1.1");
        Assert.Equal("LevelSelection", Scene);
    }

    [Fact]
    public void VolumeAppliesAtOnceAndOnlySaveKeepsIt()
    {
        // OnVolumeChange applies the slider to AudioListener.volume at once, but HideSettingsPanel
        // leaves the saved 0.5 unchanged.
        Menu("pref Volume 0.5", "call ManuManager OpenSettingsPanel");
        Assert.True(Active("SettingsPanel"));
        Assert.Equal(0.5f, Get<Slider>("VolumeSlider").value);
        Do("set VolumeSlider value 0.2", "call ManuManager OnVolumeChange");
        Assert.Equal(0.2f, AudioListener.volume);
        Do("call ManuManager HideSettingsPanel");
        Assert.False(Active("SettingsPanel"));
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("Volume"));

        // Reopening the panel puts the listener back to the saved 0.5. SaveSettingsAndClose is
        // what stores the new 0.3.
        Do("call ManuManager OpenSettingsPanel");
        Assert.Equal(0.5f, AudioListener.volume);
        Do("set VolumeSlider value 0.3", "call ManuManager SaveSettingsAndClose");
        Assert.False(Active("SettingsPanel"));
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("Volume"));
    }

    [Fact]
    public void LinksOpenAndMoreGamesPanelToggles()
    {
        Menu();
        string printed = Printed("call ManuManager Rate", "call ManuManager MoreGame", "call ManuManager OpenAppLink market://details?id=other");
        Assert.Contains("open market://details?id=game", printed);
        Assert.Contains("open market://search?q=pub:developer", printed);
        Assert.Contains("open market://details?id=other", printed);
        Do("call ManuManager ShowHideMoreGamesPanel true");
        Assert.True(Active("MoreGamesPanel"));
        Do("call ManuManager ShowHideMoreGamesPanel false");
        Assert.False(Active("MoreGamesPanel"));
    }

    [Fact]
    public void PlayerSelectionWrapsAndSavesTheChoice()
    {
        // With Player1 owned and 100 cash, the cash and a cost of 0 show at once. MainMenuPanel
        // stays up for about 1.5 seconds before the carousel opens on Player0.
        Menu("pref PlayerCash 100", "pref Player1 1", "call ManuManager ChangePlayerButton");
        Assert.Equal("100", Text("CashText"));
        Assert.Equal("0", Text("CostText"));
        Assert.True(Active("MainMenuPanel"));
        Do("wait 1.5");
        Assert.False(Active("MainMenuPanel"));
        Assert.True(Active("Player0"));
        Assert.True(Get<Button>("OkButton").interactable);

        // Stepping back from Player0 wraps to Player2, which costs 500 and is not owned. OK is
        // disabled there, and the buy button and cost box appear. Stepping forward wraps back to
        // Player0.
        Do("call ManuManager ShowPreviousPlayer");
        Assert.True(Active("Player2"));
        Assert.False(Active("Player0"));
        Assert.Equal("500", Text("CostText"));
        Assert.False(Get<Button>("OkButton").interactable);
        Assert.True(Active("BuyButton"));
        Assert.True(Active("CostBox"));
        Do("call ManuManager ShowNextPlayer");
        Assert.True(Active("Player0"));
        Assert.False(Active("BuyButton"));

        // Selecting Player1 saves SelectedPlayer 1 and returns to the main menu. Reopening the
        // carousel starts on that player.
        Do("call ManuManager ShowNextPlayer", "call ManuManager SelectPlayer", "wait 1.5");
        Assert.Equal(1, Int("SelectedPlayer"));
        Assert.True(Active("MainMenuPanel"));
        Assert.False(Active("PlayerSelectionPanel"));

        Do("call ManuManager ChangePlayerButton", "wait 1.5");
        Assert.True(Active("Player1"));
        Do("call ManuManager BackFromPlayersButton", "wait 1.5");
        Assert.True(Active("MainMenuPanel"));
        Assert.False(Get<Image>("Fader").raycastTarget);
    }

    [Fact]
    public void BuyingTakesTheCostOnlyWithEnoughCash()
    {
        // Purchase_No closes the panel without charging. Purchase_Yes takes the 250 cash down to
        // 0, so Player1 costs 250.
        Menu("pref PlayerCash 250", "call ManuManager ChangePlayerButton", "wait 1.5", "call ManuManager ShowNextPlayer", "call ManuManager BuyPlayer");
        Assert.True(Active("PurchasePanel"));
        Do("call ManuManager Purchase_No");
        Assert.False(Active("PurchasePanel"));
        Assert.Equal(0, Int("Player1"));

        Do("call ManuManager BuyPlayer", "call ManuManager Purchase_Yes");
        Assert.False(Active("PurchasePanel"));
        Assert.Equal(0, Int("PlayerCash"));
        Assert.Equal(1, Int("Player1"));
        Assert.Equal("0", Text("CashText"));
        Assert.True(Get<Button>("OkButton").interactable);
        Assert.False(Active("BuyButton"));

        // With 0 cash, Player2's cost of 500 opens NotEnoughCashPanel instead of PurchasePanel,
        // and NotEnough_Ok closes it unbought.
        Do("call ManuManager ShowNextPlayer", "call ManuManager BuyPlayer");
        Assert.True(Active("NotEnoughCashPanel"));
        Assert.False(Active("PurchasePanel"));
        Do("call ManuManager NotEnough_Ok");
        Assert.False(Active("NotEnoughCashPanel"));
        Assert.Equal(0, Int("Player2"));
    }

    [Fact]
    public void RewardedVideosAddFiftyCash()
    {
        // Each reward adds 50: first 0 to 50, then 100 through NotEnough_ShowVideo, which also
        // closes the panel.
        Menu("call ManuManager RewardCashAfterAds");
        Assert.Equal(50, Int("PlayerCash"));
        Do("call ManuManager ShowNotEnoughPanel", "call ManuManager NotEnough_ShowVideo");
        Assert.False(Active("NotEnoughCashPanel"));
        Assert.Equal(100, Int("PlayerCash"));
    }
}
