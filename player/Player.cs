// The start: plays the Unity player's part in short. It loads the scene, runs frames, takes typed input
// (taps, pointer moves, waits, pause/quit) and prints the screen as text. The game's work is the scripts'.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Drives the game from text commands, one line at a time, and returns what the screen shows as
/// text.
/// </summary>
public static class Player
{
    /// <summary>
    /// Set by the quit command. Main stops reading commands once it is true and then skips its own
    /// Engine.Quit.
    /// </summary>
    public static bool Quit;

    // Starts the game as a fresh process would: engine and script statics back to their initial values.
    public static void Start(int? seed = null, string prefsPath = "playerprefs.json", string analyticsLog = "umeng.log")
    {
        Engine.Reset();
        // Open generic types and types whose names begin with "<" are skipped.
        foreach (var type in typeof(GameController).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters && !t.Name.StartsWith("<")))
        {
            // Each static field that is not const or readonly goes back to its default: a fresh
            // zero value for value types, null for the rest.
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
                f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            if (type.TypeInitializer == null) continue;
            // The runtime runs a static constructor only once per process, so it is called from a
            // dynamic method that skips visibility checks. This puts field initializers back as a
            // new process would have them.
            var rerun = new DynamicMethod("cctor", null, Type.EmptyTypes, type.Module, true);
            var il = rerun.GetILGenerator();
            il.Emit(OpCodes.Call, type.TypeInitializer);
            il.Emit(OpCodes.Ret);
            rerun.Invoke(null, null);
        }
        PlayerPrefs.FilePath = prefsPath;
        Umeng.Analytics.LogPath = analyticsLog;
        // Without a seed, Random's state is not set here.
        if (seed != null) UnityEngine.Random.InitState(seed.Value);
        // Clearing the flag lets Main's loop run again after an earlier quit.
        Quit = false;
        // Half a second of frames lets the scene's scripts set up before the first command.
        Engine.LoadScene(Path.Combine(Resources.Root, "Scene", "Battle.view"), "Battle");
        Engine.Run(0.5f);
    }

    /// <summary>
    /// Valid only after PanelManager's Awake has set instance.
    /// </summary>
    static Transform UIRoot { get { return PanelManager.instance.transform; } }

    /// <summary>
    /// Splits a line into a command and an argument. Commands that give input run one Engine.Frame
    /// so it is handled before the next line. "wait 1.5" runs 1.5 s, and "# note" or "#note" does
    /// nothing. The return value is text to print, with "" for nothing.
    /// </summary>
    public static string Execute(string line)
    {
        // Splitting into at most two parts keeps a quoted label with spaces whole.
        var words = line.Trim().Split(' ', 2);
        var arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "": case "#": return "";
            case "click": { var r = Click(arg); Engine.Frame(); return r; }
            case "down": EventSystem.PointerDown(Point(arg)); Engine.Frame(); return "";
            case "move": Move(Point(arg)); Engine.Frame(); return "";
            // Release happens at the current pointer position, where the last down or move left
            // it.
            case "up": EventSystem.PointerUp(Input.mousePosition); Engine.Frame(); return "";
            // An argument that is not a number throws FormatException.
            case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); return "";
            case "show": return Show();
            case "pause": Engine.Pause(true); return "";
            // Resume runs a frame, but pause does not.
            case "resume": Engine.Pause(false); Engine.Frame(); return "";
            case "quit": Engine.Quit(); Quit = true; return "";
            default: return line.StartsWith("#") ? "" : "unknown command: " + line;
        }
    }

    static Vector2 Point(string arg)
    {
        // "120 340" gives (120,340), and extra spaces are dropped. Fewer than two numbers throws.
        var p = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        return new Vector2(p[0], p[1]);
    }

    // A finger's drag: the pointer passes through the points on the way (a drag event per 100 pixels at most).
    static void Move(Vector2 to)
    {
        Vector2 from = Input.mousePosition;
        // From (0,0) to (250,0), 250/100 rounds up to 3 steps, at x 83.3, 166.7 and 250. Zero
        // distance still sends one event at the target.
        int steps = Math.Max(1, Mathf.CeilToInt(Vector2.Distance(from, to) / 100f));
        for (int i = 1; i <= steps; i++) EventSystem.PointerMove(Vector2.Lerp(from, to, (float)i / steps));
    }

    /// <summary>
    /// A quoted argument is a button label; anything else is a path under the UI root. A missing or
    /// inactive target reports that nothing is there. A target that is disabled or not interactable
    /// is still tapped but reported as not responding.
    /// </summary>
    static string Click(string arg)
    {
        GameObject target = null;
        if (arg.StartsWith("\""))
        {
            // Trim removes every leading and trailing quote mark.
            var label = arg.Trim('"');
            // With several matches, the last button in the listed order wins.
            target = Buttons().LastOrDefault(b => Label(b) == label)?.gameObject;
        }
        else target = UIRoot.Find(arg)?.gameObject;
        if (target == null || !target.activeInHierarchy) return "nothing to tap at " + arg;
        var button = target.GetComponent<Selectable>();
        var dead = button != null && (!button.enabled || !button.interactable);
        EventSystem.Tap(target);
        return dead ? arg + " does not respond" : "";
    }

    static IEnumerable<Selectable> Buttons()
    {
        return Engine.AllActive().Where(g => g.transform.IsChildOf(UIRoot)).SelectMany(g => g.GetComponents<Button>());
    }

    static string Label(Component c)
    {
        var texts = c.GetComponentsInChildren<Text>(true);
        var shown = texts.Where(t => t.gameObject.activeInHierarchy).Select(t => t.text).ToList();
        // Visible texts are joined with spaces. If none is active, the first text is used even if
        // hidden, and a button with no Text gives null.
        return shown.Count > 0 ? string.Join(" ", shown) : texts.FirstOrDefault()?.text;
    }

    static string PathOf(Transform t, Transform top)
    {
        var parts = new List<string>();
        // Names run from t up to, but not including, top. Panel/Bottom/Play under Panel gives
        // "Bottom/Play", and t equal to top gives "".
        for (; t != null && t != top; t = t.parent) parts.Insert(0, t.name);
        return string.Join("/", parts);
    }

    /// <summary>
    /// For each active panel, lists visible texts, buttons and slider values by path. Cloned
    /// buttons inside a scroll view are replaced by the grid rows. After the panels come the board
    /// and a score line.
    /// </summary>
    public static string Show()
    {
        var sb = new StringBuilder();
        foreach (Transform panel in UIRoot)
        {
            if (!panel.gameObject.activeSelf) continue;
            sb.AppendLine("== " + panel.name);
            bool grid = false;
            foreach (var go in Engine.AllActive().Where(g => g.transform.IsChildOf(panel)))
            {
                var text = go.GetComponent<Text>();
                var button = go.GetComponent<Button>();
                var path = PathOf(go.transform, panel);
                // The grid is printed once, at the first such button in each panel, and later ones
                // are skipped.
                if (button != null && path.Contains("(Clone)") && go.transform.GetComponentInParent<ScrollRect>() != null)
                {
                    if (!grid) sb.Append(Grid(go.transform.GetComponentInParent<ScrollRect>()));
                    grid = true;
                    continue;
                }
                // Texts under a button are left out here because they show as the button's label.
                if (text != null && text.text != "" && go.transform.GetComponentInParent<Button>() == null)
                    sb.AppendLine("  " + path + ": " + text.text);
                if (button != null)
                    sb.AppendLine("  [" + (Label(button) ?? go.name) + "] " + path + (button.enabled && button.interactable ? "" : " (locked)"));
                var slider = go.GetComponent<Slider>();
                // "0.##" prints 0.5 as "0.5" and 1 as "1".
                if (slider != null) sb.AppendLine("  " + path + " = " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
            }
        }
        var map = GameController._instance.mapRoot;
        // Keeps blocks not destroyed, below local y 12.5 and with their sprite shown. They are
        // ordered top row first, then left to right.
        var blocks = map.levelBuilder.TileLevelParent.GetComponentsInChildren<BaseCollider>()
            .Where(b => !b.isDestory && b.transform.localPosition.y < 12.5f && b.mSprite.enabled)
            .OrderByDescending(b => b.transform.localPosition.y).ThenBy(b => b.transform.localPosition.x).ToList();
        // The board appears in battle or while blocks remain.
        if (mGameData.OnBattle || blocks.Count > 0)
        {
            sb.AppendLine("== board (column,row points kind)");
            foreach (var b in blocks)
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "  {0},{1} {2} {3}{4}", Mathf.RoundToInt(b.transform.localPosition.x),
                    Mathf.RoundToInt(b.transform.localPosition.y), b is ChunkCollider c ? c.Score.ToString() : "-", b.name,
                    (b is SwitchChunkCollider { isClosed: true } || b is FixationSwitchCollider { isClosed: true } ? " closed" : "") + (b is ChunkCollider { isDiamond: true } ? " diamond" : "")));
            if (map.transform.Find("Dangerous").gameObject.activeSelf) sb.AppendLine("  danger warning");
            // Unity's bool test drops destroyed entries. "flying" counts balls with nonzero
            // velocity.
            var balls = map.shootGun.Balllist.Where(x => x).ToList();
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "  balls {0}, flying {1}", balls.Count,
                UnityEngine.Object.FindObjectsOfType<RigdiBall>().Count(r => r.BallRigidbody.velocity.sqrMagnitude > 0)));
        }
        // Printed on every call, in battle or not.
        sb.AppendLine("score " + mGameData.CurrentScore + ", stars " + mGameData.TotalScore + ", gems " + mGameData.CurrentGems + (mGameData.OnBattle ? ", in battle" : ""));
        return sb.ToString();
    }

    // The level grid as the screen shows it: the rows the scroll view lets through, top down, a line each.
    static string Grid(ScrollRect scroll)
    {
        var view = (RectTransform)scroll.transform;
        var sb = new StringBuilder();
        foreach (var row in scroll.content.Cast<Transform>().OrderByDescending(r => r.position.y))
        {
            // Half the view height plus half the row height, in world units, less 0.01. A view 800
            // high and a row 100 high at scale 1 give 449.99, so a row counts while its centre is
            // less than that from the view's centre.
            float reach = (view.sizeDelta.y * view.lossyScale.y + ((RectTransform)row).sizeDelta.y * row.lossyScale.y) / 2f - 0.01f;
            // Passing false lists only active buttons, and rows without any are skipped.
            var buttons = row.GetComponentsInChildren<Button>(false);
            if (Math.Abs(row.position.y - view.position.y) < reach && buttons.Length > 0)
                sb.AppendLine("  " + string.Join(" ", buttons.Select(b => "[" + Label(b) + (b.enabled && b.interactable ? "]" : " locked]"))));
        }
        return sb.ToString();
    }

    /// <summary>
    /// Arguments look like "--seed 7 --prefs p.json script.txt". The last bare argument is the
    /// script; without one, commands come from stdin. A flag with no value after it throws. The
    /// loop ends at quit or end of input, and each non-empty output ends with a newline.
    /// </summary>
    public static int Main(string[] args)
    {
        int? seed = null;
        string prefs = "playerprefs.json", log = "umeng.log", script = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--seed") seed = int.Parse(args[++i]);
            else if (args[i] == "--prefs") prefs = args[++i];
            else if (args[i] == "--log") log = args[++i];
            else script = args[i];
        }
        Start(seed, prefs, log);
        var input = script != null ? new StreamReader(script) : Console.In;
        string line;
        while (!Quit && (line = input.ReadLine()) != null)
        {
            var output = Execute(line);
            if (output != "") Console.Write(output.EndsWith("\n") ? output : output + "\n");
        }
        if (!Quit) Engine.Quit();
        return 0;
    }
}
