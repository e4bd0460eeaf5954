/// <summary>
/// An animal run by the game.
/// </summary>
public class Bot : Animal
{
    /// <summary>
    /// Called on death, so the dead body no longer shows on the map.
    /// </summary>
    public void HideMark()
    {
        if (mapMark != null)
        {
            mapMark.SetActive(false);
        }
    }
}
