// The host's part: loads scenes, runs frames and takes typed commands, one a line, from standard input.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using socketplugin;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// The seconds given to each frame that follows a startup step or a typed command; 1f / 30 is
    /// about 0.0333.
    /// </summary>
    public const float FrameStep = 1f / 30;

    public static int Main(string[] args)
    {
        // The persistent data folder comes from GAME_DATA when it is set, else from .userdata/
        // relative to the working directory.
        Scenes.Boot(Environment.GetEnvironmentVariable("GAME_DATA") ?? ".userdata/");
        string first = args.Length > 0 ? args[0] : "Login";
        // Login is loaded and given one frame whatever scene was asked for; the other scenes are
        // reached from it below.
        SceneManager.LoadScene("Login");
        Host.Frame(FrameStep);
        if (first != "Login")
        {
            // the game reaches the other scenes logged in: the device's guest plays now, then that scene loads
            WaitFor(() => ShareNetWork.session.ireceiveudp == 3 && PlayerPrefs.GetString("listInviteData") != "");
            // The wait before this tap ends after ten seconds even if its condition never held,
            // and the tap runs either way.
            Run("tap UserAuth.PlayNow");
            WaitFor(() => SceneManager.GetActiveScene().name == "MenuGame");
            // Play now lands in MenuGame, so only other scenes need a further load and frame.
            if (first != "MenuGame")
            {
                SceneManager.LoadScene(first);
                Host.Frame(FrameStep);
            }
        }
        string line;
        // Reads one command per line until standard input ends or Host.QuitRequested turns true;
        // both cases return 0.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Blank lines are skipped without running a frame.
            if (line.Trim().Length == 0)
            {
                continue;
            }
            try
            {
                Console.Write(Run(line));
            }
            catch (Exception e)
            {
                // Reflection calls wrap errors in an inner exception, so its message is shown when
                // present; the loop then goes on to the next line.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
            // A frame follows every non-blank line, failed ones included, so the game reacts
            // before the next command is read.
            Host.Frame(FrameStep);
        }
        return 0;
    }

    // Carries out one command and answers what it prints.
    public static string Run(string line)
    {
        // At most three words, and the third keeps its inner spaces: "type Owner.field hello
        // world" gives words[2] = "hello world".
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        // arg is null for a one-word command; commands that split it then throw, and Main reports
        // that as an error line.
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "tap":
                {
                    // arg has the form Type.Method, as in UserAuth.PlayNow: the type name picks
                    // the first active component of that type, and the method name is the message
                    // sent to it.
                    Component target = Find(arg.Split('.')[0]);
                    // An optional third word is a Walk path, and the object it reaches goes along
                    // as the message's argument.
                    GameObject with = words.Length > 2 ? Walk(target, words[2]) : null;
                    if (with == null)
                    {
                        target.SendMessage(arg.Split('.')[1]);
                    }
                    else
                    {
                        target.SendMessage(arg.Split('.')[1], with);
                    }
                    return string.Empty;
                }
            case "type":
                {
                    // Here the part after the dot is a Walk path, so a field can lead on to a
                    // child, as in Owner.table/0/2.
                    GameObject field = Walk(Find(arg.Split('.')[0]), arg.Split('.')[1]);
                    string text = words.Length > 2 ? words[2] : string.Empty;
                    // A toggle takes bool.Parse of the text, which accepts true or false in any
                    // case and throws on empty text; any other field must have a UIInput and gets
                    // the raw text.
                    if (field.GetComponents<Component>().Any(c => c is UIToggle))
                    {
                        field.GetComponent<UIToggle>().value = bool.Parse(text);
                    }
                    else
                    {
                        field.GetComponent<UIInput>().value = text;
                    }
                    return string.Empty;
                }
            case "key":
                // Enum.Parse matches KeyCode names case-sensitively and also accepts a numeric
                // value.
                Host.PressKey(Enum.Parse<KeyCode>(arg));
                return string.Empty;
            case "wait":
                Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                return string.Empty;
            case "server":
                {
                    MethodInfo method = typeof(GameServer).GetMethod(arg);
                    // The third word splits into at most as many pieces as there are parameters,
                    // so the last parameter takes the rest: for a method taking (int, string), "3
                    // hi there" gives 3 and "hi there".
                    string[] values = words.Length > 2 ? words[2].Split(' ', method.GetParameters().Length) : new string[0];
                    // Convert.ChangeType turns each piece into its parameter's type; fewer pieces
                    // than parameters throws IndexOutOfRangeException.
                    object[] parameters = method.GetParameters()
                        .Select((p, i) => Convert.ChangeType(values[i], p.ParameterType)).ToArray();
                    method.Invoke(GameServer.Instance, parameters);
                    return string.Empty;
                }
            case "screen":
                // Only the second word filters, and any third word is dropped: "screen sprite
                // icon" filters by "sprite" alone.
                return Screen(arg);
            default:
                return "unknown command: " + words[0] + "\n";
        }
    }

    // Runs frames for that long, in real time.
    public static void Wait(float seconds)
    {
        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        // Each frame gets the real time since the previous one, about 10 ms plus the frame's own
        // cost; a zero or negative length runs no frame, and a quit request ends the wait early.
        while (clock.Elapsed.TotalSeconds < seconds && !Host.QuitRequested)
        {
            System.Threading.Thread.Sleep(10);
            double now = clock.Elapsed.TotalSeconds;
            Host.Frame((float)(now - last));
            last = now;
        }
    }

    // Runs frames until the condition holds, for ten seconds at most.
    static void WaitFor(Func<bool> condition)
    {
        // 200 waits of 0.05 s make the ten-second limit; the condition is checked before each
        // wait, so a condition that already holds costs no frame.
        for (int i = 0; i < 200 && !condition(); i++)
        {
            Wait(0.05f);
        }
    }

    static Component Find(string typeName)
    {
        foreach (GameObject obj in Host.Objects)
        {
            if (obj.activeInHierarchy)
            {
                // Matches the type's short name without namespace; a disabled component still
                // matches, since only its object must be active in the hierarchy.
                Component found = obj.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == typeName);
                if (found != null)
                {
                    return found;
                }
            }
        }
        throw new ArgumentException("no active " + typeName);
    }

    // A field of the component (or the component's own object), then child indexes or names: "table/0/2".
    static GameObject Walk(Component from, string path)
    {
        string[] parts = path.Split('/');
        // Private fields count too; when no field has the first part's name, the walk starts from
        // the component's own object and that part becomes the first child step.
        FieldInfo field = from.GetType().GetField(parts[0], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        object value = field == null ? from : field.GetValue(from);
        // The field must hold a GameObject or a Component, or the cast throws.
        Transform at = value is GameObject obj ? obj.transform : ((Component)value).transform;
        foreach (string part in parts.Skip(field == null ? 0 : 1))
        {
            // A numeric part is always a child index, so a child whose name is a number can't be
            // reached by name; a name picks the first direct child that has it and throws when
            // none does.
            at = int.TryParse(part, out int index) ? at.GetChild(index) : Children(at).First(c => c.name == part);
        }
        return at.gameObject;
    }

    static IEnumerable<Transform> Children(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            yield return parent.GetChild(i);
        }
    }

    static string Path(Transform at)
    {
        // Names from the root down, joined by slashes: Label under Panel under Root gives
        // Root/Panel/Label.
        return at.parent == null ? at.name : Path(at.parent) + "/" + at.name;
    }

    // The renderer's stand-in: the scene's name, then each active object that shows something.
    public static string Screen(string filter)
    {
        StringBuilder text = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
        foreach (GameObject obj in Host.Objects)
        {
            if (!obj.activeInHierarchy)
            {
                continue;
            }
            List<string> shown = new List<string>();
            foreach (Component c in obj.GetComponents<Component>())
            {
                // Line breaks in label text become \n so each object stays on one output line;
                // empty label text and sprite names are skipped, while an input is listed even
                // when empty.
                if (c is UILabel label && !string.IsNullOrEmpty(label.text)) shown.Add("label \"" + label.text.Replace("\n", "\\n") + "\"");
                if (c is UISprite sprite && !string.IsNullOrEmpty(sprite.spriteName)) shown.Add("sprite " + sprite.spriteName);
                if (c is UIInput input) shown.Add("input \"" + input.value + "\"");
                if (c is UIToggle toggle) shown.Add("toggle " + toggle.value);
                if (c is UISlider slider) shown.Add("slider " + slider.value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                if (c is UI2DSprite image && image.sprite2D != null) shown.Add("image " + image.sprite2D.rect.width + "x" + image.sprite2D.rect.height);
            }
            string path = Path(obj.transform);
            // The filter is a case-insensitive substring of the path plus the shown items, so
            // "label" keeps every object that has a label; objects that show nothing are never
            // listed.
            if (shown.Count > 0 && (filter == null || (path + " " + string.Join(" ", shown)).Contains(filter, StringComparison.OrdinalIgnoreCase)))
            {
                text.Append(path).Append(": ").Append(string.Join(", ", shown)).Append('\n');
            }
        }
        return text.ToString();
    }
}
