/// <summary>
/// Keys of the game's texts; TextUtils gives the text for each.
/// </summary>
public static class Locale
{
    /// <summary>
    /// Each value repeats its constant's name character for character; changing one without the
    /// other gives a lookup key that differs from the name seen in code.
    /// </summary>
    public const string BALLS = "BALLS";
    public const string BALLS_FACED = "BALLS_FACED";
    public const string BEST = "BEST";
    public const string BOWLER = "BOWLER";
    public const string BOWLING_HELP_ONE = "BOWLING_HELP_ONE";
    public const string BOWLING_HELP_TWO = "BOWLING_HELP_TWO";
    public const string BOWLING_HELP_THREE = "BOWLING_HELP_THREE";
    public const string CAREER = "CAREER";
    public const string CAUGHT = "CAUGHT";
    public const string COMMENTARY_DOWNLOADING_FAILED = "COMMENTARY_DOWNLOADING_FAILED";
    public const string COMMENTARY_DOWNLOADING_IN_PROGRESS = "COMMENTARY_DOWNLOADING_IN_PROGRESS";
    public const string COMPLETED = "COMPLETED";
    public const string CONFIRM_EMAIL_INCORRECT = "CONFIRM_EMAIL_INCORRECT";
    public const string CONFIRM_EXIT_TITLE = "CONFIRM_EXIT_TITLE";
    public const string CONFIRM_ITEM_PURCHASE = "CONFIRM_ITEM_PURCHASE";
    public const string ENTER_EMAIL_ID = "ENTER_EMAIL_ID";
    /// <summary>
    /// The trailing underscore is part of the key string too.
    /// </summary>
    public const string GO_ = "GO_";
    public const string HGC_COMING_SOON = "HGC_COMING_SOON";
    public const string HGC_COMPLETED = "HGC_COMPLETED";
    public const string INVALID_EMAIL_ID = "INVALID_EMAIL_ID";
    public const string KEEPER_TUT_IN_SWING = "KEEPER_TUT_IN_SWING";
    public const string KEEPER_TUT_OUT_SWING = "KEEPER_TUT_OUT_SWING";
    public const string KEEPER_TUT_STRAIGHT = "KEEPER_TUT_STRAIGHT";
    public const string IN_APP_STORE_REDIRECT_TITLE = "IN_APP_STORE_REDIRECT_TITLE";
    public const string LEFT_ARM = "LEFT_ARM";
    public const string MISSED = "MISSED";
    public const string NO_COINS_ALERT = "NO_COINS_ALERT";
    public const string NO_INTERNET = "NO_INTERNET";
    public const string OPPONENT = "OPPONENT";
    public const string OVERS = "OVERS";
    public const string RANK = "RANK";
    public const string RESTART_STORY_CONFIRMATION = "RESTART_STORY_CONFIRMATION";
    public const string RIGHT_ARM = "RIGHT_ARM";
    /// <summary>
    /// MiniGameUI's game-over screen prints the text for this key and for BEST, each followed by a
    /// colon and the value.
    /// </summary>
    public const string SCORE = "SCORE";
    public const string SERIES = "SERIES";
    public const string TAP_TO_CONTINUE = "TAP_TO_CONTINUE";
    public const string TEST_MATCH = "TEST_MATCH";
    public const string TUT_COMPLETE_WELL_DONE = "TUT_COMPLETE_WELL_DONE";
    /// <summary>
    /// Unlike the upper-case keys around it, this key and its value are mixed case, so it must be
    /// referenced with exactly this spelling.
    /// </summary>
    public const string Target = "Target";
    public const string WAITING_FOR_OPP = "WAITING_FOR_OPP";
}
