using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A skins shop card: the skin's name, description and either its price or its state text.
/// </summary>
public class SkinShopItem : ShopItem {
    public Text skinName;
    public Text descriptionText;
    public Text stateText;
    public Text priceText;
    public Image buttonByItem;

    public int price;
    public int index;

    private Skin skin;

    public Skin Skin {
        get {
            return skin;
        }
        set {
            skin = value;
            price = skin.price;
            skinName.text = skin.name;
            descriptionText.text = skin.description;
            ShowState();
        }
    }

    public bool Bought {
        get {
            return skin.bought;
        }
        set {
            skin.bought = value;
            ShowState();
        }
    }

    /// <summary>
    /// An owned skin shows the state text, an unowned one its price.
    /// </summary>
    private void ShowState() {
        stateText.gameObject.SetActive(skin.bought);
        priceText.gameObject.SetActive(!skin.bought);
        priceText.text = price.ToString();
    }

    /// <summary>
    /// The card's button: selects the skin of index, buying it first when it is not owned.
    /// </summary>
    public void OnClick() {
        SkinsShop.Instance.SelectSkin(index);
    }
}
