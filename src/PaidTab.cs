using UnityEngine;
using UnityEngine.UI;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class PaidTab : MonoBehaviour
{
    [Header("Покупается ли таба")]
    public bool paid = false;

    [ColorBackground(ColorBackground.ColorType.DebugOnly)]
    public string connectedAbilityTypeName;
    public Ability connectedAbility;

    public int price;

    public bool bought = false;

    public GameObject lockIcon;
    [HideInInspector]
    public int index;

    int selectedSkin = 0;

    void OnValidate()
    {
        if (connectedAbility != null)
        {
            connectedAbilityTypeName = connectedAbility.GetType().Name;
        }
    }

    public void Initialize()
    {
        if (paid)
        {
            FindAbility();
            LoadPlayerPrefs();
            if (SkinsShop.Instance != null) SkinsShop.Instance.ChangeSkinEvent += SkinChecking;
        }
        else
        {
            enabled = false;
        }
        UpdateTab();
    }

    void SkinChecking(int skinNumber)
    {
        if (selectedSkin != skinNumber)
        {
            LoadPlayerPrefs();
            UpdateTab();
        }
    }

    public void Buy()
    {
        bought = true;
        SavePlayerPrefs();
        UpdateTab();
    }

    public void Select()
    {
        ShopController.Instance.SelectTab(index);
    }

    void FindAbility()
    {
        var abilities = Player.Instance.abilities;
        foreach (var a in abilities)
        {
            if (a.GetType().Name.Equals(connectedAbilityTypeName))
            {
                connectedAbility = a;
            }
        }
    }

    void LoadPlayerPrefs()
    {
        if (SkinsShop.Instance != null)
        {
            selectedSkin = SkinsShop.Instance.selectedSkin;
        }
        bought = PlayerPrefs.GetInt("paidTabBough_" + connectedAbilityTypeName + "_skin" + selectedSkin) != 0;
    }

    void SavePlayerPrefs()
    {
        PlayerPrefs.SetInt("paidTabBough_" + connectedAbilityTypeName + "_skin" + selectedSkin, bought ? 1 : 0);
    }

    void UpdateTab()
    {
        if (lockIcon != null)
        {
            lockIcon.SetActive(paid && !bought);
        }
        if (paid && connectedAbility != null)
        {
            if (!bought)
            {
                connectedAbility.AddDeactivator(this);
            }
            else
            {
                connectedAbility.RemoveDeactivator(this);
            }
        }
    }
}
