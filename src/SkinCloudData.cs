/// <summary>
/// A row of the skins shop's sheet: bonusStats becomes Skin.minValue, maxStats Skin.maxValue.
/// </summary>
[System.Serializable]
public class SkinCloudData {
    public string name;
    public string description;
    public int price;
    public int bonusStats;
    public int maxStats;
}
