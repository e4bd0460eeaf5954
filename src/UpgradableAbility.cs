/*
 * Drives one upgrade slot in the skill UI. It binds to the player's ability whose runtime type
 * name matches abilityTypeName, sizes its level bar to the number of prices, and forwards buy
 * clicks as UpgradeEvent carrying the slot index. OnValidate fills abilityTypeName in the editor
 * from the assigned ability, so the link is made again by name at runtime.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UpgradableAbility : MonoBehaviour
{
    public string abilityTypeName;

    public Ability ability;

    public GameObject buyButton;

    public int[] levelsPrices;

    public Bar bar;

    public Text priceText;

    public Text nameText;

    [HideInInspector]
    public int index;

    [SerializeField]
    private Image icon;

    // Called on skill buy button click
    public Action<int> UpgradeEvent;

    public Image Icon
    {
        get
        {
            // Looks up the child at Icon/Image only while the field is empty; the result stays
            // null if that path is missing.
            if (icon == null)
            {
                Transform icontrans = transform.Find("Icon/Image");

                if (icontrans)
                {
                    icon = icontrans.GetComponent<Image>();
                }
            }
            return icon;
        }
    }

    void OnValidate()
    {
        if (ability != null)
        {
            abilityTypeName = ability.GetType().FullName;
        }
    }

    public void Awake()
    {
        // Getting supplied ability based of the abilityTypeName class name
        foreach (var chAbility in Player.Instance.abilities)
        {
            if (chAbility == null)
            {
                continue;
            }

            string abilityName = chAbility.GetType().FullName;

            // Exact full-name match, namespace included; the first match wins, and if none
            // matches, ability keeps its serialized value.
            if (string.Equals(abilityName, abilityTypeName))
            {
                ability = chAbility;
                break;
            }
        }

        // One bar segment per price entry, e.g. three prices give a total of 3.
        bar.total = levelsPrices.Length;
        bar.Initialize();
    }

    public void Upgrade()
    {
        if (UpgradeEvent != null)
        {
            UpgradeEvent(index);
        }
    }
}
