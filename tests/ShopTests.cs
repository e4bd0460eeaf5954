/*
 * Covers the shop: tab panels and the paid tab, ability upgrade rows, buying and switching skins,
 * names and prices taken from the sheet, shop-item mannequins and the Skinner material painter.
 * Each purchase is checked from several sides at once: money on the game manager, per-skin
 * PlayerPrefs keys such as Ability_<name>_skin<n>_level and paidTabBough_<ability>_skin<n>,
 * ability state on the player, row and card UI, and buy events captured by the CloudTests
 * recorder. Most tests seed PlayerPrefs or the balance sheet before Scene.Build and run a frame
 * before acting, because the assertions expect saved state and sheet data to be in place after
 * that first frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AnalyticsPack;
using GameLogic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : SceneTest
{
    /// <summary>
    /// Panel that logs its lifecycle calls, so a test can count how often the shop initializes,
    /// opens and closes it.
    /// </summary>
    public class Panel : ShopPanel
    {
        public List<string> log = new List<string>();
        public override void Initialize() => log.Add("init");
        public override void OnOpen() => log.Add("open");
        public override void OnClose() => log.Add("close");
    }

    /// <summary>
    /// Prefix of the skin keys for the customize-material ability: &lt;n&gt;_bought marks each
    /// owned skin, and selected holds the chosen index.
    /// </summary>
    const string Key = "Customizable_CustomizeMaterialAbility_";

    /// <summary>
    /// Name of the material on the first renderer under c, inactive ones included; the tests
    /// identify the worn skin by this name.
    /// </summary>
    static string Worn(Component c) => c.GetComponentInChildren<Renderer>(true).sharedMaterial.name;

    [Fact]
    public void ShopInitsOnceAndSelectTabOpensOnePanel()
    {
        Scene s = Scene.Build();
        // The recording panel replaces tab 3's panel before the first frame, so it goes through
        // the shop's start-up.
        Panel p = Scene.Make<Panel>("Rec", s.shop.transform);
        p.gameObject.SetActive(false);
        s.shop.tabs[3].panel = p;
        Host.Frame();
        // Across the first frame and this explicit call, the panel is initialized only once.
        s.shop.Initialize();
        Assert.Equal(new[] { "init" }, p.log);
        // Tab 3 is the paid tab, and its ability stays inactive until that tab is bought.
        Assert.Equal(3, s.paidTab.index);
        Assert.False(s.player.GetAbility<WallMoveAbility>().active);
        s.shop.gameObject.SetActive(true);
        // Selecting tab 3 and then tab 1 opens and then closes the recording panel. Only the
        // selected tab's panel is active, and only its button uses the active sprite.
        s.shop.SelectTab(3);
        s.shop.SelectTab(1);
        Assert.Equal(new[] { "init", "open", "close" }, p.log);
        Assert.Equal(1, s.shop.selectedTab);
        Assert.Equal(new[] { false, true, false, false }, s.shop.tabs.Select(t => t.panel.gameObject.activeSelf));
        Assert.Equal(new[] { false, true, false, false }, s.shop.tabs.Select(t => t.button.sprite == s.shop.activeTabSprite));
    }

    [Fact]
    public void PaidTabBuyScreenBuysOrClosesBack()
    {
        PlayerPrefs.SetInt("money", 600);
        Scene s = Scene.Build();
        Host.Frame();
        s.shop.gameObject.SetActive(true);
        s.shop.SelectTab(1);
        // Selecting the unbought paid tab switches to tab 3 and opens the buy screen priced at
        // 500; closing the screen goes back to the previously selected tab, here 1.
        s.paidTab.Select();
        Assert.Equal(3, s.shop.selectedTab);
        Assert.True(s.buyTabScreen.gameObject.activeSelf);
        Assert.Equal("500", s.buyTabScreen.priceText.text);
        s.buyTabScreen.Close();
        Assert.False(s.buyTabScreen.gameObject.activeSelf);
        Assert.Equal(1, s.shop.selectedTab);
        s.paidTab.Select();
        // Buying takes 500 of the 600, hides the lock, activates WallMoveAbility and saves the
        // purchase under skin 0's key.
        s.buyTabScreen.Buy();
        Assert.Equal(100, s.gameManager.money);
        Assert.False(s.paidTab.lockIcon.activeSelf);
        Assert.True(s.player.GetAbility<WallMoveAbility>().active);
        Assert.Equal(1, PlayerPrefs.GetInt("paidTabBough_WallMoveAbility_skin0"));
        // Once the tab is bought, selecting it again no longer opens the buy screen.
        s.shop.SelectTab(0);
        s.shop.SelectTab(3);
        Assert.False(s.buyTabScreen.gameObject.activeSelf);
    }

    [Fact]
    public void UpgradePaysRefillsReportsAndSaves()
    {
        PlayerPrefs.SetInt("money", 300);
        Scene s = Scene.Build();
        // The CloudTests recorder collects the buy_upgrade events checked at the end.
        var rec = s.analytics.gameObject.AddComponent<CloudTests.Rec>();
        Host.Frame();
        Health h = s.player.GetAbility<Health>();
        Assert.Same(h, s.healthRow.ability);
        Assert.False(s.player.GetAbility<WaterSurfAbility>().active);
        s.shop.gameObject.SetActive(true);
        s.shop.SelectTab(1);
        // The health row has one segment per level, three here; its first price is 50 and the next
        // is 100.
        Image[] segments = s.healthRow.bar.GetComponentsInChildren<Image>();
        Assert.Equal(3, segments.Length);
        Assert.Equal("50", s.healthRow.priceText.text);
        // Starting from 10, the health value is 110 after the upgrade.
        h.Value = 10;
        s.healthRow.Upgrade();
        Assert.Equal(110, h.Value);
        // 50 is paid, level 1 is saved for skin 0, the price moves to 100, and the first segment
        // turns white while the other two stay gray.
        Assert.Equal(250, s.gameManager.money);
        Assert.Equal(1, PlayerPrefs.GetInt("Ability_Health_skin0_level"));
        Assert.Equal("100", s.healthRow.priceText.text);
        Assert.Equal(new[] { Color.white, Color.gray, Color.gray }, segments.Select(i => i.color));
        // The first abilities-shop row costs 200 here (250 down to 50). The parameter values of
        // both buy_upgrade events are flattened in order: 1, 1, 0.1 and then 2, 1, 0.2.
        s.abilitiesShop.upgradableAbilities[0].Upgrade();
        Assert.Equal(50, s.gameManager.money);
        Assert.Equal(new object[] { 1, 1, 0.1f, 2, 1, 0.2f }, rec.got.Where(e => e.name == "buy_upgrade").SelectMany(e => e.parameters.Values));
    }

    [Fact]
    public void SkinBonusOnceAndNoUpgradeAtCapOrUnownedSkin()
    {
        PlayerPrefs.SetInt("money", 1000);
        PlayerPrefs.SetInt("Ability_Health_skin0_level", 1);
        PlayerPrefs.SetInt("Ability_SuperAttackAbility_skin0_level", 2);
        Scene s = Scene.Build();
        // baseUpgrade and skin 0's value range of 1 to 3 are set before the first frame, and with
        // them the stored health level of 1 reads as level 2, priced at 150.
        s.statsShop.baseUpgrade = true;
        s.skinsShop.skins[0].minValue = 1;
        s.skinsShop.skins[0].maxValue = 3;
        Host.Frame();
        Health h = s.player.GetAbility<Health>();
        Assert.Equal(2, h.level);
        s.shop.gameObject.SetActive(true);
        s.shop.SelectTab(1);
        Assert.Equal(2, h.level);
        Assert.Equal("150", s.healthRow.priceText.text);
        // This upgrade saves 2 and reaches level 3, the skin's maxValue, so the buy button is
        // hidden and a second Upgrade changes nothing.
        s.healthRow.Upgrade();
        Assert.Equal(2, PlayerPrefs.GetInt("Ability_Health_skin0_level"));
        Assert.False(s.healthRow.buyButton.activeSelf);
        s.healthRow.Upgrade();
        UpgradableAbility attack = s.abilitiesShop.upgradableAbilities[0], satiety = s.statsShop.upgradableAbilities[1];
        // The attack row, stored at level 2, shows neither its button nor its price, and its
        // Upgrade is ignored.
        s.shop.SelectTab(2);
        Assert.False(attack.buyButton.activeSelf);
        Assert.False(attack.priceText.gameObject.activeSelf);
        attack.Upgrade();
        // With skin 0 marked unbought the satiety upgrade is refused, so only the 150 health
        // upgrade was paid: 1000 down to 850.
        s.skinsShop.skins[0].bought = false;
        satiety.Upgrade();
        Assert.Equal(new[] { 3, 2, 1 }, new[] { h.level, attack.ability.level, satiety.ability.level });
        Assert.Equal(850, s.gameManager.money);
    }

    [Fact]
    public void SwitchingSkinsReloadsLevelsAndPaidTabSavedPerSkin()
    {
        PlayerPrefs.SetInt("money", 150);
        // Skin 1 is stored as owned, with its own health level, paid tab and water-surf purchase;
        // skin 0 has none of these.
        PlayerPrefs.SetInt(Key + "1_bought", 1);
        PlayerPrefs.SetInt("Ability_Health_skin1_level", 2);
        PlayerPrefs.SetInt("paidTabBough_WallMoveAbility_skin1", 1);
        PlayerPrefs.SetInt("Ability_WaterSurfAbility_skin1_bought", 1);
        Scene s = Scene.Build();
        Host.Frame();
        Health h = s.player.GetAbility<Health>();
        Assert.Equal(0, h.level);
        Assert.False(s.paidTab.bought);
        // SelectSkin reloads the ability levels and the paid-tab state from the new skin's keys.
        s.skinsShop.SelectSkin(1);
        Assert.Equal(2, h.level);
        Assert.True(s.paidTab.bought);
        s.shop.gameObject.SetActive(true);
        s.shop.SelectTab(2);
        Assert.True(s.waterSurfEntry.ability.active);
        // At level 2 the price is 150, exactly the balance, and the upgrade saves 3 under the
        // skin1 key. Switching back to skin 0 shows level 0 and an unbought paid tab again.
        s.healthRow.Upgrade();
        Assert.Equal(3, PlayerPrefs.GetInt("Ability_Health_skin1_level"));
        s.skinsShop.SelectSkin(0);
        Assert.Equal(0, h.level);
        Assert.False(s.paidTab.bought);
    }

    [Fact]
    public void RowsTakeNamesAndPricesFromSheet()
    {
        // The bundled balance.json has its 50;100;150 price list cut to 5;6 and is written under
        // persistentDataPath, so loading the balance id reads the changed book.
        string book = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "balance.json")).Replace("50;100;150", "5;6");
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "balance.json"), book);
        GameManager.balanceSheetId = "balance";
        Scene s = Scene.Build();
        Host.Frame();
        // Row names come from the sheet, the price list becomes 5 and 6, and only two level
        // segments stay active, one per price.
        Assert.Equal(new[] { "Health", "Satiety" }, s.statsShop.upgradableAbilities.Select(r => r.nameText.text));
        Assert.Equal(new[] { 5, 6 }, s.healthRow.levelsPrices);
        Assert.Equal(2, s.healthRow.bar.GetComponentsInChildren<Image>(true).Count(i => i.gameObject.activeSelf));
    }

    [Fact]
    public void SelectSkinBuysSelectsAndShowsEverywhere()
    {
        PlayerPrefs.SetInt("money", 150);
        Scene s = Scene.Build();
        var rec = s.analytics.gameObject.AddComponent<CloudTests.Rec>();
        // An extra shop item under the paid tab's panel stands for another card that must follow
        // the selected skin.
        ShopItem other = Scene.Make<ShopItem>("AgeCard", s.shop.tabs[3].panel.transform);
        other.skinImage = Scene.Make<RawImage>("Image", other.transform);
        other.camera = Scene.Make<Camera>("Camera", other.transform);
        other.mannequinTarget = other.transform;
        // customize is cleared so the shop must find the component on the player during start-up.
        s.skinsShop.customize = null;
        Host.Frame();
        Assert.Same(s.player.GetComponentInChildren<CustomizeMaterialAbility>(), s.skinsShop.customize);
        List<int> changes = new List<int>();
        s.skinsShop.ChangeSkinEvent += i => changes.Add(i);
        SkinShopItem[] cards = s.skinsShop.GetComponentsInChildren<SkinShopItem>(true).OrderBy(c => c.index).ToArray();
        // Each of the three skin cards renders to its own texture.
        Assert.Equal(3, cards.Select(c => c.skinImage.texture).Distinct().Count());
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(s.skinsShop.skins[i].name, cards[i].skinName.text);
            Assert.Equal(s.skinsShop.skins[i].name, Worn(cards[i].mannequin));
        }
        // Clicking card 1 buys Arctic for 100 of the 150, selects and saves it, dresses both the
        // player and the other mannequin, sends buy_item with values 1 and 2, raises
        // ChangeSkinEvent with 1 and labels that card SELECTED.
        cards[1].OnClick();
        Assert.Equal(1, s.skinsShop.selectedSkin);
        Assert.Equal(50, s.gameManager.money);
        Assert.Equal("Arctic", Worn(s.player));
        Assert.Equal("Arctic", Worn(other.mannequin));
        Assert.Equal(new[] { 1, 1 }, new[] { PlayerPrefs.GetInt(Key + "selected"), PlayerPrefs.GetInt(Key + "1_bought") });
        Ev buy = Assert.Single(rec.got, e => e.name == "buy_item");
        Assert.Equal(new object[] { 1, 2 }, buy.parameters.Values);
        Assert.Contains(1, changes);
        Assert.Equal(new[] { "SELECT", "SELECTED", "SELECT" }, cards.Select(c => c.stateText.text));
        // Selecting a skin that is already owned costs nothing, and Fox is worn again everywhere.
        s.skinsShop.SelectSkin(0);
        Assert.Equal(new[] { "Fox", "Fox" }, new[] { Worn(s.player), Worn(other.mannequin) });
        s.shop.gameObject.SetActive(true);
        // Console output is captured around one frame in which key 1 is pressed with the shop
        // open; the expected line names the AgeCard item as getting a skin update.
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        Host.PressKey(KeyCode.Alpha1);
        Host.Frame();
        Console.SetOut(console);
        Assert.Contains("Обновление шкурки для AgeCard", log.ToString());
    }

    [Fact]
    public void SavedSkinsLoadAndChangeSkinWraps()
    {
        // With skin 2 stored as owned and selected, it loads as the selection; skin 0 counts as
        // owned without any key.
        PlayerPrefs.SetInt(Key + "2_bought", 1);
        PlayerPrefs.SetInt(Key + "selected", 2);
        Scene s = Scene.Build();
        Host.Frame();
        SkinsShop shop = s.skinsShop;
        SkinShopItem card = shop.templateSkin;
        Assert.Equal(2, shop.selectedSkin);
        Assert.Equal(new[] { true, false, true }, shop.skins.Select(k => k.bought));
        Assert.Equal("Shadow", Worn(s.player));
        // ChangeSkin steps the template card from index 0. A step of +1 previews Arctic, which is
        // unowned, with price 100 and no state label, and the selection stays 2.
        shop.ChangeSkin(1);
        Assert.Equal(2, shop.selectedSkin);
        Assert.Equal("Arctic", card.skinName.text);
        Assert.Equal("Arctic", Worn(card.mannequin));
        Assert.Equal("100", card.priceText.text);
        Assert.False(card.stateText.gameObject.activeSelf);
        // Two more steps reach Shadow and then wrap to Fox; any owned skin the card lands on is
        // also selected and saved, so the selection ends at 0.
        shop.ChangeSkin(1);
        shop.ChangeSkin(1);
        Assert.Equal(0, shop.selectedSkin);
        Assert.Equal(0, PlayerPrefs.GetInt(Key + "selected"));
        Assert.Equal("Fox", Worn(s.player));
        // Stepping -1 from 0 wraps to the last skin, 2, which is owned and so selected.
        shop.ChangeSkin(-1);
        Assert.Equal(2, shop.selectedSkin);
        Assert.Equal("Shadow", Worn(s.player));
    }

    [Fact]
    public void SkinsFromSheetOnlyWhenCountMatches()
    {
        // In the tuned scene the sheet's row gives Arctic a new description, price and value
        // range.
        Scene s = BuildTuned();
        Skin arctic = s.skinsShop.skins[1];
        Assert.Equal(("Arctic", "White fur", 50, 1, 4), (arctic.name, arctic.description, arctic.price, arctic.minValue, arctic.maxValue));
        Host.Reset();
        // A sheet with two skins, against three defined ones, is ignored, and the built-in names
        // stay.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "two.json"), "{\"Skins\":[{\"name\":\"A\"},{\"name\":\"B\"}]}");
        GameManager.balanceSheetId = "two";
        s = Scene.Build();
        Host.Frame();
        Assert.Equal(new[] { "Fox", "Arctic", "Shadow" }, s.skinsShop.skins.Select(k => k.name));
    }

    [Fact]
    public void TooLittleMoneyChangesNothing()
    {
        PlayerPrefs.SetInt("money", 30);
        Scene s = Scene.Build();
        var rec = s.analytics.gameObject.AddComponent<CloudTests.Rec>();
        Host.Frame();
        s.shop.gameObject.SetActive(true);
        s.shop.SelectTab(1);
        s.healthRow.Upgrade();
        s.skinsShop.SelectSkin(1);
        s.shop.SelectTab(3);
        s.buyTabScreen.Buy();
        // With only 30 money every purchase path is refused. No money moves, no level, skin or
        // paid-tab key is written (the -1 default comes back), no buy event is sent, and the buy
        // screen stays open.
        Assert.Equal(30, s.gameManager.money);
        Assert.Equal(0, s.healthRow.ability.level);
        Assert.Equal(0, s.skinsShop.selectedSkin);
        Assert.False(s.skinsShop.skins[1].bought);
        Assert.Equal("Fox", Worn(s.player));
        Assert.True(s.buyTabScreen.gameObject.activeSelf);
        Assert.DoesNotContain(rec.got, e => e.name.StartsWith("buy"));
        Assert.Equal(-1, PlayerPrefs.GetInt("Ability_Health_skin0_level", -1));
        Assert.Equal(-1, PlayerPrefs.GetInt("paidTabBough_WallMoveAbility_skin0", -1));
    }

    [Fact]
    public void ShopItemMakesMannequinAndChecksIt()
    {
        Scene s = Scene.Build();
        GameObject box = new GameObject("Box");
        box.SetActive(false);
        ShopItem item = Scene.Make<ShopItem>("Item", box.transform);
        item.skinImage = Scene.Make<RawImage>("Image", item.transform);
        item.camera = Scene.Make<Camera>("Camera", item.transform);
        item.mannequinTarget = item.transform;
        // InitializeEvent reports true when the item creates its mannequin on activation, and the
        // item's RawImage then shows that mannequin's texture.
        bool? made = null;
        item.InitializeEvent += m => made = m;
        box.SetActive(true);
        Assert.True(made);
        Mannequin m = item.mannequin;
        Assert.Same(m.texture, item.skinImage.texture);
        // With the reference cleared but the old child still present, CheckMannequins must not
        // create a second mannequin.
        item.mannequin = null;
        item.CheckMannequins();
        Host.Frame();
        Assert.Single(item.GetComponentsInChildren<Mannequin>(true));
        // Once the destroyed mannequin is gone after the frame, CheckMannequins builds exactly one
        // new one.
        UnityEngine.Object.Destroy(m.gameObject);
        Host.Frame();
        item.CheckMannequins();
        Assert.NotNull(item.mannequin);
        Assert.Single(item.GetComponentsInChildren<Mannequin>(true));
    }

    [Fact]
    public void SkinnerPaintsFiveFramesAfterEnable()
    {
        Material[] m = { new Material { name = "A" }, new Material { name = "B" }, new Material { name = "C" } };
        GameObject box = new GameObject("Box");
        box.SetActive(false);
        Skinner skinner = box.AddComponent<Skinner>();
        skinner.materials = m;
        Renderer r0 = Scene.Make<Renderer>("R0", box.transform), r1 = Scene.Make<Renderer>("R1", box.transform);
        box.SetActive(true);
        // Skinner waits before painting: after 4 frames the renderers are still unpainted, and on
        // the fifth each renderer gets the material at its own index.
        Host.Frames(4);
        Assert.Null(r0.sharedMaterial);
        Host.Frame();
        Assert.Equal(new[] { m[0], m[1] }, new[] { r0.sharedMaterial, r1.sharedMaterial });
        // With paintCurrent set, re-enabling repaints after five frames, and every renderer gets
        // the material at the saved selected index, here 2.
        PlayerPrefs.SetInt(Key + "selected", 2);
        skinner.paintCurrent = true;
        box.SetActive(false);
        box.SetActive(true);
        Host.Frames(5);
        Assert.Equal(new[] { m[2], m[2] }, new[] { r0.sharedMaterial, r1.sharedMaterial });
    }
}
