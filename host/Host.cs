/*
 * Starts the game in a fresh engine and drives it from typed commands, returning after each one
 * the text a player would see change. The constructor resets and registers everything, sends
 * Console output into a private buffer and hooks Report to Engine.Unloading before loading the
 * first scene. Run splits a line into words, dispatches on the first and, whatever happened,
 * returns Changes. Changes runs Report, which compares each object's shown state and text with the
 * previous snapshot held in seen, prints the differences into the same buffer, then drains it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part of starting the game: registers the scenes and prefabs, starts the first scene,
/// steps frames, and runs typed commands, reporting what a player would see change.
/// </summary>
public class Host
{
    public const string FirstScene = "Logo";
    /// <summary>
    /// Game logs and Print lines collect here together, in the order they happen, until Changes
    /// empties it.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    /// <summary>
    /// The last reported look of each object; replaced whole on every Report, so objects that leave
    /// the scene drop out.
    /// </summary>
    Dictionary<GameObject, (bool shown, string text)> seen = new Dictionary<GameObject, (bool, string)>();
    /// <summary>
    /// Starts empty, so the first Report always prints a scene line.
    /// </summary>
    string scene = "";

    /// <summary>Starts the game afresh; progress is kept in the files under <paramref name="dataFolder"/>.</summary>
    public Host(string dataFolder = null)
    {
        if (dataFolder != null)
        {
            Directory.CreateDirectory(dataFolder);
            PlayerPrefs.path = Path.Combine(dataFolder, "PlayerPrefs.txt");
        }
        // Runs whether or not a folder was given, after any path change, so prefs come from the
        // chosen file.
        PlayerPrefs.Reload();
        Engine.Reset();
        Scenes.Register();
        Prefabs.Register();
        // Redirected before the first scene loads, so anything its scripts write in Start lands in
        // the buffer.
        Console.SetOut(output);
        // Lets a scene about to be replaced be diffed and printed before its objects go.
        Engine.Unloading = Report;
        Engine.LoadScene(FirstScene);
        Engine.Step();
    }

    /// <summary>Runs one command and returns what changed, one line each.</summary>
    public string Run(string line)
    {
        // Empty entries are dropped, so repeated spaces make no blank words; a blank or '#' line
        // returns without calling Changes, leaving pending output for the next command.
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return "";
        try
        {
            switch (words[0])
            {
                case "wait": Engine.Run(Number(words[1])); break;
                case "call":
                    // Targets separated by ';' are one button's listeners, called in the same frame.
                    foreach (var listener in string.Join(" ", words.Skip(1)).Split(';'))
                    {
                        var w = listener.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        Call(w[0], w.Skip(1).ToArray());
                    }
                    Engine.Step();
                    break;
                case "swipe": Swipe(Number(words[1]), Number(words[2]), Number(words[3])); break;
                case "show": Print(Show(string.Join(" ", words.Skip(1)))); break;
                case "screen": Screen.width = (int)Number(words[1]); Screen.height = (int)Number(words[2]); break;
                case "scene": Engine.LoadScene(words[1]); Engine.Step(); break;
                case "toggle":
                    // First throws if no object has that name; the listener in words[2] is called
                    // with no arguments after the flip.
                    var toggle = Engine.Objects.First(g => g.name == words[1]).GetComponent<Toggle>();
                    toggle.isOn = !toggle.isOn;
                    Call(words[2]);
                    Engine.Step();
                    break;
                case "prefs": foreach (var p in PlayerPrefs.Snapshot()) Print(p.Key + " = " + p.Value); break;
                // "+30" trims to "30" and moves the clock 30 minutes forward.
                case "clock": UnbiasedTime.offset += TimeSpan.FromMinutes(Number(words[1].TrimStart('+'))); Engine.Step(); break;
                case "cloud": VoxelBusters.NativePlugins.CloudServices.ChangeFromAnotherDevice(words[1], string.Join(" ", words.Skip(2))); Engine.Step(); break;
                case "key":
                    // Parsed ignoring case, so "space" and "Space" both work; the key is held for
                    // words[2] seconds.
                    var key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
                    Input.SetKey(key, true);
                    Engine.Run(Number(words[2]));
                    Input.SetKey(key, false);
                    break;
                default: Print("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e) { Print("error: " + (e.InnerException ?? e).Message); }
        return Changes();
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
    /// <summary>
    /// Rounds to at most two decimals: 0.333 gives "0.33", 1 gives "1".
    /// </summary>
    static string Number(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }
    void Print(string s) { output.WriteLine(s); }

    /// <summary>Finds the component in the running scene and calls its public method, as a button's onClick does.</summary>
    public void Call(string target, params string[] args)
    {
        // Target is "Type.Method"; with no dot, parts[1] throws and Run prints the error.
        var parts = target.Split('.');
        var component = Engine.Objects.SelectMany(g => g.GetComponents<MonoBehaviour>())
            .OrderBy(c => c.gameObject.activeInHierarchy ? 0 : 1)
            .FirstOrDefault(c => c.GetType().Name == parts[0]);
        if (component == null) throw new ArgumentException("no " + parts[0] + " in scene " + scene);
        var method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .First(m => m.Name == parts[1] && !m.IsSpecialName && m.GetParameters().Length == args.Length);
        var values = method.GetParameters().Select((p, i) => p.ParameterType.IsEnum
            ? Enum.Parse(p.ParameterType, args[i]) : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        method.Invoke(component, values);
    }

    /// <summary>
    /// Presses at a world point and drags a short way toward the angle (degrees, counter-clockwise from +x),
    /// then lets the game run two seconds; eachFrame, when given, runs after every frame of it.
    /// </summary>
    public void Swipe(float x, float y, float angle, Action eachFrame = null)
    {
        var camera = Camera.main;
        Vector2 start = camera.WorldToScreenPoint(new Vector3(x, y, 0));
        // A 40-pixel screen step toward the angle: 90 degrees gives (0, 40), 180 gives (-40, 0).
        var step = new Vector2((float)Math.Cos(angle * Math.PI / 180), (float)Math.Sin(angle * Math.PI / 180)) * 40f;
        void Frame() { Engine.Step(); eachFrame?.Invoke(); }
        // Began at the start point, four Moved frames each one step further (160 pixels in all),
        // then Ended where the last move stopped.
        Input.SetTouches(new Touch { position = start, phase = TouchPhase.Began });
        Frame();
        for (int i = 1; i <= 4; i++)
        {
            Input.SetTouches(new Touch { position = start + step * i, deltaPosition = step, phase = TouchPhase.Moved });
            Frame();
        }
        Input.SetTouches(new Touch { position = start + step * 4, phase = TouchPhase.Ended });
        Frame();
        Engine.Run(2f, eachFrame);
    }

    static string Show(string name)
    {
        var all = Engine.Objects.Where(g => g.name == name).ToList();
        if (all.Count == 0) return name + ": not in scene";
        // Every object of that name gets its own line.
        return string.Join("\n", all.Select(go => name + ": " + (go.activeInHierarchy ? "active" : "inactive") + State(go)));
    }

    /// <summary>
    /// Only the first component of each kind is described, except audio sources and Animator
    /// parameters, which are all listed.
    /// </summary>
    static string State(GameObject go)
    {
        string s = "";
        if (go.GetComponents<Text>().FirstOrDefault() is Text t) s += " text '" + t.text + "'";
        if (go.GetComponents<Selectable>().FirstOrDefault() is Selectable b) s += b.interactable ? " interactable" : " not interactable";
        if (go.GetComponents<Toggle>().FirstOrDefault() is Toggle o) s += o.isOn ? " on" : " off";
        if (go.GetComponents<Image>().FirstOrDefault() is Image i) s += " fill " + Number(i.fillAmount) + " colour " + i.color;
        foreach (var a in go.GetComponents<AudioSource>())
            s += " playing " + (a.isPlaying ? a.clip?.name : "nothing") + (a.mute ? " muted" : " volume " + a.volume) + (a.lastShot != null ? " last shot " + a.lastShot.name : "");
        if (go.GetComponents<Camera>().FirstOrDefault() is Camera c) s += " size " + Number(c.orthographicSize) + " background " + c.backgroundColor;
        if (go.GetComponents<SpriteRenderer>().FirstOrDefault() is SpriteRenderer sprite) s += " sprite " + sprite.sprite?.name + " colour " + sprite.color;
        if (go.GetComponents<PostProcessingBehaviour>().FirstOrDefault()?.profile is PostProcessingProfile p)
            s += " motion blur " + Number(p.motionBlur.settings.frameBlending) + " chromatic aberration " + Number(p.chromaticAberration.settings.intensity)
                + " bloom " + Number(p.bloom.settings.bloom.intensity);
        // Only int-valued Animator parameters are listed.
        foreach (var parameter in go.GetComponents<Animator>().SelectMany(a => a.parameters).Where(v => v.Value is int)) s += " " + parameter.Key + "=" + parameter.Value;
        if (go.GetComponents<Rigidbody>().FirstOrDefault() is Rigidbody r) s += " spin " + r.angularVelocity;
        // A level's pieces (prefab clones) also tell where they stand.
        if (go.name.EndsWith("(Clone)")) s += " at " + (Vector2)go.transform.position;
        return s;
    }

    static (bool shown, string text) Look(GameObject go)
    {
        var t = go.GetComponents<Text>().FirstOrDefault();
        return (go.activeInHierarchy, t != null ? t.text : "");
    }

    /// <summary>What a player would see change since the last call: the scene, panels shown or hidden, texts.</summary>
    public string Changes()
    {
        // Reported first, so changes up to now reach the buffer before it is read and cleared.
        Report();
        var text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    /// <summary>Prints what changed since the last report; also called before each scene load, so a scene passed through is seen.</summary>
    void Report()
    {
        var now = new Dictionary<GameObject, (bool shown, string text)>();
        // Names containing '/' are skipped, so prefab parts named "Owner/part" are never reported.
        foreach (var go in Engine.Objects.Where(g => !g.name.Contains("/"))) now[go] = Look(go);
        string active = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        if (active != scene) { scene = active; Print("scene " + scene); }
        foreach (var pair in now)
        {
            // An object seen for the first time is compared with how it was built and an empty
            // text, so a panel that started shown and still is prints nothing. A text change is
            // printed instead of a shown/hidden change in the same report.
            if (!seen.TryGetValue(pair.Key, out var was)) was = (Scenes.ShownAtFirst(pair.Key), "");
            var look = pair.Value;
            if (was.text != look.text) Print("  " + pair.Key.name + ": '" + look.text + "'");
            else if (was.shown != look.shown) Print("  " + (look.shown ? "shown " : "hidden ") + pair.Key.name);
        }
        seen = now;
        // Cleared once used, so objects built later and missing from Initial are judged by their
        // own active flags.
        Scenes.Initial.Clear();
    }
}
