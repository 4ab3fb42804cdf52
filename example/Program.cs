/*
 * Drives the game from the console: it registers and loads the main scene, runs one frame, then
 * reads one command per line until input ends or "quit". press turns a path into a button click,
 * wait runs fixed 1/60-second frames, and show prints save values, then visible texts and buttons.
 * Press and Show look paths up through Scenes.Find, and Walk prints paths in the same slash form,
 * so a printed path can be pressed back.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: loads the main scene, then reads typed commands (press PATH,
/// wait SECONDS, show [PATH], quit) from standard input.
/// </summary>
public static class Program
{
    const float FRAME = 1f / 60f;

    public static void Main()
    {
        Scenes.Register();
        Host.LoadScene("Main");
        Host.RunFrame(FRAME);
        string line;
        // The loop ends at end of input as well as on "quit", and both reach Host.Quit.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Splitting into at most two parts keeps everything after the first space as one
            // argument, so a path may hold spaces; a blank line gives the "" case.
            string[] words = line.Trim().Split(' ', 2);
            string arg = words.Length > 1 ? words[1].Trim() : null;
            switch (words[0])
            {
                case "press":
                    Console.WriteLine(Press(arg));
                    break;
                case "wait":
                    // A value that fails to parse leaves seconds at 0, so no frame runs; 0.5 gives
                    // Math.Round(30) = 30 frames.
                    float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds);
                    for (int i = (int)Math.Round(seconds / FRAME); i > 0; i--)
                    {
                        Host.RunFrame(FRAME);
                    }
                    break;
                case "show":
                    Show(arg);
                    break;
                case "":
                    break;
                default:
                    Console.WriteLine("commands: press PATH, wait SECONDS, show [PATH], quit");
                    break;
            }
        }
        Host.Quit();
    }

    public static string Press(string path)
    {
        // The checks run in this order so the reply names the first reason the press failed; a
        // null path counts as no button.
        GameObject go = path == null ? null : Scenes.Find(path);
        Button button = go == null ? null : go.GetComponent<Button>();
        if (button == null)
        {
            return "no button at " + path;
        }
        if (!go.activeInHierarchy)
        {
            return path + " is not shown";
        }
        if (!button.interactable)
        {
            return path + " is off";
        }
        // The listeners are invoked directly, so the click needs no pointer or raycast.
        button.onClick.Invoke();
        return "pressed " + path;
    }

    static void Show(string path)
    {
        SaveData data = SavableSingleton<SaveData>.Instance;
        Enemy boss = Scenes.Boss();
        Console.WriteLine("main stage " + data.nowMainStage + ", sub stage " + data.nowSubStage + ", gold " + data.gold
            + ", orbs " + data.ticket + ", hero Lv." + data.heroLevel + ", heroes " + Header.heroCount
            + ", helpers " + Header.subCount + ", boss hp " + (boss == null ? "-" : boss.status.hp + "/" + boss.status.maxHp));
        if (path != null)
        {
            GameObject go = Scenes.Find(path);
            if (go != null)
            {
                Walk(go, path);
            }
            return;
        }
        // With no path, every root of the current scene is walked.
        foreach (GameObject root in Scenes.roots)
        {
            Walk(root, root.name);
        }
    }

    static void Walk(GameObject go, string path)
    {
        // An inactive object ends the walk for its whole subtree, so the inactive prefab holder
        // and hidden dialogs print nothing.
        if (!go.activeInHierarchy)
        {
            return;
        }
        Text text = go.GetComponent<Text>();
        if (text != null)
        {
            Console.WriteLine(path + ": " + text.text);
        }
        Button button = go.GetComponent<Button>();
        if (button != null)
        {
            Console.WriteLine(path + (button.interactable ? " [on]" : " [off]"));
        }
        foreach (Transform child in go.transform)
        {
            Walk(child.gameObject, path + "/" + child.gameObject.name);
        }
    }
}
