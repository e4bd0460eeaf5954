/*
 * Keeps per-skin ability levels and purchase flags for a shop panel, storing them in PlayerPrefs
 * under keys built from each ability's full type name and the selected skin index. Initialize
 * gathers the UpgradableAbility and BuyableAbility children, can overwrite names and prices from
 * cloud rows, and wires each upgradable's UpgradeEvent to Upgrade before loading saved state.
 * Upgrade charges through GameManager.Buy, raises the level, reports analytics and saves. OnOpen,
 * Select and UpdateStats reread the current skin from SkinsShop and reload. With baseUpgrade set,
 * the skin's minValue is added on load and subtracted on save, so stored values leave out the skin
 * bonus.
 */
using UnityEngine;
using AnalyticsPack;
using GameCore;
using GameLogic;

public class AbilitiesShop : ShopPanel {
    [Header("Учитывать бонус скина")]
    public bool baseUpgrade = false;
    [Header("Подгружать значения из облака (лист по имени gameObject'а")]
    public bool useCloudData = false;
    
    /// <summary>
    /// Filled in Initialize before the first LoadPlayerPrefs call, which reads it.
    /// </summary>
    private BuyableAbility[] buyableAbilities;
    public UpgradableAbility[] upgradableAbilities;

    /// <summary>
    /// Skin selected in SkinsShop. Its bought flag gates Upgrade, and its minValue and maxValue
    /// give the baseUpgrade offset and cap.
    /// </summary>
    private Skin skin;
    private int selectedSkin = 0;

    /// <summary>
    /// Does nothing before Initialize. Each time the panel opens it rereads the selected skin, so
    /// the levels shown belong to the current skin.
    /// </summary>
    public override void OnOpen() {
        if (!initialized) {
            return;
        }
        SkinsShop skinsShop = SkinsShop.Instance;
        if (skinsShop == null) {
            Debug.LogError("Магазин скинов не инициализировался!", this);
            return;
        } 
        selectedSkin = skinsShop.selectedSkin;
        skin = skinsShop.skins[selectedSkin];
        LoadPlayerPrefs();
        UpdateScreen();
    }
    
    public override void Initialize() {
        if (!initialized) {
            initialized = true;
            // Inactive children are included. Child order fixes each ability's index, which is
            // also its cloud row, its Upgrade argument and the base of its analytics number.
            upgradableAbilities = GetComponentsInChildren<UpgradableAbility>(true);
            // With a null or empty balance sheet id, cloud loading is turned off and inspector
            // prices are kept.
            if (GameManager.balanceSheetId == null || GameManager.balanceSheetId.Equals(string.Empty)) {
                useCloudData = false;
            }
            UpgradableCloudData[] upgradableCloudData = null;
            if (useCloudData) {
                upgradableCloudData = GoogleSheet.ReadSheet<UpgradableCloudData>(GameManager.balanceSheetId, name);
            }
            for (int i = 0; i < upgradableAbilities.Length; i++) {
                if (upgradableCloudData != null) {
                    // Rows are matched by position. If there are fewer rows than abilities, the
                    // extra abilities keep their inspector name and prices, and an error is logged
                    // for each.
                    if (upgradableCloudData.Length > i) {
                        upgradableAbilities[i].nameText.text = upgradableCloudData[i].name;
                        upgradableAbilities[i].levelsPrices = upgradableCloudData[i].Prices();
                    } else {
                        Debug.LogError("Не хватает цен в облаке! Магазин " + name + " абилка " + upgradableAbilities[i].abilityTypeName, upgradableAbilities[i]);
                    }
                }
                upgradableAbilities[i].UpgradeEvent += Upgrade;
                upgradableAbilities[i].index = i;
                // Awake is called by hand, so it also runs for inactive children. The loop below
                // calls it again for any upgradable whose ability is still null.
                upgradableAbilities[i].Awake();
            }
            buyableAbilities = GetComponentsInChildren<BuyableAbility>(true);

            SkinsShop skinsShop = SkinsShop.Instance;
            // Instance uses FindObjectOfType, which skips inactive objects. ShopController's
            // reference is the fallback.
            if (skinsShop == null) {
                skinsShop = ShopController.Instance.skinsShop;
            }
            
            selectedSkin = skinsShop.selectedSkin;
            skin = skinsShop.skins[selectedSkin];
            
            LoadPlayerPrefs();
            int extra = baseUpgrade ? skin.minValue : 0;
            foreach (UpgradableAbility upgradable in upgradableAbilities) {
                // A failure on one ability, such as the exception AbilityName throws for a null
                // ability, is logged and the other abilities still load.
                try {
                    if (upgradable.ability == null) {
                        upgradable.Awake();
                    }
                    int savedLevel = PlayerPrefs.GetInt(AbilityName(upgradable, selectedSkin) + "_level");
                    upgradable.ability.level = savedLevel + extra;
                    upgradable.ability.UpdateLevel();

                    StatAbility ability = upgradable.ability as StatAbility;
                    // After the level is applied, only stat abilities with a positive Value are
                    // refilled to their maximum.
                    if (ability != null && ability.Value > 0) {
                        ability.UpdateToMaxValue();
                    }
                } catch (System.Exception e) {
                    Debug.LogError(e);
                }
            }
        }
    }
    
    /// <summary>
    /// Example: an ability of type Game.Speed with skin 2 gives Ability_Game.Speed_skin2, and
    /// callers append _level or _bought. The key follows the ability's runtime type, not the
    /// child's position.
    /// </summary>
    private string AbilityName(UpgradableAbility upgradable, int skin) {
        if (upgradable.ability == null) {
            throw new System.Exception("В магазине " + this.name + " лишняя абилка " + upgradable.abilityTypeName + "!");
        }
        return "Ability_" + upgradable.ability.GetType().FullName + "_skin" + skin;
    }

    private string AbilityName(BuyableAbility buyable, int skin) {
        if (buyable.ability == null) {
            throw new System.Exception("В магазине " + this.name + " лишняя абилка " + buyable.abilityTypeName + "!");
        }
        return "Ability_" + buyable.ability.GetType().FullName + "_skin" + skin;
    }
    
    /// <summary>
    /// A missing key reads as 0, meaning level 0 and not bought. An unbought ability gets this shop
    /// as a deactivator, and a bought one loses it.
    /// </summary>
    private void LoadPlayerPrefs() {
        // With baseUpgrade, a stored 3 and a minValue of 2 load as level 5.
        int extra = baseUpgrade ? skin.minValue : 0;
        foreach (UpgradableAbility upgradable in upgradableAbilities) {
            try {
                int savedLevel = PlayerPrefs.GetInt(AbilityName(upgradable, selectedSkin) + "_level");
                upgradable.ability.level = savedLevel + extra;
                upgradable.ability.UpdateLevel();
            } catch (System.Exception e) {
                Debug.LogError(e);
            }
        }
        foreach (BuyableAbility buyable in buyableAbilities) {
            try {
                buyable.bought = PlayerPrefs.GetInt(AbilityName(buyable, selectedSkin) + "_bought") != 0;
                if (!buyable.bought) {
                    buyable.ability.AddDeactivator(this);
                } else {
                    buyable.ability.RemoveDeactivator(this);
                }
            } catch (System.Exception e) {
                Debug.LogError(e);
            }
        }
    }
    
    private void SavePlayerPrefs() {
        // Subtracts the same extra that loading adds, so level 5 with minValue 2 is stored as 3
        // and reloads as 5. Every ability is written, not only the one that changed.
        int extra = baseUpgrade ? skin.minValue : 0;
        foreach (UpgradableAbility upgradable in upgradableAbilities) {
            PlayerPrefs.SetInt(AbilityName(upgradable, selectedSkin) + "_level", upgradable.ability.level - extra);
        }
        foreach (BuyableAbility buyable in buyableAbilities) {
            PlayerPrefs.SetInt(AbilityName(buyable, selectedSkin) + "_bought", buyable.bought ? 1 : 0);
        }
    }
    
    /// <summary>
    /// Reached through UpgradeEvent with the ability's index. Nothing happens, not even a redraw,
    /// unless the current skin is bought.
    /// </summary>
    public void Upgrade(int index) {
        if (skin.bought) {
            UpgradableAbility upgradable = upgradableAbilities[index];
            Ability ability = upgradable.ability;
            // The cap is skin.maxValue with baseUpgrade, otherwise the number of prices. The level
            // is also the price index, so with baseUpgrade levelsPrices needs at least maxValue
            // entries.
            if (ability.level < (baseUpgrade ? skin.maxValue : upgradable.levelsPrices.Length)) {
                int lvl = ability.level;
                // If Buy returns false, the level stays and nothing is saved, but the screen is
                // still redrawn.
                if (GameManager.Instance.Buy(upgradable.levelsPrices[lvl])) {
                    ability.level++;
                    ability.UpdateLevel();
                    int extra = 0;
                    StatAbility stat = ability as StatAbility;
                    // For shops other than the main stats and abilities shops, analytics numbers
                    // continue after the matching main shop's items. For example, a stat ability
                    // at index 0 with 4 stat upgrades reports item 5.
                    if (ShopController.statsShop != this && ShopController.abilitiesShop != this) {
                        if (stat != null) {
                            extra = ShopController.statsShop.upgradableAbilities.Length;
                        } else {
                            extra = ShopController.abilitiesShop.upgradableAbilities.Length;
                        }
                    }
                    // Category 1 is used for stat abilities and 2 for the rest. The last value is
                    // the level divided by 10 or by 5, so level 3 of a non-stat ability reports
                    // 0.6.
                    if (stat) {
                        Analytics.Instance.events.main.BuyUpgrade(1, index + 1 + extra, ability.level / 10f);
                    } else {
                        Analytics.Instance.events.main.BuyUpgrade(2, index + 1 + extra, ability.level / 5f);
                    }
                    if (stat != null) {
                        stat.UpdateToMaxValue();
                    }
                    SavePlayerPrefs();
                }
            }
            UpdateScreen();
        }
    }
    
    /// <summary>
    /// Redraws every frame once initialized, so level changes made elsewhere show without an
    /// explicit UpdateScreen call.
    /// </summary>
    void Update() {
        if (initialized) {
            UpdateScreen();
        }
    }
    
    void UpdateScreen() {
        foreach (UpgradableAbility upgradable in upgradableAbilities) {
            Ability ability = upgradable.ability;
            upgradable.bar.Fill = ability.level;
            upgradable.bar.MaxValue = baseUpgrade ? skin.maxValue : upgradable.levelsPrices.Length;
            // At or above the cap, the buy button and price are hidden. Below it, the price shown
            // is levelsPrices[level], which is the cost of the next level.
            if (ability.level >= (baseUpgrade ? skin.maxValue : upgradable.levelsPrices.Length)) {
                upgradable.buyButton.SetActive(false);
                upgradable.priceText.gameObject.SetActive(false);
            } else {
                upgradable.buyButton.SetActive(true);
                upgradable.priceText.gameObject.SetActive(true);
                upgradable.priceText.text = upgradable.levelsPrices[ability.level].ToString();
            }
        }
    }
    
    /// <summary>
    /// Reloads only when index differs from the cached skin. OnOpen then takes the skin from
    /// SkinsShop, not from index.
    /// </summary>
    public override void Select(int index) {
        if (index != selectedSkin) {
            OnOpen();
        }
    }

    /// <summary>
    /// SkinsShop.SelectSkin calls this on the stats shop. It reloads the saved levels for the new
    /// skin, and Update redraws them on the next frame.
    /// </summary>
    public void UpdateStats() {
        if (initialized) {
            SkinsShop skinsShop = SkinsShop.Instance;
            selectedSkin = skinsShop.selectedSkin;
            skin = skinsShop.skins[selectedSkin];
            LoadPlayerPrefs();
        }
    }
}
