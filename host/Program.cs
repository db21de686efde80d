// The start: what the engine's player does, in the fewest lines. It runs the frame loop and reads its
// commands from standard input, or from a file named on the command line, and prints the log.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            switch (words[0])
            {
                case "frames":
                    EngineLoop.Frames(int.Parse(words[1]));
                    Console.WriteLine("frame " + Time.frameCount);
                    break;
                case "type":
                    Input.Type(words[1]);
                    break;
                case "keyup":
                    Input.Release((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                    break;
                case "quit":
                    return 0;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
        return 0;
    }
}
