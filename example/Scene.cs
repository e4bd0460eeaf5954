/*
 * Builds the whole test scene in code under one root GameObject and links every component to the
 * others it needs before any script wakes. Build runs the UI, player, world and shop builders in
 * that order, and the order matters: the shop builder looks up components on the player. Every
 * object comes from Make, which parents a new GameObject and adds one component. The public fields
 * keep the objects Program drives or reads back.
 */
using System.Collections.Generic;
using AnalyticsPack;
using GameLogic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game scene as a scene file would hold it, built in code: it is built inactive and then
/// activated, as a scene load does. The fields are the objects a player or the host touches.
/// </summary>
public class Scene
{
    public GameObject root;
    public GameManager gameManager;
    public UIController ui;
    public Analytics analytics;
    public AdsControl ads;
    public Tutorial tutorial;

    public ShopController shop;
    public SkinsShop skinsShop;
    public AbilitiesShop statsShop;
    public AbilitiesShop abilitiesShop;
    public BuyTabScreen buyTabScreen;
    public PaidTab paidTab;
    public UpgradableAbility healthRow;
    public BuyableAbility waterSurfEntry;

    public Player player;
    public Collider playerTrigger;
    public Bot enemy;
    public Collider home;
    public Collider water;
    public Collider wall;

    /// <summary>
    /// The parent is set before AddComponent, so a component added under the inactive root sees an
    /// inactive hierarchy and its script does not wake yet. Adding first would run it on a
    /// parentless, active object.
    /// </summary>
    public static T Make<T>(string name, Transform parent) where T : Component
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = parent;
        return obj.AddComponent<T>();
    }

    static Text MakeText(string name, Transform parent)
    {
        return Make<Text>(name, parent);
    }

    /// <summary>
    /// Every ability gets refreshTime 0.5 here, before the scene is activated.
    /// </summary>
    static T MakeAbility<T>(string name, Transform parent) where T : Ability
    {
        T ability = Make<T>(name, parent);
        ability.refreshTime = 0.5f;
        return ability;
    }

    public static Scene Build()
    {
        Scene s = new Scene();
        s.root = new GameObject("Scene");
        // Inactive from the start so that none of the scripts added below wakes before the
        // references it reads are filled in.
        s.root.SetActive(false);
        Transform r = s.root.transform;

        s.gameManager = Make<GameManager>("GameManager", r);
        s.BuildUI(r);
        s.analytics = Make<Analytics>("Analytics", r);
        s.analytics.gameObject.AddComponent<LogAnalytics>();
        s.analytics.gameObject.AddComponent<AnalyticsGameAdapter>();
        s.ads = Make<AdsControl>("AdsControl", r);
        s.BuildPlayer(r);
        s.BuildWorld(r);
        // BuildShop must come after BuildPlayer: it looks up the player's CustomizeMaterialAbility
        // and WaterSurfAbility.
        s.BuildShop(r);

        s.tutorial = Make<Tutorial>("Tutorial", r);
        // The tutorial object is switched off on its own, so activating the root leaves it hidden.
        s.tutorial.gameObject.SetActive(false);
        s.tutorial.panels = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            s.tutorial.panels[i] = new GameObject("Panel" + i);
            s.tutorial.panels[i].transform.parent = s.tutorial.transform;
        }
        // GameManager gets its tutorial and shop references before the root is activated, when its
        // scripts first wake.
        s.gameManager.tutorial = s.tutorial;
        s.gameManager.shopController = s.shop;

        s.root.SetActive(true);
        return s;
    }

    void BuildUI(Transform r)
    {
        ui = Make<UIController>("UI", r);
        Transform t = ui.transform;
        ui.moneyCounters = new[] { MakeText("Money", t), MakeText("ShopMoney", t) };
        // Adding an Image makes FadeScreen's transform a RectTransform. Its colour starts fully
        // transparent (alpha 0), which Program reads back after sleep.
        ui.fadeScreen = Make<Image>("FadeScreen", t);
        ui.fadeScreen.color = Color.clear;
        ui.damageFader = Make<Image>("DamageFader", t);
        ui.progressBarIcon = Make<Image>("ProgressIcon", t);
        ui.progressBar = MakeBar("ProgressBar", t);
        // The single progress bar and the template bar start hidden; the template also gets a
        // Timer text.
        ui.progressBar.gameObject.SetActive(false);
        ui.progressBarsContainer = Make<LayoutGroup>("ProgressBars", t);
        ui.templateProgressBar = MakeBar("TemplateBar", t);
        ui.templateProgressBar.timer = MakeText("Timer", ui.templateProgressBar.transform);
        ui.templateProgressBar.gameObject.SetActive(false);
        ui.statsLayout = Make<LayoutGroup>("Stats", t);
    }

    static StatBar MakeBar(string name, Transform parent)
    {
        StatBar bar = Make<StatBar>(name, parent);
        bar.bar = Make<Image>("Fill", bar.transform);
        // The Fill image is given a 200 by 20 size; it has a rectTransform because an Image is a
        // Graphic.
        bar.bar.rectTransform.sizeDelta = new Vector2(200, 20);
        bar.fader = Make<Image>("Fader", bar.transform);
        return bar;
    }

    void BuildPlayer(Transform r)
    {
        player = Make<Player>("Player", r);
        Transform p = player.transform;
        player.gameObject.AddComponent<Rigidbody>();
        player.gameObject.AddComponent<BoxCollider>();
        player.gameObject.AddComponent<AnalyticsParamsUpdater>();
        player.useCloudData = true;
        player.side = Animal.Side.Ally;
        player.transform.position = new Vector3(0, 1, 0);

        // Model is a child holding an Animator and a Renderer whose bounds are centred on the
        // model with size 1 by 1 by 2.
        Animator model = Make<Animator>("Model", p);
        model.gameObject.AddComponent<Renderer>().bounds = new Bounds(Vector3.zero, new Vector3(1, 1, 2));
        CustomizeMaterialAbility skin = model.gameObject.AddComponent<CustomizeMaterialAbility>();
        // The three material names follow the same order as the skins in BuildShop: Fox, Arctic,
        // Shadow.
        skin.materials = new[] { new Material { name = "Fox" }, new Material { name = "Arctic" }, new Material { name = "Shadow" } };

        MakeAbility<Health>("Health", p);
        MakeAbility<Satiety>("Satiety", p);
        MakeAbility<WaterStat>("WaterStat", p);
        MakeAbility<Endurance>("Endurance", p);
        MakeAbility<Sleepinness>("Sleepinness", p);
        MakeAbility<MoveAbility>("Move", p);
        MakeAbility<AttackAbility>("Attack", p);
        MakeAbility<GetAllysAbility>("Allies", p);
        MakeAbility<GetChildsAbility>("Childs", p);
        WaterSurfAbility surf = MakeAbility<WaterSurfAbility>("WaterSurf", p);
        // The bit of the Water layer, the layer BuildWorld puts the water collider on.
        surf.layerMask = 1 << LayerMask.NameToLayer("Water");
        WallMoveAbility wallMove = MakeAbility<WallMoveAbility>("WallMove", p);
        // Mask 1 is layer 0, which the Wall keeps since BuildWorld never sets its layer.
        wallMove.raycastMask = 1;
        wallMove.buttonFall = Make<Image>("FallButton", p).gameObject;

        PlayerTriggerCollider trigger = Make<PlayerTriggerCollider>("Trigger", p);
        // One trigger collider is shared by the super attack and the sleep ability; Program
        // reports colliders entering it.
        playerTrigger = trigger.gameObject.AddComponent<BoxCollider>();
        playerTrigger.isTrigger = true;

        SuperAttackAbility superAttack = MakeAbility<SuperAttackAbility>("SuperAttack", p);
        superAttack.triggerCollider = trigger;
        superAttack.button = Make<Image>("SuperAttackButton", p);
        superAttack.buttonCoolDown = superAttack.button.gameObject.AddComponent<ButtonCoolDown>();

        SleepAbility sleep = MakeAbility<SleepAbility>("Sleep", p);
        sleep.triggerCollider = trigger;
        sleep.button = Make<Image>("SleepButton", p);
        sleep.sleepSprite = new Sprite();
    }

    void BuildWorld(Transform r)
    {
        enemy = Make<Bot>("Wolf", r);
        enemy.useCloudData = true;
        // The wolf is an enemy two units ahead of the player along z, at (0, 1, 2) against the
        // player's (0, 1, 0).
        enemy.side = Animal.Side.Enemie;
        enemy.gameObject.AddComponent<Rigidbody>();
        enemy.gameObject.AddComponent<BoxCollider>();
        enemy.transform.position = new Vector3(0, 1, 2);
        Make<Animator>("Model", enemy.transform).gameObject.AddComponent<Renderer>();
        MakeAbility<Health>("Health", enemy.transform);
        MakeAbility<AgressiveAbility>("Agressive", enemy.transform);
        MakeAbility<BossAbility>("Boss", enemy.transform);
        enemy.mapMark = new GameObject("WolfMark");
        enemy.mapMark.transform.parent = r;

        home = Make<BoxCollider>("Home", r);
        home.isTrigger = true;
        home.gameObject.tag = "Home";
        home.transform.position = new Vector3(-10, 0, 0);

        water = Make<BoxCollider>("Water", r);
        water.gameObject.layer = LayerMask.NameToLayer("Water");
        // Centre y -0.5 and height 1 put the water's top face at y 0; it spans x 15 to 25 and z -5
        // to 5.
        water.transform.position = new Vector3(20, -0.5f, 0);
        ((BoxCollider)water).size = new Vector3(10, 1, 10);

        wall = Make<BoxCollider>("Wall", r);
        // With size 10 by 10 by 1, the wall spans y 0 to 10 and z 29.5 to 30.5.
        wall.transform.position = new Vector3(0, 5, 30);
        ((BoxCollider)wall).size = new Vector3(10, 10, 1);
    }

    void BuildShop(Transform r)
    {
        shop = Make<ShopController>("Shop", r);
        // The shop starts hidden; Program opens it by activating its object.
        shop.gameObject.SetActive(false);
        Transform t = shop.transform;
        shop.activeTabSprite = new Sprite();
        shop.inactiveTabSprite = new Sprite();

        skinsShop = Make<SkinsShop>("Skins", t);
        skinsShop.mainShop = true;
        skinsShop.useCloudData = true;
        // includeInactive true finds the material ability on the player's Model even if that
        // object is inactive.
        skinsShop.customize = player.GetComponentInChildren<CustomizeMaterialAbility>(true);
        skinsShop.customizeName = typeof(CustomizeMaterialAbility).FullName;
        skinsShop.otherItems = new List<ShopItem>();
        skinsShop.otherCustomizeAbillities = new List<CustomizeAbillity>();
        // Fox, at index 0, is given no price; Arctic costs 100 and Shadow 300.
        skinsShop.skins = new[] { new Skin { name = "Fox" }, new Skin { name = "Arctic", price = 100 }, new Skin { name = "Shadow", price = 300 } };
        SkinShopItem card = Make<SkinShopItem>("SkinCard", Make<LayoutGroup>("Cards", skinsShop.transform).transform);
        card.skinImage = Make<RawImage>("Image", card.transform);
        card.camera = Make<Camera>("Camera", card.transform);
        card.mannequinTarget = new GameObject("MannequinTarget").transform;
        card.mannequinTarget.parent = card.transform;
        card.skinName = MakeText("Name", card.transform);
        card.descriptionText = MakeText("Description", card.transform);
        card.stateText = MakeText("State", card.transform);
        card.priceText = MakeText("Price", card.transform);
        card.buttonByItem = Make<Image>("Button", card.transform);
        // Only this one card is built, and it is stored as the template.
        skinsShop.templateSkin = card;

        statsShop = Make<AbilitiesShop>("Stats", t);
        statsShop.useCloudData = true;
        // Level prices for health are 50, 100 and 150; Program's upgrade step uses this row.
        healthRow = MakeRow(statsShop, "Health", new[] { 50, 100, 150 });
        MakeRow(statsShop, "Satiety", new[] { 40, 80 });

        abilitiesShop = Make<AbilitiesShop>("Abilities", t);
        MakeRow(abilitiesShop, "SuperAttackAbility", new[] { 200, 400 });
        waterSurfEntry = Make<BuyableAbility>("WaterSurfEntry", abilitiesShop.transform);
        waterSurfEntry.abilityTypeName = "WaterSurfAbility";
        // The entry gets both a type name and a direct reference to the player's ability, found
        // with includeInactive.
        waterSurfEntry.ability = player.GetComponentInChildren<WaterSurfAbility>(true);

        AgesShop ages = Make<AgesShop>("Ages", t);

        // Four tabs in the order skins, stats, abilities, ages; these positions are the indices
        // Program passes to SelectTab.
        shop.tabs = new ShopController.Tab[4];
        ShopPanel[] panels = { skinsShop, statsShop, abilitiesShop, ages };
        for (int i = 0; i < panels.Length; i++)
        {
            shop.tabs[i] = new ShopController.Tab { panel = panels[i], button = Make<Image>("TabButton" + i, t) };
        }
        // The PaidTab hangs under the ages tab's button. It finds its ability by comparing each
        // player ability's type Name with WallMoveAbility, and shows the Lock icon while it is
        // paid and not bought.
        paidTab = Make<PaidTab>("PaidTab", shop.tabs[3].button.transform);
        paidTab.paid = true;
        paidTab.price = 500;
        paidTab.connectedAbilityTypeName = "WallMoveAbility";
        paidTab.lockIcon = Make<Image>("Lock", paidTab.transform).gameObject;

        shop.buyTabScreen = Make<BuyTabScreen>("BuyTabScreen", t);
        shop.buyTabScreen.priceText = MakeText("Price", shop.buyTabScreen.transform);
        shop.buyTabScreen.gameObject.SetActive(false);
        buyTabScreen = shop.buyTabScreen;
        shop.statsShop_ = statsShop;
        shop.abilitiesShop_ = abilitiesShop;
        shop.skinsShop = skinsShop;
        shop.agesShop = ages;
    }

    static UpgradableAbility MakeRow(AbilitiesShop panel, string abilityTypeName, int[] prices)
    {
        UpgradableAbility row = Make<UpgradableAbility>(abilityTypeName + "Row", panel.transform);
        row.abilityTypeName = abilityTypeName;
        row.levelsPrices = prices;
        row.buyButton = Make<Image>("Buy", row.transform).gameObject;
        row.priceText = MakeText("Price", row.transform);
        row.nameText = MakeText("Name", row.transform);
        row.bar = Make<Bar>("Bar", row.transform);
        row.bar.segment = Make<Image>("Segment", row.bar.transform);
        return row;
    }
}
