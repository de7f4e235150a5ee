// The start: a console program doing the host's part of Unity's job and no more. It builds the
// scene and prefabs in code (Scene), starts the frame loop, then reads the player's actions as typed
// commands (Host), one a line, from standard input or from the script files given as arguments.
using System;
using System.IO;
using System.Linq;

public static class Program
{
    public static int Main(string[] args)
    {
        Scene.Build();
        Host.Settle();
        var lines = args.Length > 0 ? args.SelectMany(File.ReadLines) : ReadStdin();
        foreach (var line in lines)
        {
            if (args.Length > 0 && line.Trim().Length > 0) Console.WriteLine("> " + line);
            string output = Host.Run(line);
            if (output.Length > 0) Console.WriteLine(output.TrimEnd());
            if (Host.QuitRequested || UnityEngine.Application.QuitRequested) break;
        }
        return 0;
    }

    static System.Collections.Generic.IEnumerable<string> ReadStdin()
    {
        string line;
        while ((line = Console.ReadLine()) != null) yield return line;
    }
}
