/*
 * Runs the game from the console instead of the Unity player, driving frames and input by hand.
 * Main chooses a game server, points three host names at it through UNITY_HOST_MAP, registers the
 * scene builders, loads "Logos" and steps until the "Menu" scene is active. It then reads one
 * command per line. Execute turns each command into input or scene calls on Host, Input and GUI,
 * lets the game run briefly, and returns the text of Show. Show walks the active root objects and
 * lists their screens, popups, texts and buttons, plus anything drawn in immediate mode.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Privador.UI;
using Sdks.GameServer;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// Starts the program as Unity would: the stand-in servers, the scene builders, the splash; then
    /// steps frames and reads typed commands, printing what the screen shows after each.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// One simulated frame at 30 frames a second. Every Step and Run call here uses it, so one
        /// second of game time is 30 steps.
        /// </summary>
        const float Frame = 1f / 30f;

        public static void Main(string[] args)
        {
            // With GAME_SERVER_URL set, the game server of another process is used instead of a new one.
            string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            // A using block on a null reference is legal C#, and Dispose is skipped. With
            // GAME_SERVER_URL set, no server is created or disposed here.
            using (GameServer server = url == null ? new GameServer() : null)
            {
                // When the variable is set, url is already non-null and server.Url, on a null
                // server, is never evaluated.
                url = url ?? server.Url;
                Console.Error.WriteLine("game server: " + url);
                Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "gameserver=" + new Uri(url).Authority + ",graph.facebook.com=" + new Uri(url).Authority + ",static.example=" + new Uri(url).Authority);
                // Must come before LoadScene, or "Logos" would have no builder to run.
                SceneBuilders.Register(url);
                UnityEngine.SceneManagement.SceneManager.LoadScene("Logos");
                // One frame is stepped so the splash's objects exist before the first print.
                Host.Step(Frame);
                Console.WriteLine(Show());
                // The splash moves on to "Menu" by itself. 15 simulated seconds is the limit
                // handed to RunUntil. Another half second (15 frames) then passes before the menu
                // is printed.
                Host.RunUntil(() => Host.ActiveScene == "Menu", 15f, Frame);
                Host.Run(0.5f, Frame);
                Console.WriteLine(Show());
                string line;
                // The loop ends when the game asks to quit, when input runs out (ReadLine returns
                // null), or when Execute returns null for "quit".
                while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
                {
                    // Blank lines are skipped without echo and without stepping any frames.
                    if (line.Trim().Length == 0)
                    {
                        continue;
                    }
                    // The command is echoed so that each printed screen follows the command that
                    // produced it.
                    Console.WriteLine("> " + line);
                    string result = Execute(line.Trim());
                    if (result == null)
                    {
                        break;
                    }
                    Console.WriteLine(result);
                }
            }
        }

        /// <summary>Runs one command; null ends the program.</summary>
        public static string Execute(string line)
        {
            // There are at most three parts, so the third keeps its spaces. "type Name a b" gives
            // ["type", "Name", "a b"].
            string[] parts = line.Split(' ', 3);
            switch (parts[0])
            {
                case "click":
                    // The name is the whole rest of the line after "click ", so names with spaces
                    // work. "click Sign In" looks for "Sign In", and a bare "click" looks for the
                    // empty name.
                    Selectable target = FindControl(parts.Length > 1 ? line.Substring(6) : "");
                    // A tap: the finger goes down and up where it is, then the control takes the click.
                    Input.PressMouse(0, Input.mousePosition);
                    Host.Step(Frame);
                    Input.ReleaseMouse(0, Input.mousePosition);
                    // The finger press and release above happen even when no control matches.
                    // After that, a Button is tried first, then a Toggle, then a "[name]" entry
                    // drawn by the immediate-mode GUI; otherwise an error line is returned.
                    if (target is Button button) button.OnPointerClick(null);
                    else if (target is Toggle toggle) toggle.OnPointerClick(null);
                    else if (GUI.Drawn.Contains("[" + line.Substring(Math.Min(6, line.Length)) + "]")) GUI.PressButton(line.Substring(6));
                    else return "no button or toggle '" + line.Substring(Math.Min(6, line.Length)) + "' on the screen";
                    // Commands that break out of the switch all run the short settle loop below
                    // and return the new screen.
                    break;
                case "type":
                    InputField field = UnityEngine.Object.FindObjectsOfType<InputField>().FirstOrDefault(f => parts.Length > 1 && f.name == parts[1]);
                    if (field == null) return "no input field '" + (parts.Length > 1 ? parts[1] : "") + "'";
                    field.text = parts.Length > 2 ? parts[2] : "";
                    field.DeactivateInputField();
                    break;
                case "key":
                    KeyCode key;
                    // The key name is parsed ignoring case, so "space" and "Space" both give
                    // KeyCode.Space.
                    if (parts.Length < 2 || !Enum.TryParse(parts[1], true, out key)) return "unknown key";
                    // The key is held for exactly one frame; its release is then seen during the
                    // settle loop.
                    Input.PressKey(key);
                    Host.Step(Frame);
                    Input.ReleaseKey(key);
                    break;
                case "wait":
                    float seconds;
                    // A missing argument means one second. On a parse failure, TryParse sets
                    // seconds to 0, so "wait x" only runs the settle loop. The invariant culture
                    // makes "0.5" half a second in every locale.
                    float.TryParse(parts.Length > 1 ? parts[1] : "1", NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
                    Host.Run(seconds, Frame);
                    break;
                case "tap":
                    // A tap is sent both as the Mouse0 key and as mouse button 0 at the screen
                    // origin. It is held one frame and released for one frame. The result comes
                    // back straight away, without the settle loop.
                    Input.PressKey(KeyCode.Mouse0);
                    Input.PressMouse(0, Vector3.zero);
                    Host.Step(Frame);
                    Input.ReleaseKey(KeyCode.Mouse0);
                    Input.ReleaseMouse(0, Vector3.zero);
                    Host.Step(Frame);
                    return Show();
                case "swipe":
                    Vector2 dir;
                    // Unknown or missing directions return the list of valid ones, such as "swipe
                    // up|down|left|...". Case is ignored.
                    if (parts.Length < 2 || !Swipes.TryGetValue(parts[1].ToLowerInvariant(), out dir)) return "swipe " + string.Join("|", Swipes.Keys);
                    // The swipe starts at (400, 300) and ends 200 units along the direction.
                    // Diagonals are not normalised, so "upright" ends at (600, 500), about 283
                    // units away.
                    Vector3 from = new Vector3(400, 300, 0);
                    Input.PressMouse(0, from);
                    Host.Step(Frame);
                    Input.ReleaseMouse(0, from + (Vector3)(dir * 200));
                    Host.Step(Frame);
                    return Show();
                case "scene":
                    // A missing name loads the scene named "" instead.
                    UnityEngine.SceneManagement.SceneManager.LoadScene(parts.Length > 1 ? parts[1] : "");
                    break;
                // "show" only runs the settle loop and prints.
                case "show":
                    break;
                case "quit":
                    return null;
                default:
                    // Unknown commands return the help line without stepping any frames.
                    return "commands: click NAME, type NAME TEXT, key NAME, tap, swipe DIRECTION, wait SECONDS, scene NAME, show, quit";
            }
            // Lets the game react for up to 0.3 s in Frame steps, about nine or ten frames
            // depending on float rounding of t. It stops early as soon as the game asks to quit.
            for (float t = 0; t < 0.3f && !Host.QuitRequested; t += Frame) Host.Run(Frame, Frame);
            return Host.QuitRequested ? "(the game quit)" : Show();
        }

        // Screen directions of a swipe (y up).
        static readonly Dictionary<string, Vector2> Swipes = new Dictionary<string, Vector2>
        {
            { "up", new Vector2(0, 1) }, { "down", new Vector2(0, -1) }, { "left", new Vector2(-1, 0) }, { "right", new Vector2(1, 0) },
            { "upleft", new Vector2(-1, 1) }, { "upright", new Vector2(1, 1) }, { "downleft", new Vector2(-1, -1) }, { "downright", new Vector2(1, -1) }
        };

        // A popup in front takes the click; else the open screens; else anything active.
        static Selectable FindControl(string name)
        {
            // Only interactable buttons and toggles with exactly this name count. Within each
            // priority tier below, the first one found wins, and null is returned when none match.
            List<Selectable> controls = UnityEngine.Object.FindObjectsOfType<Selectable>().Where(s => s.name == name && s.IsInteractable() && (s is Button || s is Toggle)).ToList();
            return controls.FirstOrDefault(c => c.GetComponentInParent<UIPopUpManager>() != null || c.GetComponentInParent<DefaultUI>() != null)
                ?? controls.FirstOrDefault(c => c.GetComponentInParent<UIScreen>() != null)
                ?? controls.FirstOrDefault();
        }

        /// <summary>The active scene, the open screens and popups, and the texts and buttons on them.</summary>
        public static string Show()
        {
            // The first line always names the active scene.
            var lines = new List<string> { "[scene " + Host.ActiveScene + "]" };
            // Roots that are inactive are skipped entirely, hidden children included.
            foreach (GameObject root in Host.Roots().Where(r => r.activeInHierarchy))
            {
                // GetComponentsInChildren leaves out inactive objects, so hidden screens are not
                // listed.
                UIScreen[] screens = root.GetComponentsInChildren<UIScreen>();
                if (screens.Length > 0)
                {
                    foreach (UIScreen screen in screens) Describe(lines, screen.gameObject, "screen " + screen.screenID);
                }
                // Any active object whose name ends in "Popup" is listed, case included.
                // "SignInPopup" is listed, but "ExitPopUp" is not and only shows inside its
                // screen.
                foreach (Transform panel in root.GetComponentsInChildren<Transform>().Where(t => t.name.EndsWith("Popup")))
                {
                    Describe(lines, panel.gameObject, "popup " + panel.name);
                }
                // A root with no screens and no popup manager, such as the splash, is listed
                // whole. Its active children's names go in the title, for example "Logos
                // (CompanyLogo, SponsorLogo, BundleVersionChecker, ServerTimerGetter)".
                if (screens.Length == 0 && root.GetComponentInChildren<UIPopUpManager>() == null && root.transform.childCount > 0)
                {
                    Describe(lines, root, root.name + " (" + string.Join(", ", root.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name)) + ")");
                }
            }
            // Buttons drawn through GUI appear as a single space-separated line after the scene's
            // objects.
            if (GUI.Drawn.Count > 0) lines.Add("  immediate-mode screen:" + Environment.NewLine + "    " + string.Join(" ", GUI.Drawn));
            return string.Join(Environment.NewLine, lines);
        }

        static void Describe(List<string> lines, GameObject panel, string title)
        {
            lines.Add("  " + title + ":");
            // Texts under a Button are left out here because they print as that button's label.
            // Empty texts are skipped, and line breaks become " / ".
            foreach (Text text in panel.GetComponentsInChildren<Text>().Where(t => t.GetComponentInParent<Button>() == null && t.text.Length > 0))
            {
                lines.Add("    " + text.text.Replace("\n", " / "));
            }
            // Each control prints as [name "label"], with " (off)" added when it is not
            // interactable. A button whose only text is its own name prints as plain [Close].
            string buttons = string.Join(" ", panel.GetComponentsInChildren<Selectable>().Where(s => s is Button || s is Toggle).Select(s => "[" + s.name + Label(s) + (s.IsInteractable() ? "" : " (off)") + "]"));
            if (buttons.Length > 0) lines.Add("    " + buttons);
        }

        // The texts a button holds (its label, a row's name, hours or reward), beside its name.
        static string Label(Selectable control)
        {
            // A text counts only when its nearest Button ancestor is this control, so texts of
            // nested buttons are excluded. A Toggle is never a Button, so a toggle always shows
            // just its name.
            string label = string.Join(" / ", control.GetComponentsInChildren<Text>().Where(t => t.GetComponentInParent<Button>() == control && t.text.Length > 0 && t.text != control.name).Select(t => t.text.Replace("\n", " / ")));
            return label.Length > 0 ? " \"" + label + "\"" : "";
        }
    }
}
