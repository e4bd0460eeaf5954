/*
 * Runs a skin shop. It builds one SkinShopItem per skin by cloning a template, tracks which skins
 * are bought and which is selected, and pushes the selection to the player's customize ability and
 * to every other ShopItem under the scene root. Initialize must run first: it finds the customize
 * ability on Player by type name, can replace skins from cloud rows, loads saved state, builds the
 * items and applies the saved selection. SelectSkin buys an unbought skin first, while SetSkin
 * previews any skin on the template and selects only bought ones. Both save to PlayerPrefs and
 * fire ChangeSkinEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using AnalyticsPack;
using GameCore;
using GameLogic;

public class SkinsShop : ShopPanel {
    /// <summary>
    /// Cached by Instance. A shop with mainShop set claims this slot during Initialize.
    /// </summary>
    private static SkinsShop instance;
    
    [Header("Подгружать значения из облака (лист по имени gameObject'а")]
    public bool useCloudData = false;
    public bool mainShop = false;
    
    [Header("Item button")]
    public bool changeButton = false;
    [ConditionalHide("changeButton", true)]
    public Sprite selectedSprite;
    [ConditionalHide("changeButton", true)]
    public Sprite defaultSprite;
    [ConditionalHide("changeButton", true)]
    public Vector2 selectedScale = Vector2.one;
    [ConditionalHide("changeButton", true)]
    public Color selectedTextColor = Color.white;
    [ConditionalHide("changeButton", true)]
    public Color defaultTextColor = Color.white;
    
    /// <summary>
    /// Full type name of the customize ability, refreshed by OnValidate in the editor.
    /// FindCustomize uses it at runtime to pick the matching ability on Player.
    /// </summary>
    [HideInInspector]
    public string customizeName;
    public CustomizeAbillity customize;
    
    public SkinShopItem templateSkin;
    
    public List<ShopItem> otherItems;
    public List<CustomizeAbillity> otherCustomizeAbillities;
    
    /// <summary>
    /// Indexed by skin. These are the images shown by items that don't use a mannequin.
    /// </summary>
    public Texture[] previews;
    /// <summary>
    /// Skin 0 is marked bought on every load, and its flag is never saved.
    /// </summary>
    public Skin[] skins;
    public int selectedSkin = 0;
    
    private SkinShopItem[] skinsItems;
    
    public Action<int> ChangeSkinEvent;

    private CustomizeAbillity templateCustomizeAbility;
    
    /// <summary>
    /// Lazily finds a SkinsShop in the scene. When there are several, which one is found is not
    /// defined until a main shop claims the slot.
    /// </summary>
    public static SkinsShop Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType<SkinsShop>();
            }
            return instance;
        }
    }

    void OnValidate() {
        if (customize != null) {
            customizeName = customize.GetType().FullName;
        }
    }

    public override void Initialize() {
        if (!initialized) {
            if (mainShop && instance != this) {
                instance = this;
            }
            // Order matters: customize must be set before LoadCloudData reads its object count and
            // before the PlayerPrefs keys use its type.
            FindCustomize();
            LoadCloudData();
            LoadPlayerPrefs();
            Transform parent = templateSkin.transform.parent;
            // The template itself becomes item 0, and each clone below is item i.
            templateSkin.Skin = skins[0];
            templateSkin.price = skins[0].price;
            if (templateSkin.useMannequin) {
                if (templateSkin.mannequin == null) {
                    Debug.LogError("ShopItem: Mannequin.CreateMannequin for templateSkin");
                    Mannequin.CreateMannequin(templateSkin);
                }
                CustomizeAbillity[] customizeAbilities = templateSkin.GetComponentsInChildren<CustomizeAbillity>(true);
                foreach (CustomizeAbillity customizeAbility in customizeAbilities) {
                    // For a Type, ToString gives its full name, so this matches customizeName. The
                    // template mannequin's matching customize becomes its main one and shows skin
                    // 0.
                    if (customizeAbility.GetType().ToString().Equals(customizeName)) {
                        templateSkin.mannequin.mainCustomize = customizeAbility;
                        customizeAbility.SetCustom(0);
                    }
                }
                templateCustomizeAbility = templateSkin.mannequin.mainCustomize;
            }
            skinsItems = new SkinShopItem[skins.Length];
            skinsItems[0] = templateSkin;
            for (int i = 1; i < skins.Length; i++) {
                skinsItems[i] = Instantiate(templateSkin, parent);
                skinsItems[i].transform.localScale = templateSkin.transform.localScale;
                skinsItems[i].index = i;
                skinsItems[i].Skin = skins[i];
                if (templateSkin.useMannequin) {
                    // Each clone gets its own mannequin, and that mannequin's main customize shows
                    // skin i.
                    Mannequin.CreateMannequin(skinsItems[i]);
                    skinsItems[i].mannequin.mainCustomize.SetCustom(i);
                }
            }
            // Applies the saved selection. If that skin is not bought, SelectSkin attempts to buy
            // it. SelectSkin also saves and updates the stats shop.
            SelectSkin(customize.selected);

            // Every ShopItem under the root except this shop's own skin items receives the
            // selected skin.
            otherItems = new List<ShopItem>(transform.root.GetComponentsInChildren<ShopItem>(true));
            otherItems.RemoveAll(o => skinsItems.Contains(o));

            UpdateOtherItems(selectedSkin);
            
            initialized = true;
        }
    }

    /// <summary>
    /// Skins are replaced only when the row count equals customize.totalObjects. On a mismatch the
    /// inspector skins stay and an error is logged. Bought flags for the skins come from
    /// LoadPlayerPrefs, which runs next.
    /// </summary>
    private void LoadCloudData() {
        SkinCloudData[] cloudData = null;
        if (useCloudData) {
            if (GameManager.balanceSheetId != null) {
                cloudData = GoogleSheet.ReadSheet<SkinCloudData>(GameManager.balanceSheetId, name);
            }
            if (cloudData != null) {
                if (cloudData.Length == customize.totalObjects) {
                    skins = new Skin[cloudData.Length];
                    for (int i = 0; i < cloudData.Length; i++) {
                        skins[i] = new Skin();
                        skins[i].name = cloudData[i].name;
                        skins[i].minValue = cloudData[i].bonusStats;
                        skins[i].maxValue = cloudData[i].maxStats;
                        skins[i].price = cloudData[i].price;
                        skins[i].description = cloudData[i].description;
                    }
                } else {
                    Debug.LogError("Количество скинов в абилке " + gameObject.name + " и в облаке не совпадает! " 
                                            + skins.Length + " в магазине и " + cloudData.Length + " в таблице", customize);
                }
            }
        }
    }

    public override void Select(int index) {
        SelectSkin(index);
    }
    
    /// <summary>
    /// Steps from the skin previewed on the template, or from the selection when there is no
    /// preview. Wraps around. With 5 skins, step +1 from 4 gives 0, and step -1 from 0 gives 4.
    /// </summary>
    public void ChangeSkin(int step) {
        // With the template previewing skin 2, a step of -1 gives 1, whatever skin is selected.
        int index = (templateCustomizeAbility != null ? templateSkin.index : selectedSkin) + step;
        if (index < 0) {
            index = skins.Length - 1;
        } else if (index >= skins.Length) {
            index = 0;
        }
        SetSkin(index);
    }
    
    /// <summary>
    /// Acts only when the template has a mannequin customize. It shows the name, the description,
    /// and either the bought-state text or the price for the previewed skin.
    /// </summary>
    private void SetTemplateCustomize(int index) {
        if (templateCustomizeAbility != null) {
            templateSkin.skinName.text = skins[index].name;
            templateSkin.descriptionText.text = skins[index].description;
            templateSkin.index = index;
            if (skins[index].bought) {
                templateSkin.stateText.gameObject.SetActive(true);
                templateSkin.priceText.gameObject.SetActive(false);
            } else {
                templateSkin.stateText.gameObject.SetActive(false);
                templateSkin.priceText.gameObject.SetActive(true);
                templateSkin.priceText.text = skins[index].price.ToString();
            }
            templateCustomizeAbility.SetCustom(index);
        }
    }
    
    /// <summary>
    /// Any skin can be previewed, but the selection and save change only for bought skins.
    /// ChangeSkinEvent still fires with the current selection, which may be unchanged.
    /// </summary>
    public void SetSkin(int index) {
        SetTemplateCustomize(index);
        if (skins[index].bought) {
            selectedSkin = index;
            customize.SetCustom(selectedSkin);
            SavePlayerPrefs();
            UpdateOtherItems(selectedSkin);
        }
        if (ChangeSkinEvent != null) {
            ChangeSkinEvent(selectedSkin);
        }
        // Every item is reset to the default look before the selected one is marked, so only the
        // selected item shows SELECTED.
        foreach (SkinShopItem skinsItem in skinsItems) {
            skinsItem.stateText.text = "SELECT";
            if (changeButton) {
                skinsItem.buttonByItem.sprite = defaultSprite;
                skinsItem.buttonByItem.rectTransform.localScale = Vector3.one;
                skinsItem.stateText.color = defaultTextColor;
            }
        }
        skinsItems[selectedSkin].stateText.text = "SELECTED";
        if (changeButton) {
            skinsItems[selectedSkin].buttonByItem.sprite = selectedSprite;
            skinsItems[selectedSkin].buttonByItem.rectTransform.localScale = selectedScale;
            skinsItems[selectedSkin].stateText.color = selectedTextColor;
        } 
    }

    public void SelectSkin(int index) {
        Debug.Log("Select skin = " + index);
        if (skins[index].bought) {
            selectedSkin = index;
            customize.SetCustom(selectedSkin);
            SavePlayerPrefs();
            UpdateOtherItems(selectedSkin);
        } else {
            // After a successful purchase the method calls itself. The skin is now bought, so the
            // inner call takes the first branch, then both calls redraw labels and fire the event.
            // A failed purchase leaves the selection as it was.
            if (BuyCustom(index)) {
                skinsItems[index].Bought = true;
                skinsItems[index].priceText.gameObject.SetActive(false);
                selectedSkin = index;
                customize.SetCustom(selectedSkin);
                SelectSkin(index);
            }
        }
        if (ChangeSkinEvent != null) {
            ChangeSkinEvent(selectedSkin);
        }
        foreach (SkinShopItem skinsItem in skinsItems) {
            skinsItem.stateText.text = "SELECT";
            if (changeButton) {
                skinsItem.buttonByItem.sprite = defaultSprite;
                skinsItem.buttonByItem.rectTransform.localScale = Vector3.one;
                skinsItem.stateText.color = defaultTextColor;
            }
        }
        skinsItems[selectedSkin].stateText.text = "SELECTED";
        if (changeButton) {
            skinsItems[selectedSkin].buttonByItem.sprite = selectedSprite;
            skinsItems[selectedSkin].buttonByItem.rectTransform.localScale = selectedScale;
            skinsItems[selectedSkin].stateText.color = selectedTextColor;
        }
        // Falls back to ShopController.Instance's stats shop when the static reference is not set.
        // UpdateStats then reloads its levels for the new skin.
        if (ShopController.statsShop == null) {
            ShopController.statsShop = ShopController.Instance.statsShop_;
        }
        ShopController.statsShop.UpdateStats();
    }
    
    public override void OnOpen() {
        UpdateOtherItems(selectedSkin);
    }

    void UpdateSkinForItem(int i) {
        ShopItem item = otherItems[i];
        foreach (ShopItem it in otherItems) {
            Debug.Log("Обновление шкурки для " + it.gameObject.name);
        }
    }
    
    void OnEnable() {
        
    }

    void Update() {
        
        if (Input.GetKeyDown(KeyCode.Alpha1)) {
            UpdateSkinForItem(0);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2)) {
            UpdateSkinForItem(1);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3)) {
            UpdateSkinForItem(2);
        }
        if (Input.GetKeyDown(KeyCode.Alpha4)) {
            UpdateSkinForItem(3);
        }
        if (Input.GetKeyDown(KeyCode.Alpha5)) {
            UpdateSkinForItem(4);
        }
        
    }
    
    public override void OnClose() {
        
    }
    
    private void CheckItems() {
        foreach (ShopItem item in otherItems) {
            item.CheckMannequins();
        }
    }
    
    /// <summary>
    /// The customize list is built once, while it is empty: missing mannequins are created, and
    /// each mannequin gives its component of the same type as customize. Later calls only apply
    /// index to the cached list.
    /// </summary>
    private void UpdateOtherItems(int index) {
        if (otherCustomizeAbillities == null || otherCustomizeAbillities.Count == 0) {
            otherCustomizeAbillities = new List<CustomizeAbillity>();
            foreach (ShopItem item in otherItems) {
                if (item.useMannequin) {
                    if (item.mannequin == null) {
                        Mannequin.CreateMannequin(item);
                    }
                  
                    CustomizeAbillity customizeAbility = item.mannequin.GetComponentInChildren(customize.GetType(), true) as CustomizeAbillity;

                    if (customizeAbility) {
                        otherCustomizeAbillities.Add(customizeAbility);
                    }
                }
                else {
                    item.skinImage.texture = previews[selectedSkin];
                }
            }
        }

        foreach (CustomizeAbillity customizeAbillity in otherCustomizeAbillities) {
            customizeAbillity.SetCustom(index);
        }

        // Items without a mannequin take their image from previews at selectedSkin.
        foreach (ShopItem item in otherItems) {
            if (!item.useMannequin) {
                item.skinImage.texture = previews[selectedSkin];
            }
        }
    }
    
    /// <summary>
    /// Charges the skin price through GameManager.Buy. On success it marks the skin bought, stores
    /// it in customize.selected and reports analytics with the 1-based index. A skin that is
    /// already bought or can't be afforded reaches customize.SetCustom(false), and the method
    /// returns false.
    /// </summary>
    public virtual bool BuyCustom(int index) {
        Skin skin = skins[index];
        if (!skin.bought) {
            if (GameManager.Instance.Buy(skin.price)) {
                skin.bought = true;
                customize.selected = index;
                Analytics.Instance.events.main.BuyItem(1,customize.selected + 1);
                return true;
            }
        }
        
        customize.SetCustom(false);
        return false;
    }
    
    private void SavePlayerPrefs() {
        
        // Keys use customize's type name, for example Customizable_<type>_selected and
        // Customizable_<type>_3_bought. Skin 0 is skipped because loading always marks it bought.
        PlayerPrefs.SetInt("Customizable_" + customize.GetType() + "_selected", selectedSkin);
        Debug.Log("SAVE = Customizable_" + customize.GetType() + "_selected");
        
        for (int i = 1; i < skins.Length; i++)
        {
            PlayerPrefs.SetInt("Customizable_" + customize.GetType() + "_" + i + "_bought", skins[i].bought ? 1 : 0);
        }
    }

    private void LoadPlayerPrefs()
    {
        // A missing key reads as 0, so a fresh save selects skin 0.
        customize.selected = PlayerPrefs.GetInt("Customizable_" + customize.GetType() + "_selected");
        
        Debug.Log("LOAD = Customizable_" + customize.GetType() + "_selected");
        
        skins[0].bought = true;
        for (int i = 1; i < skins.Length; i++)
        {
            skins[i].bought = PlayerPrefs.GetInt("Customizable_" + customize.GetType() + "_" + i + "_bought") != 0;
        }
    }
    
    /// <summary>
    /// Replaces the inspector's customize with the Player ability whose full type name equals
    /// customizeName. With no match, the inspector value stays.
    /// </summary>
    private void FindCustomize() {
        foreach (Ability ab in Player.Instance.abilities) {
            if (String.Equals(ab.GetType().FullName, customizeName))
            {
                customize = ab as CustomizeAbillity;
                break;
            }
        }

    }
}
