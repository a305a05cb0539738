using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;

/// <summary>
/// Starts the game: the Menu scene first, then a player's commands from standard input, one a line,
/// while the frames run in real time.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string dataDirectory = Path.Combine(Environment.CurrentDirectory, "game-data");
        int? seed = null;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data")
                dataDirectory = args[i + 1];
            else if (args[i] == "--seed")
                seed = int.Parse(args[i + 1]);
        }

        var commands = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
                commands.Add(line);
            commands.Add("quit");
        }) { IsBackground = true }.Start();

        var host = new Host(Console.Out, dataDirectory, seed);
        while (!host.Quit)
        {
            if (commands.TryTake(out string command))
                host.Execute(command);
            else
                host.RunFrame();
        }
        host.Close();
    }
}
