/// <summary>
/// Plant growth stages, with fixed integer values 0 through 2.
/// </summary>
public enum PlantStage
{
    NotTriggered = 0,
    Sapling = 1,
    Grown = 2
}
