/// <summary>
/// A shop panel that adds nothing to ShopPanel.
/// </summary>
public class AgesShop : ShopPanel {
}
