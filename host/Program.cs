/*
 * Reads --data and --seed, boots the host game, then runs each standard-input line as a command
 * and prints any non-empty output. It stops on quit, or sends quit itself at end of input.
 */
using System;
using System.IO;

static class Program
{
    static void Main(string[] args)
    {
        string data = Path.Combine(Directory.GetCurrentDirectory(), "data");
        int seed = 1;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data") data = args[++i];
            else if (args[i] == "--seed") seed = int.Parse(args[++i]);
        }

        HostGame.Boot(data, seed);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string output = HostGame.Execute(line);
            if (!string.IsNullOrEmpty(output)) Console.WriteLine(output);
            if (HostGame.HasQuit) return;
        }
        HostGame.Execute("quit");
    }
}
