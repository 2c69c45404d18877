/// <summary>
/// What one delivery gave: runs off the bat, extras, whether it counts in the over, a boundary,
/// and the wicket if one fell.
/// </summary>
public class BallData
{
    public class Wicket
    {
        public int BatsmanID;
        public int BowlerID;
        public Privador.GameConsts.Enums.WicketType Type;
    }

    public int Runs;
    public int Extras;
    public bool IsLegal = true;
    public bool IsBoundary;
    public Wicket WicketInfo;
}
