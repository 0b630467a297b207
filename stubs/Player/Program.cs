// Stand-in for the Unity player: starts at "Logo", or the scene named on the command line, then reads
// commands from standard input, one a line, and runs frames after each. Debug output goes to standard error.
using System;
using UnityEngine;

public static class Program
{
    const string Help = "commands: screen | click PATH | drag DX DY PATH | key NAME | wait SECONDS | load SCENE | quit";

    public static void Main(string[] args)
    {
        Scenes.Register();
        string error = Host.LoadScene(args.Length > 0 ? args[0] : "Logo");
        if (error != null) Console.WriteLine(error);
        Host.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            error = Run(words, line.Trim());
            if (error != null) Console.WriteLine(error);
        }
        Host.Quit();
    }

    // Runs one command and the frames after it; returns what went wrong, or null.
    static string Run(string[] words, string line)
    {
        string rest = line.Substring(words[0].Length).Trim();
        float seconds, dx, dy;
        KeyCode key;
        string error = null;
        switch (words[0])
        {
            case "screen":
                Console.Write(Host.Screen());
                break;
            case "click":
                error = Host.Click(rest);
                break;
            case "drag":
                if (words.Length < 4 || !float.TryParse(words[1], out dx) || !float.TryParse(words[2], out dy)) return "usage: drag DX DY PATH";
                error = Host.Drag(words[3], dx, dy);
                break;
            case "key":
                if (!Enum.TryParse(rest, out key)) return "no key " + rest;
                Host.Key(key);
                break;
            case "wait":
                if (!float.TryParse(rest, out seconds)) return "usage: wait SECONDS";
                Host.Run(seconds);
                return null;
            case "load":
                error = Host.LoadScene(rest);
                break;
            default:
                return Help;
        }
        // Long enough for a short Invoke, such as the guide moving its hand back, to have run.
        Host.Run(0.2f);
        return error;
    }
}
