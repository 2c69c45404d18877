/// <summary>
/// States for recording and playing back actions
/// </summary>
public enum ActionMode
{
    /// <summary>
    /// Values are explicit so stored integers keep their meaning if members are reordered.
    /// </summary>
    RECORD = 0,
    PLAY = 1,
    PAUSED = 2,
    STOPPED = 3,
}
