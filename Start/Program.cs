using System;
using System.IO;
using UnityEngine;

// The start: does the Unity player's part. It points the engine stand-in at the data folders, loads the
// first scene (Load) and plays the player's commands, one per line, from standard input or the named file.
public static class Program
{
    public static int Main(string[] args)
    {
        using (TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In)
            return Run(input, Console.Out, null);
    }

    // The tests call this with their own commands, output and save folder.
    public static int Run(TextReader input, TextWriter output, string saveFolder)
    {
        Host.Boot(AppContext.BaseDirectory, typeof(LoadMain).Assembly, "Load", output, saveFolder);
        return Host.Run(input);
    }
}
