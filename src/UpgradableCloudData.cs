/// <summary>
/// A row of an abilities shop's sheet. The prices column holds one price per level, separated by
/// ';' or ',', e.g. "100;200;300".
/// </summary>
[System.Serializable]
public class UpgradableCloudData {
    public string name;
    public string prices;

    public int[] Prices() {
        string[] parts = prices.Split(';', ',');
        int[] result = new int[parts.Length];
        for (int i = 0; i < parts.Length; i++) {
            result[i] = int.Parse(parts[i]);
        }
        return result;
    }
}
