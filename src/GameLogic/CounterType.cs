/*
 * Lists the three counter kinds the game logic uses: Scores, Crystals and Xp.
 */
namespace GameLogic
{
    public enum CounterType
    {
        Scores,
        Crystals,
        Xp
    }
}
