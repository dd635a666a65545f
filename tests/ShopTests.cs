/*
 * Drives the shop menu through host taps and reads the results back from the screen dump as
 * trimmed lines. Lines and Line pick dump lines by prefix. An item line shows its price, skin and
 * name, plus a trailing note when it is not interactable, and Line also demands exactly one match.
 * OpenShop sets the coin balance before opening the shop, so each test controls what is
 * affordable. Purchases are checked on the observer's coins, on the character infos, and after
 * Boot for what survives.
 */
using System;
using System.Linq;
using Xunit;

public class ShopTests : GameTest
{
    static GamePlayObserver Observer => GamePlayObserver.Instance;

    /// <summary>
    /// Find returns null for an unknown name, and the caller then fails on the member access.
    /// </summary>
    static PlayableCharacterInfo Info(string name) => GameManager.Instance.playableCharacterInfos.Find(x => x.name == name);

    // The screen's lines that start with prefix, trimmed.
    string[] Lines(string prefix) => Screen.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith(prefix)).ToArray();

    /// <summary>
    /// Single fails the test when the prefix matches no line or several lines.
    /// </summary>
    string Line(string prefix) => Lines(prefix).Single();

    void OpenShop(int coins)
    {
        Observer.Coins.Value = coins;
        Run("tap ShopButton", "wait 1");
    }

    [Fact]
    public void CharactersTabBuysACharacterAndPlaysARunWithIt()
    {
        OpenShop(1200);
        // Unowned items show their price; the currently selected item is listed as not
        // interactable.
        Assert.Equal(new[] { "[CharacterItem] (skin 00) Alesta (not interactable)", "[CharacterItem] 500 (skin 00) Deniz", "[CharacterItem] 1000 (skin 00) Mavi" }, Lines("[CharacterItem]"));
        Assert.Equal("[ActionButton] Play", Line("[ActionButton]"));

        // The number after the command picks the item by position, here the second character.
        Run("tap CharacterItem 2");
        Assert.Equal("TitleText: Deniz", Line("TitleText"));
        Assert.Equal("[ActionButton] 500", Line("[ActionButton]"));
        Run("tap ActionButton");
        Assert.Equal("MessageText: Are you sure?", Line("MessageText"));
        Run("tap YesButton", "wait 0.5");
        // 1200 - 500 leaves 700.
        Assert.Equal(700, Observer.Coins.Value);
        Assert.True(Info("Deniz").isOwned);
        Assert.Empty(Lines("MessageText"));
        Assert.Equal("[ActionButton] Play", Line("[ActionButton]"));
        Assert.Equal("[CharacterItem] (skin 00) Deniz (not interactable)", Lines("[CharacterItem]")[1]);

        // The Play action starts a run with the shown character and closes the shop.
        Run("tap ActionButton", "wait 8");
        Assert.Equal(PlayableCharacter.Deniz, GameManager.Instance.ActiveCharacter);
        Assert.Equal(PlayableCharacter.Deniz, Player.playableCharacter);
        Assert.Equal(GameState.InGame, GameManager.Instance.CurrentGameState.Value);
        Assert.Empty(Lines("ShopMenu"));
    }

    [Fact]
    public void CostumesTabBuysAndEquipsASkinThatShowsOnPortraitsAndTheNextRun()
    {
        OpenShop(1000);
        Run("tap CostumesTabButton", "wait 0.5");
        Assert.Equal(new[] { "[CostumeItem] (skin 00) Alesta (not interactable)", "[CostumeItem] 300 (skin 01) Alesta", "[CostumeItem] 600 (skin 02) Alesta" }, Lines("[CostumeItem]"));
        // Only the default skin is owned and it is already equipped, so Equip is off.
        Assert.Equal("[ActionButton] Equip (not interactable)", Line("[ActionButton]"));

        Run("tap CostumeItem 2");
        Assert.Equal("[ActionButton] 300", Line("[ActionButton]"));
        Run("tap ActionButton", "tap YesButton");
        Assert.Equal(700, Observer.Coins.Value);
        // The owned-costume counter counts bought skins, starting from zero here.
        Assert.Equal(1, Observer.TotalOwnedCostumeCount.Value);
        Assert.True(Info("Alesta").skinInfos[1].isOwned);
        Assert.Equal("[ActionButton] Equip", Line("[ActionButton]"));
        Run("tap ActionButton");
        Assert.Equal("01", Info("Alesta").ActiveSkin);
        Assert.Equal("[ActionButton] Equip (not interactable)", Line("[ActionButton]"));

        Run("tap CharactersTabButton", "wait 0.5");
        Assert.Equal("[CharacterItem] (skin 01) Alesta (not interactable)", Lines("[CharacterItem]")[0]);
        // The equipped skin shows on the character list and on the portrait as well, not only in
        // the costumes tab.
        Assert.Equal("portrait: (skin 01) Alesta", Line("portrait"));
        Run("tap ActionButton", "wait 8");
        Assert.Equal("01", Player.PlayerSkinController.Skin);
    }

    [Fact]
    public void CoinLabelFollowsTheBalanceAndBackAndOptionsSaveAndLeave()
    {
        OpenShop(1234);
        Assert.Equal("CoinsText: 1234", Line("CoinsText"));
        Observer.Coins.Value = 99;
        // The label follows balance changes without any tap.
        Assert.Equal("CoinsText: 99", Line("CoinsText"));

        Run("tap BackButton", "wait 1");
        Assert.Empty(Lines("ShopMenu"));
        Assert.Single(Lines("MainMenu"));
        // Boot after Back restores 99, so leaving the shop saved the balance.
        Boot();
        Assert.Equal(99, Observer.Coins.Value);

        OpenShop(55);
        Run("tap OptionsButton", "wait 1");
        Assert.Empty(Lines("ShopMenu"));
        Assert.Single(Lines("OptionsMenu"));
        Boot();
        Assert.Equal(55, Observer.Coins.Value);
    }

    [Theory]
    [InlineData(499, false)]
    [InlineData(500, true)]
    public void BuyButtonIsOnOnlyWhenCoinsCoverThePrice(int coins, bool on)
    {
        OpenShop(coins);
        Run("tap CharacterItem 2");
        // 499 is one short of the 500 price, so the button is off and the taps below change
        // nothing.
        Assert.Equal("[ActionButton] 500" + (on ? "" : " (not interactable)"), Line("[ActionButton]"));
        Run("tap ActionButton", "tap YesButton");
        // At exactly 500 the purchase goes through and leaves zero.
        Assert.Equal(on ? 0 : coins, Observer.Coins.Value);
        Assert.Equal(on, Info("Deniz").isOwned);
    }

    [Fact]
    public void NoOnTheDialogKeepsCoinsAndOwnership()
    {
        OpenShop(1000);
        Run("tap CharacterItem 2", "tap ActionButton", "tap NoButton");
        Assert.Empty(Lines("MessageText"));
        Assert.Equal(1000, Observer.Coins.Value);
        Assert.False(Info("Deniz").isOwned);
        Run("tap CostumesTabButton", "wait 0.5", "tap CharactersTabButton", "wait 0.5");
        // Re-entering the tab still offers the price, so No left the character unowned.
        Assert.Equal("[ActionButton] 500", Line("[ActionButton]"));
    }

    [Fact]
    public void ADialogShownFromAnAnswerStaysUntilItIsAnsweredItself()
    {
        var dialog = PromptDialogController.Instance;
        int done = 0;
        // The Yes handler opens a second dialog, which must replace the question rather than close
        // with it; its last callback runs only on OK.
        dialog.Show("Sure?", DialogType.Question, () => dialog.Show("Bought", DialogType.Information, null, null, () => done++));
        Run("tap YesButton");
        Assert.Equal("MessageText: Bought", Line("MessageText"));
        Assert.Equal(0, done);
        Run("tap OkButton");
        Assert.Empty(Lines("MessageText"));
        Assert.Equal(1, done);

        // The same holds on the No path; the follow-up is an information dialog, so it shows an OK
        // button.
        dialog.Show("Sure?", DialogType.Question, null, () => dialog.Show("Kept", DialogType.Information));
        Run("tap NoButton");
        Assert.Equal("MessageText: Kept", Line("MessageText"));
        Assert.Equal("[OkButton] OK", Line("[OkButton]"));
    }

    [Fact]
    public void CostumesFollowTheShownCharacterAndSellOnlyOnceItIsOwned()
    {
        OpenShop(5000);
        Run("tap CharacterItem 2", "tap CostumesTabButton", "wait 0.5");
        Assert.Equal(new[] { "[CostumeItem] (skin 00) Deniz (not interactable)", "[CostumeItem] 300 (skin 01) Deniz" }, Lines("[CostumeItem]"));
        Run("tap CostumeItem 2");
        // An unowned character's skins cannot be bought, even with enough coins.
        Assert.Equal("[ActionButton] 300 (not interactable)", Line("[ActionButton]"));

        Run("tap CharactersTabButton", "wait 0.5");
        Assert.Equal("TitleText: Deniz", Line("TitleText"));
        // The costume items are gone once the characters tab is showing.
        Assert.Empty(Lines("[CostumeItem]"));
        Run("tap ActionButton", "tap YesButton", "tap CostumesTabButton", "wait 0.5", "tap CostumeItem 2");
        Assert.Equal("[ActionButton] 300", Line("[ActionButton]"));
    }

    [Fact]
    public void PurchasesAndChoicesSurviveAKilledGame()
    {
        OpenShop(2000);
        // Buys and equips the first character's third skin, then buys the second character.
        Run("tap CostumesTabButton", "wait 0.5", "tap CostumeItem 3", "tap ActionButton", "tap YesButton", "tap ActionButton");
        Run("tap CharactersTabButton", "wait 0.5", "tap CharacterItem 2", "tap ActionButton", "tap YesButton");
        int coins = Observer.Coins.Value;
        Run("tap ActionButton", "wait 8");
        Assert.Equal(PlayableCharacter.Deniz, Player.playableCharacter);
        Boot();
        Assert.Equal(coins, Observer.Coins.Value);
        Assert.Equal(1, Observer.TotalOwnedCostumeCount.Value);
        Assert.Equal(PlayableCharacter.Deniz, GameManager.Instance.ActiveCharacter);
        Assert.True(Info("Deniz").isOwned);
        Assert.True(Info("Alesta").skinInfos[2].isOwned);
        Assert.Equal("02", Info("Alesta").ActiveSkin);
        Run("tap ShopButton", "wait 1");
        // After the kill, the first character shows its equipped skin 02 and can be selected
        // again, since the second character is the active one.
        Assert.Equal(new[] { "[CharacterItem] (skin 02) Alesta", "[CharacterItem] (skin 00) Deniz (not interactable)", "[CharacterItem] 1000 (skin 00) Mavi" }, Lines("[CharacterItem]"));
        Run("tap CharacterItem 1", "tap CostumesTabButton", "wait 0.5");
        Assert.Equal("[CostumeItem] (skin 02) Alesta (not interactable)", Lines("[CostumeItem]")[2]);
        Assert.Equal("[ActionButton] Equip (not interactable)", Line("[ActionButton]"));
    }
}
