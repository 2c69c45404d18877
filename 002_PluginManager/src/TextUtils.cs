/*
 * Looks up display strings by Locale key in a fixed English table and fills {0}-style placeholders
 * through string.Format; Set writes the result straight into a UI Text.
 */
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The English text for a Locale key, formatted with the given arguments; a key with no text
/// gives the key itself.
/// </summary>
public static class TextUtils
{
    /// <summary>
    /// The table is built when the class is first used; two entries with the same Locale value
    /// would make the initializer's Add throw there, so every key must be unique.
    /// </summary>
    static readonly Dictionary<string, string> english = new Dictionary<string, string>
    {
        { Locale.BALLS, "Balls" },
        { Locale.BALLS_FACED, "Balls Faced: {0}" },
        { Locale.BEST, "Best" },
        { Locale.BOWLER, "Bowler" },
        { Locale.BOWLING_HELP_ONE, "Choose the swing of the delivery" },
        { Locale.BOWLING_HELP_TWO, "Release at the right moment for pace" },
        { Locale.BOWLING_HELP_THREE, "Tap where the ball should pitch" },
        { Locale.CAREER, "Career" },
        { Locale.CAUGHT, "Caught!" },
        { Locale.COMMENTARY_DOWNLOADING_FAILED, "Commentary download failed" },
        { Locale.COMMENTARY_DOWNLOADING_IN_PROGRESS, "Commentary is downloading" },
        { Locale.COMPLETED, "Completed" },
        { Locale.CONFIRM_EMAIL_INCORRECT, "The e-mail addresses do not match" },
        { Locale.CONFIRM_EXIT_TITLE, "Do you want to exit?" },
        { Locale.CONFIRM_ITEM_PURCHASE, "Do you want to buy" },
        { Locale.ENTER_EMAIL_ID, "Enter your e-mail address" },
        { Locale.GO_, "GO!" },
        { Locale.HGC_COMING_SOON, "Coming soon" },
        { Locale.HGC_COMPLETED, "Completed" },
        { Locale.INVALID_EMAIL_ID, "Invalid e-mail address" },
        { Locale.KEEPER_TUT_IN_SWING, "This ball swings in: tap the lit spot to take it" },
        { Locale.KEEPER_TUT_OUT_SWING, "This ball swings away: tap the lit spot to take it" },
        { Locale.KEEPER_TUT_STRAIGHT, "A straight ball: tap the lit spot to take it" },
        { Locale.IN_APP_STORE_REDIRECT_TITLE, "Insufficient coins. Go to the store?" },
        { Locale.LEFT_ARM, "Left Arm" },
        { Locale.MISSED, "Missed" },
        { Locale.NO_COINS_ALERT, "Not enough coins. Buy more?" },
        { Locale.NO_INTERNET, "No internet connection" },
        { Locale.OPPONENT, "Opponent" },
        { Locale.OVERS, "Overs" },
        { Locale.RANK, "Rank" },
        { Locale.RESTART_STORY_CONFIRMATION, "Your progress will be lost. Start a new game?" },
        { Locale.RIGHT_ARM, "Right Arm" },
        { Locale.SCORE, "Score" },
        { Locale.SERIES, "Series" },
        { Locale.TAP_TO_CONTINUE, "Tap to continue" },
        { Locale.TEST_MATCH, "Test Match" },
        { Locale.TUT_COMPLETE_WELL_DONE, "Well done!" },
        { Locale.Target, "Target" },
        { Locale.WAITING_FOR_OPP, "Waiting for opponent" },
    };

    public static string Get(string key, params object[] args)
    {
        string text;
        // A null key skips the lookup, since a dictionary lookup throws on a null key.
        if (key == null || !english.TryGetValue(key, out text))
        {
            // An unknown key is returned as the text, so the screen shows the key instead of
            // failing.
            text = key;
        }
        // Formatting runs only when there is at least one argument: Get(Locale.BALLS_FACED, 12)
        // gives "Balls Faced: 12", while Get(Locale.BALLS_FACED) keeps the raw {0}. Passing an
        // explicit null array also skips formatting.
        return args != null && args.Length > 0 ? string.Format(text, args) : text;
    }

    public static void Set(Text label, string key, params object[] args)
    {
        // A null label is ignored.
        if (label != null)
        {
            label.text = Get(key, args);
        }
    }
}
