/*
 * Builds each test's game from a fresh prefs file and a freshly reset save, applies the test's own
 * setup to the save, and loads the Main scene. The static constructor records ItemMaster's static
 * values once, and every load writes them back, so items applied in one test do not leak into the
 * next. Restart keeps the prefs file, so the reload reads what was saved. Wait and WaitUntil turn
 * seconds into whole 60 fps frames. Each load also points the console at a fresh Log, so tests can
 * search what the game printed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Starts the scenes as the example does, from a save that a test sets up, and plays frames.
public static class Play
{
    public const float FRAME = 1f / 60f;
    public const string CREATE = "Sub/SubStage/MainUnitCreateButton";

    /// <summary>
    /// One file in the temp folder is shared by every test. Start deletes it, while Restart keeps
    /// it.
    /// </summary>
    static readonly string prefsPath = Path.Combine(Path.GetTempPath(), "game-tests-PlayerPrefs.txt");

    public static StringWriter Log;

    // ItemMaster's values before any item is applied.
    public static readonly Dictionary<FieldInfo, object> startingItems = new Dictionary<FieldInfo, object>();

    /// <summary>
    /// A static constructor runs once, before Play is first used, so the snapshot is taken before
    /// any test has changed ItemMaster.
    /// </summary>
    static Play()
    {
        Scenes.Register();
        foreach (FieldInfo field in typeof(ItemMaster).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            startingItems[field] = field.GetValue(null);
        }
    }

    public static SaveData Save
    {
        get { return SavableSingleton<SaveData>.Instance; }
    }

    public static void Start(Action<SaveData> setup = null)
    {
        // File.Delete does not throw when the file is missing, so the first test needs no special
        // case.
        File.Delete(prefsPath);
        Host.PrefsPath = prefsPath;
        Save.Reset();
        UnityEngine.Random.InitState(7);
        // Setup runs after Reset and before Load, so the scene starts from the tailored values
        // rather than the defaults.
        setup?.Invoke(Save);
        Load();
    }

    // Quits, then starts again from what was saved, as a new process would.
    public static void Restart()
    {
        Host.Quit();
        Save.Reset();
        // The path is set again after Quit, and the file is left in place, so Load reads back what
        // Save wrote.
        Host.PrefsPath = prefsPath;
        Load();
    }

    static void Load()
    {
        Log = new StringWriter();
        // A new writer on each load means log searches only see output from the current game.
        Console.SetOut(Log);
        foreach (var item in startingItems)
        {
            item.Key.SetValue(null, item.Value);
        }
        Host.LoadScene("Main");
        // One frame is run so the scene's first frame is done before the test acts.
        Host.RunFrame(FRAME);
    }

    public static void Wait(float seconds)
    {
        // Seconds round to whole frames: 0.1 s gives 6 frames, 5.1 s gives 306, and FRAME gives 1.
        for (int i = (int)Math.Round(seconds / FRAME); i > 0; i--)
        {
            Host.RunFrame(FRAME);
        }
    }

    public static void WaitUntil(Func<bool> done, float seconds)
    {
        // The condition is checked before each frame, so the loop can stop early. A timeout
        // returns quietly, and the test's own asserts report it.
        for (int i = (int)Math.Round(seconds / FRAME); i > 0 && !done(); i--)
        {
            Host.RunFrame(FRAME);
        }
    }

    public static string Press(string path)
    {
        return Program.Press(path);
    }

    public static T Get<T>(string path)
    {
        return Scenes.Find(path).GetComponent<T>();
    }

    public static string Text(string path)
    {
        return Get<Text>(path).text;
    }

    public static bool Shown(string path)
    {
        return Scenes.Find(path).activeInHierarchy;
    }

    // The active units under a parent.
    public static List<Character> Units(string path)
    {
        var units = new List<Character>();
        foreach (Transform child in Scenes.Find(path).transform)
        {
            // Only active children count, so heroes hidden after death or removal are left out.
            if (child.gameObject.activeSelf && child.GetComponent<Character>() != null)
            {
                units.Add(child.GetComponent<Character>());
            }
        }
        return units;
    }
}
