using UnityEngine;

/// <summary>
/// Shop entry for an ability that is bought once. AbilitiesShop keeps bought per skin and
/// deactivates the ability while it is not bought.
/// </summary>
public class BuyableAbility : MonoBehaviour
{
    public string abilityTypeName;

    public Ability ability;

    public bool bought;

    void Awake()
    {
        // First exact full-name match among the player's abilities wins. If nothing matches, the
        // inspector-assigned ability is kept.
        foreach (var chAbility in Player.Instance.abilities)
        {
            if (chAbility != null && string.Equals(chAbility.GetType().FullName, abilityTypeName))
            {
                ability = chAbility;
                break;
            }
        }
    }
}
