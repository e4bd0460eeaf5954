using UnityEngine;
using UnityEngine.UI;
using GameLogic;

/// <summary>
/// Offers an unbought paid tab for its price. Closing goes back to the tab that was open before.
/// </summary>
public class BuyTabScreen : MonoBehaviour {
    public Text priceText;

    private PaidTab tab;
    private int previousTab;

    public void Show(PaidTab tab, int previousTab) {
        this.tab = tab;
        this.previousTab = previousTab;
        priceText.text = tab.price.ToString();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// The buy button. With too little money the screen stays open.
    /// </summary>
    public void Buy() {
        if (GameManager.Instance.Buy(tab.price)) {
            tab.Buy();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The close button.
    /// </summary>
    public void Close() {
        gameObject.SetActive(false);
        ShopController.Instance.SelectTab(previousTab);
    }
}
