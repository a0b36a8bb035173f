using System;
using System.Globalization;

namespace Game.Host
{
    /// <summary>
    /// dotnet run --project host [-- --seed N]: reads commands from standard input, one a line.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            int? seed = null;
            int index = Array.IndexOf(args, "--seed");
            if (index >= 0 && index + 1 < args.Length)
            {
                seed = int.Parse(args[index + 1], CultureInfo.InvariantCulture);
            }

            var host = new GameHost(Console.Out);
            host.Start(seed);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // A piped session echoes its commands, so the print-out reads like a typed one.
                if (Console.IsInputRedirected)
                {
                    Console.WriteLine("> " + line);
                }
                if (!host.Execute(line))
                {
                    break;
                }
            }

            // As Unity does when the application quits.
            UnityEngine.PlayerPrefs.Save();
        }
    }
}
