/// <summary>
/// The keeper mode's catching spots: the ten direction buttons of the keeper HUD, "1" to "10",
/// each where a ball from the bowling machine can reach the keeper.
/// </summary>
public class KeeperMechanincs
{
    public enum KeeperState
    {
        SPOT_1 = 1,
        SPOT_2,
        SPOT_3,
        SPOT_4,
        SPOT_5,
        SPOT_6,
        SPOT_7,
        SPOT_8,
        SPOT_9,
        SPOT_10
    }
}
