/// <summary>
/// One skin of the skins shop. minValue and maxValue bound the ability levels the skin allows.
/// </summary>
[System.Serializable]
public class Skin {
    public string name;
    public string description;
    public int price;
    public int minValue;
    public int maxValue;
    public bool bought;
}
