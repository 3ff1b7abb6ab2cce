/*
 * Base class of the test classes, holding the shared setup and the helpers that drive the program.
 * Its constructor puts every writable static field back to the value captured the first time it
 * ran, then boots the scenes in a new temporary data folder. Load, Frame and Until run host
 * frames; Run, Tap and Type send text commands through Program.Run and then run one frame; Screen,
 * Scene, Find and Noti read what is shown. StartLogin, PlayAsGuest and LogIn chain these to reach
 * the menu. Tests must not run in parallel, which the assembly attribute ensures, because all this
 * state is static.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using socketplugin;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program afresh, as the example does, in its own data folder.
public abstract class GameTest
{
    /// <summary>
    /// Each writable static field of the game's assembly and of the Facebook.Unity namespace,
    /// paired with the value it held when this list was built; filled once per process.
    /// </summary>
    static List<(FieldInfo field, object value)> initial;

    protected GameTest()
    {
        // Captured only on the first construction, which runs before the first test body, so every
        // later test gets back the values from before any test ran.
        if (initial == null)
        {
            // Types with open generic parameters are skipped because reading their static fields
            // through reflection throws; readonly and const fields are left out because they
            // cannot be set back this way.
            initial = typeof(MenuGame).Assembly.GetTypes()
                .Concat(typeof(Facebook.Unity.FB).Assembly.GetTypes().Where(t => t.Namespace == "Facebook.Unity"))
                .Where(t => !t.ContainsGenericParameters)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(f => !f.IsInitOnly && !f.IsLiteral)
                .Select(f => (f, f.GetValue(null))).ToList();
        }
        foreach (var (field, value) in initial)
        {
            // Collections other than arrays get a new empty instance of their own type, because
            // the captured value is the same object earlier tests changed; anything else, arrays
            // and null included, gets its captured value back, so a static List<T> starts empty in
            // every test.
            bool fresh = value is ICollection && !(value is Array);
            field.SetValue(null, fresh ? Activator.CreateInstance(value.GetType()) : value);
        }
        // A new GUID folder under the temp path per test, so data one test writes, PlayerPrefs
        // included, is not seen by another.
        Scenes.Boot(Path.Combine(Path.GetTempPath(), "bida-tests", Guid.NewGuid().ToString()));
    }

    protected static GameServer Server => GameServer.Instance;

    protected static Player Me => ShareNetWork.player;

    protected static void Load(string scene)
    {
        // Unity finishes SceneManager.LoadScene on the next frame, so one frame is run before the
        // caller looks at the new scene.
        SceneManager.LoadScene(scene);
        Frame();
    }

    /// <summary>
    /// step defaults to Program.FrameStep; tests pass a larger one, such as 20f, to let a timer run
    /// out within a single frame.
    /// </summary>
    protected static void Frame(int count = 1, float step = Program.FrameStep)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Frame(step);
        }
    }

    // Runs frames (and lets the HTTP stand-in answer) until the condition holds.
    protected static void Until(Func<bool> condition, string what = "condition")
    {
        // The deadline is wall-clock time, not a frame count; each pass sleeps 2 ms of real time
        // and then runs one frame with a 0.05f step.
        DateTime end = DateTime.Now.AddSeconds(10);
        while (!condition())
        {
            // Checked before each frame, so a condition that already holds returns without running
            // any frame; on timeout the assertion fails with "timed out waiting for " followed by
            // what.
            Assert.True(DateTime.Now < end, "timed out waiting for " + what);
            System.Threading.Thread.Sleep(2);
            Host.Frame(0.05f);
        }
    }

    protected static string Run(string command)
    {
        // One frame after the command so its effects have run before the caller asserts on them.
        string output = Program.Run(command);
        Frame();
        return output;
    }

    /// <summary>
    /// Builds the command text, e.g. Tap("UserAuth.PlayNow") runs "tap UserAuth.PlayNow", and a
    /// path is appended after a space.
    /// </summary>
    protected static void Tap(string method, string path = null) => Run("tap " + method + (path == null ? "" : " " + path));

    protected static void Type(string field, string text) => Run("type " + field + " " + text);

    protected static string Screen(string filter = null) => Program.Screen(filter);

    protected static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Unity's FindObjectOfType gives null when no active object of the type is loaded, which the
    /// wait conditions rely on.
    /// </summary>
    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    // What NotiMessage shows.
    protected static string Noti => string.Join("|", Host.Objects.SelectMany(o => o.GetComponents<NotiMessage>())
        .Where(n => n.lbMessage.gameObject.activeInHierarchy).Select(n => n.lbMessage.text));

    // From the start: the Login scene connects and stores the settings the menu reads (the connecting panel's time).
    protected static void StartLogin()
    {
        Load("Login");
        // PlayerPrefs.GetString gives "" for a missing key, so this also waits until
        // listInviteData has been written.
        Until(() => ShareNetWork.session.ireceiveudp == 3 && PlayerPrefs.GetString("listInviteData") != "", "connection");
    }

    protected static void PlayAsGuest()
    {
        StartLogin();
        // PlayNow on the Login scene's UserAuth starts the guest log-in; ToMenu then waits for the
        // menu.
        Tap("UserAuth.PlayNow");
        ToMenu();
    }

    protected static void LogIn(string user, string password)
    {
        StartLogin();
        Type("UserAuth.inputLoginUserName", user);
        Type("UserAuth.inputLoginPassword", password);
        Tap("UserAuth.LoginAccount");
        ToMenu();
    }

    static void ToMenu()
    {
        // Waits for a MenuGame object as well as the scene name, then gives two more frames before
        // the test goes on.
        Until(() => Scene == "MenuGame" && Find<MenuGame>() != null, "menu");
        Frame(2);
    }

    // What the program prints while the action runs.
    protected static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            action();
        }
        finally
        {
            // Console.Out is put back in finally, so an action that throws does not leave later
            // output captured.
            Console.SetOut(console);
        }
        return printed.ToString();
    }
}
