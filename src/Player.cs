/// <summary>
/// The animal the user controls.
/// </summary>
public class Player : Animal
{
    public static Player Instance;

    protected override void Awake()
    {
        // Set before the abilities are initialized, so playerAbility is already true in their
        // AbilityAwake and AbilityStart. The first player keeps the slot; copies made later do
        // not take it.
        if (Instance == null)
        {
            Instance = this;
        }
        currentPlayer = true;

        base.Awake();
    }
}
