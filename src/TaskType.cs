/// <summary>
/// Three kinds of kill task: peaceful animal, predator and boss.
/// </summary>
public enum TaskType
{
    KillPeacefulAnimal,
    KillPredator,
    KillBoss
}
