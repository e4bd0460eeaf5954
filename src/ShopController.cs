/*
 * Runs the shop UI as a lazily found singleton. Initialize sets up each tab's panel, every
 * ShopItem and every PaidTab under the controller, and SelectTab switches which panel is visible.
 * Initialize gives each PaidTab the index of the tab whose button holds it, which PaidTab.Select
 * later passes back to SelectTab. The static statsShop and abilitiesShop keep the first shops
 * assigned across controller instances.
 */
using UnityEngine;

public class ShopController : MonoBehaviour
{
    static ShopController instance;

    public SkinsShop skinsShop;
    public AgesShop agesShop;
    public AbilitiesShop statsShop_;
    public AbilitiesShop abilitiesShop_;

    public Tab[] tabs;
    [HideInInspector] public int selectedTab;
    public Sprite activeTabSprite;
    public Sprite inactiveTabSprite;
    public BuyTabScreen buyTabScreen;

    public static AbilitiesShop statsShop;
    public static AbilitiesShop abilitiesShop;

    [System.NonSerialized]
    bool initialized = false;
    public static ShopController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ShopController>();
            }
            return instance;
        }
    }

    public void Initialize()
    {
        // Repeated calls do nothing; a second controller only logs and leaves the existing
        // instance and its own tabs untouched.
        if (initialized) return;
        if (instance != null && instance != this)
        {
            Debug.Log("Больше одного магазина, ахтунг!");
            return;
        }
        instance = this;
        foreach (var t in tabs)
        {
            t.panel.Initialize();
        }
        initialized = true;

        var shopItems = GetComponentsInChildren<ShopItem>(true);

        foreach (var si in shopItems)
        {
            si.Initialize();
        }

        var tabsWithPaidAbility = GetComponentsInChildren<PaidTab>(true);
        foreach (var tab in tabsWithPaidAbility)
        {
            // Finds the tab whose button contains this PaidTab; FindIndex yields -1 when no tab
            // button holds it.
            tab.index = System.Array.FindIndex(tabs, t => t.button.GetComponentInChildren<PaidTab>(true) == tab);
            tab.Initialize();
        }

        // Assigned only while still null, so the first initialized controller's shops stay in the
        // statics.
        if (statsShop == null) statsShop = statsShop_;
        if (abilitiesShop == null) abilitiesShop = abilitiesShop_;
    }

    void OnEnable()
    {
        SelectTab(0);
    }
    
    public void SelectTab(int index)
    {
        // Without the true flag, GetComponentInChildren skips inactive objects, so a PaidTab on an
        // inactive object is not found here.
        var paidTab = tabs[index].button.GetComponentInChildren<PaidTab>();

        if (paidTab != null && !paidTab.bought)
        {
            // Receives the previous selectedTab, since it is updated only at the end; the chosen
            // tab still opens below.
            buyTabScreen.Show(paidTab, selectedTab);
        }

        foreach (var t in tabs)
        {
            // OnClose goes only to panels that were open, so already hidden panels are not closed
            // again.
            if (t.panel.gameObject.activeSelf)
            {
                t.panel.OnClose();
            }
            t.panel.gameObject.SetActive(false);
            t.button.sprite = inactiveTabSprite;
        }
        tabs[index].panel.gameObject.SetActive(true);
        tabs[index].button.sprite = activeTabSprite;
        tabs[index].panel.OnOpen();
        selectedTab = index;
    }

    [System.Serializable]
    public class Tab
    {
        public ShopPanel panel;
        public UnityEngine.UI.Image button;
    } 
}
