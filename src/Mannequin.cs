using UnityEngine;

/// <summary>
/// A copy of the player's model on a shop card, rendered by the card's camera into texture.
/// </summary>
public class Mannequin : MonoBehaviour {
    public Texture texture;
    public CustomizeAbillity mainCustomize;

    public static void CreateMannequin(ShopItem item) {
        // A card cloned together with its mannequin gets a fresh one in place of the copied one.
        if (item.mannequin != null) {
            Destroy(item.mannequin.gameObject);
        }
        // Only the player's model is copied: the GameObject of the Player's Animator, a child below
        // the Player that holds the renderers and the customize ability. The Player itself stays
        // out, so no Animal runs AbilityAwake/AbilityStart on the copied abilities, and they are
        // switched off.
        GameObject copy = Instantiate(Player.Instance.animator.gameObject, item.mannequinTarget);
        foreach (Ability ability in copy.GetComponentsInChildren<Ability>(true)) {
            ability.enabled = false;
        }
        Mannequin mannequin = copy.AddComponent<Mannequin>();

        RenderTexture renderTexture = new RenderTexture(512, 512, 16);
        item.camera.targetTexture = renderTexture;
        mannequin.texture = renderTexture;
        // Shown at once, also on a card whose Initialize has already run.
        item.skinImage.texture = renderTexture;

        Animator animator = copy.GetComponent<Animator>();
        if (item.setAnimationBool) {
            animator.SetBool(item.animationBoolToSet, true);
        }
        if (item.setAnimationTrigger) {
            animator.SetTrigger(item.animationTriggerToSet);
        }
        if (item.freezeMannequin) {
            animator.enabled = false;
        }

        // The copy's customize ability of the skins shop's type, otherwise its first one.
        SkinsShop skinsShop = SkinsShop.Instance;
        CustomizeAbillity[] customizeAbilities = copy.GetComponentsInChildren<CustomizeAbillity>(true);
        foreach (CustomizeAbillity customizeAbility in customizeAbilities) {
            if (skinsShop != null && skinsShop.customize != null && customizeAbility.GetType() == skinsShop.customize.GetType()) {
                mannequin.mainCustomize = customizeAbility;
                break;
            }
        }
        if (mannequin.mainCustomize == null && customizeAbilities.Length > 0) {
            mannequin.mainCustomize = customizeAbilities[0];
        }
        item.mannequin = mannequin;
    }
}
