using System;
using System.IO;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Starts the game: dotnet run --project host [--seed N] [--data DIR], then one command a line
    /// on standard input (type, key, click, country, hover, leave, wait, show; # starts a comment).
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            int? seed = null;
            string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GeoQuiz");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
                else if (args[i] == "--data") data = args[i + 1];
            }
            Debug.Output = Console.Error;
            var session = new Session(data, seed, Console.Out);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected && line.Trim().Length > 0) Console.WriteLine("> " + line.Trim());
                session.Run(line);
            }
        }
    }
}
