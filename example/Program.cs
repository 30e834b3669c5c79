// The game's start: does Unity's part (the scene, the frame loop, the input) and plays an input
// script, printing what a player would see after each command.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the game without a window: Start builds a fresh scene, Main feeds it one command per input
/// line, and Run turns each command into input and frames, then returns the text that Status,
/// Details or Inspect reads back from the live objects.
/// </summary>
public static class Example
{
    /// <summary>Starts the game as the player would: a fresh engine, the saved prefs, the scene.</summary>
    public static void Start(bool dpad = false, int seed = 1, string saveDir = null, int width = 1280, int height = 720)
    {
        // With no save directory given, prefs go to a "save" folder beside the program, so each
        // run keeps its prefs unless a directory is passed.
        Application.persistentDataPath = saveDir ?? Path.Combine(AppContext.BaseDirectory, "save");
        Application.version = typeof(playerController).Assembly.GetName().Version.ToString(3);
        // The host is reset before anything else, so a second Start does not inherit objects or
        // time from an earlier run.
        Host.Reset();
        // A fixed seed makes Unity's random sequence the same on every run, so one script always
        // prints the same lines.
        UnityEngine.Random.InitState(seed);
        Screen.width = width;
        Screen.height = height;
        // The screen size is set before the scene is built, so the build sees the final width and
        // height.
        Scene.Build(dpad);
        // One step after the build lets the new scene advance once before Main prints its first
        // status line.
        Host.Step();
    }

    public static int Main(string[] args)
    {
        string script = null, save = null;
        bool dpad = false;
        int seed = 1, width = 1280, height = 720;
        // Flags that take a value read it with ++i, so "--seed" as the last argument throws. Any
        // other argument is taken as the script path, and the last one wins.
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--dpad": dpad = true; break;
                case "--seed": seed = int.Parse(args[++i]); break;
                case "--save": save = args[++i]; break;
                case "--screen":
                    // "--screen 800x600" splits on 'x' into width 800 and height 600.
                    string[] wh = args[++i].Split('x');
                    width = int.Parse(wh[0]);
                    height = int.Parse(wh[1]);
                    break;
                default: script = args[i]; break;
            }
        }
        // With no script path, commands come from standard input.
        TextReader input = script == null ? Console.In : new StreamReader(script);
        Start(dpad, seed, save, width, height);
        // The status is printed once before any command, so the first line of output shows the
        // starting scene.
        Console.WriteLine(Status());
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines that start with '#' are comments in the script and never reach
            // Run.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            // A failing command prints its line and the exception message, then play goes on with
            // the next line. Main always returns 0, even after errors.
            try { Console.WriteLine(Run(Words(line))); }
            catch (Exception e) { Console.WriteLine("error: " + line + ": " + e.Message); }
        }
        return 0;
    }

    /// <summary>
    /// Splits on spaces, but a pair of double quotes keeps the spaces inside it and is itself
    /// dropped. For example, ui "Menu Button" gives ["ui", "Menu Button"]. The space added to the
    /// end of the line flushes the last word.
    /// </summary>
    static List<string> Words(string line)
    {
        var words = new List<string>();
        var word = new StringBuilder();
        bool quoted = false;
        foreach (char c in line + " ")
        {
            if (c == '"') quoted = !quoted;
            else if (c == ' ' && !quoted) { if (word.Length > 0) words.Add(word.ToString()); word.Clear(); }
            else word.Append(c);
        }
        return words;
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse as one half, whatever the machine's locale.
    /// </summary>
    static float F(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }

    /// <summary>Plays one command and returns what the player sees.</summary>
    public static string Run(List<string> w)
    {
        // rest is every word after the command, joined by single spaces, so names that contain
        // spaces work without quotes.
        string rest = string.Join(" ", w.GetRange(1, w.Count - 1));
        switch (w[0])
        {
            case "wait": Host.Run(F(w[1])); break;
            case "key":
                // Key names match KeyCode members, ignoring case. For "key space 0.5", the key is
                // held for 0.5 seconds, then released, and one more frame is stepped so the
                // release is seen.
                var key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
                Input.SetKey(key, true);
                Host.Run(F(w[2]));
                Input.SetKey(key, false);
                Host.Step();
                break;
            // touch x y s holds the pointer at screen position (x, y) for s seconds. tap does the
            // same with no hold, and click reuses the current mouse position.
            case "touch": Touch(F(w[1]), F(w[2]), F(w[3])); break;
            case "tap": Touch(F(w[1]), F(w[2]), 0); break;
            case "click": Touch(Input.mousePosition.x, Input.mousePosition.y, 0); break;
            case "ui": UiEvent(Host.Click(rest), rest); break;
            case "hover": UiEvent(Host.Hover(rest), rest); break;
            case "drag": UiEvent(Host.Drag(w[1], w[2]), w[1] + " and " + w[2]); break;
            // inspect and state return their own text. All other commands fall through to the
            // plain status line.
            case "inspect": return Inspect(rest) + "\n" + Status();
            case "state": return Status() + "\n" + Details();
            default: throw new ArgumentException("unknown command");
        }
        return Status();
    }

    // A UI event is taken within a frame, as the event system does.
    static void UiEvent(bool taken, string name)
    {
        // When no UI object takes the event, no frame is stepped, and Main prints the message as
        // an error.
        if (!taken) throw new ArgumentException("no active UI object named " + name + " takes that");
        Host.Step();
    }

    /// <summary>
    /// The press and the release each get their own frame, so even a zero-second tap is seen as
    /// down in one frame and up in the next.
    /// </summary>
    static void Touch(float x, float y, float seconds)
    {
        Input.SetPointer(true, new Vector3(x, y, 0));
        Host.Step();
        Host.Run(seconds);
        Input.SetPointer(false, new Vector3(x, y, 0));
        Host.Step();
    }

    /// <summary>
    /// Returns the first TextMeshPro text found on or under the named object, or an empty string
    /// when the object or its text is missing.
    /// </summary>
    static string Shown(string objectName)
    {
        GameObject go = GameObject.Find(objectName);
        return go == null ? "" : go.GetComponentInChildren<TextMeshProUGUI>()?.text ?? "";
    }

    /// <summary>The line printed after each command.</summary>
    public static string Status()
    {
        // Time is printed with two decimals. Before the player exists, only the active scene name
        // is added.
        var s = new StringBuilder("t=" + Time.time.ToString("0.00"));
        playerController p = playerController.pCon;
        if (p == null) return s + " scene=" + Host.ActiveScene;
        playerHealthController hp = playerHealthController.hp;
        s.Append(" pos=" + (Vector2)p.transform.position + " hp=" + hp.playerCurrentHealth + "/" + hp.playerMaxHealth);
        s.Append(" lv=" + playerStats.pStats.currentLevel + " xp=" + playerStats.pStats.currentXPAmount + " coins=" + statTracker.st.coins);
        s.Append(gameEventManager.geMan.pauseToggle ? " paused" : " running");
        s.Append(" floor=" + (levelManager.levelMan.currentStage + 1));
        // The status text and the dialogue are printed only while their objects are active, so
        // hidden leftover text never shows.
        if (UIManager.uiMan.statusText.activeSelf) s.Append(" status=\"" + UIManager.uiMan.statusValue.text + "\"");
        if (dialogueManager.dman.dialogueBox.activeSelf)
        {
            // The speaker's name prefixes the line only when the name plate is shown.
            string who = dialogueManager.dman.namePlate.activeSelf ? dialogueManager.dman.name.text + ": " : "";
            s.Append(" dialogue=\"" + who + dialogueManager.dman.dText.text + "\"");
        }
        string prompt = Shown("Prompt");
        // Line breaks and runs of spaces in the prompt collapse into single spaces: "Use\n  key?"
        // prints as "Use key?".
        if (prompt != "") s.Append(" prompt=\"" + string.Join(" ", prompt.Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries)) + "\"");
        return s.ToString();
    }

    /// <summary>
    /// Lists inventory slots that hold an item (ID not -1) and have an ItemData icon, searching
    /// inactive children too. The amount is shown only above 1.
    /// </summary>
    static string Details()
    {
        var s = new StringBuilder("  inventory:");
        for (int i = 0; i < Inventory.inv.items.Count; i++)
        {
            Item item = Inventory.inv.items[i];
            if (item.ID == -1) continue;
            ItemData[] icons = Inventory.inv.slots[i].GetComponentsInChildren<ItemData>(true);
            if (icons.Length == 0) continue;
            ItemData data = icons[0];
            s.Append(" [" + i + "] " + item.Title + (data.amount > 1 ? " x" + data.amount : "") + (data.isEquiped ? " (equipped)" : ""));
        }
        s.Append("\n  attack=" + playerAttackTypes.pat.attackNumber + " armor=" + playerStats.pStats.armor + " damageBonus=" + playerStats.pStats.damageBonus);
        s.Append(" kills=" + statTracker.st.kills + " deaths=" + statTracker.st.deaths + " menuOpen=" + buttonRelay.menuOpen);
        return s.ToString();
    }

    /// <summary>An object as a player (or the Inspector) would see it.</summary>
    public static string Inspect(string name)
    {
        GameObject go = Host.Find(name);
        if (go == null) throw new ArgumentException("no object named " + name);
        var s = new StringBuilder(go.name + (go.activeInHierarchy ? " active" : " inactive") + " at " + go.transform.position);
        // Each component is written by its first matching case only, so SpriteRenderer must stay
        // before the general Renderer case. Components that match no case add nothing, and only
        // MonoBehaviours from the game's assembly get their fields listed.
        foreach (Component c in go.GetComponents<Component>())
        {
            switch (c)
            {
                case SpriteRenderer r: s.Append("\n  sprite=" + r.sprite + " color=" + r.color + (r.flipX ? " flipX" : "") + (r.enabled ? "" : " hidden")); break;
                case TMP_Text t: s.Append("\n  text=\"" + t.text + "\" color=" + t.color); break;
                // Casting to Color32 prints the colour as 0–255 channels instead of floats.
                case Image i: s.Append("\n  image sprite=" + i.sprite + " color=" + (Color32)i.color + " material=" + Material(i.materialForRendering)); break;
                case Slider sl: s.Append("\n  slider " + sl.minValue + ".." + sl.maxValue + " value=" + sl.value); break;
                case Button b: s.Append("\n  button interactable=" + b.interactable); break;
                case Camera cam: s.Append("\n  camera size=" + cam.orthographicSize + " rect=" + cam.rect); break;
                case Renderer r: s.Append("\n  material=" + Material(r.sharedMaterial)); break;
                case Animator an: s.Append("\n  animator"); foreach (var p in an.Parameters) s.Append(" " + p.Key + "=" + p.Value); break;
                case Rigidbody rb: s.Append("\n  rigidbody angularVelocity=" + rb.angularVelocity); break;
                case AudioSource a: s.Append("\n  audio clip=" + a.clip?.name + " volume=" + a.volume + (a.isPlaying ? " playing" : "")); break;
                case Collider2D col: s.Append("\n  collider " + (col.enabled ? "on" : "off")); break;
                case MonoBehaviour m when m.GetType().Assembly == typeof(playerController).Assembly: s.Append("\n  " + Fields(m)); break;
            }
        }
        return s.ToString();
    }

    static string Material(Material m)
    {
        // A missing material prints as an empty string. Otherwise its name is followed by each of
        // its stored values.
        if (m == null) return "";
        var s = new StringBuilder(m.name);
        foreach (var v in m.Values) s.Append(" " + v.Key + "=" + v.Value);
        return s.ToString();
    }

    /// <summary>
    /// Lists public instance fields only. Unity objects print their name, or "none" when unassigned
    /// or destroyed. Arrays print only their length, and other nulls print "none".
    /// </summary>
    static string Fields(MonoBehaviour m)
    {
        var s = new StringBuilder(m.GetType().Name + ":");
        foreach (FieldInfo f in m.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object v = f.GetValue(m);
            string text = v is UnityEngine.Object o ? (o == null ? "none" : o.name) : v is Array a ? "[" + a.Length + "]" : v?.ToString() ?? "none";
            s.Append(" " + f.Name + "=" + text);
        }
        return s.ToString();
    }
}
