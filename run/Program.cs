/*
 * Runs the game as a console program. It takes the save folder from BELDEVIA_PREFS_DIR, or else a
 * BeldeVia folder under local application data. It starts the server before booting, so the login
 * address is set before the game starts. Then it passes each line from standard input to
 * Host.Execute and prints any answer that is not empty.
 */
using System;
using System.IO;

namespace BeldeVia.Run
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string prefs = Environment.GetEnvironmentVariable("BELDEVIA_PREFS_DIR");
            if (string.IsNullOrEmpty(prefs))
            {
                prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BeldeVia");
            }
            Host host = new Host();
            host.StartServer(prefs);
            host.Boot(prefs);
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
            {
                string output = host.Execute(line);
                if (output.Length > 0)
                {
                    Console.WriteLine(output);
                }
            }
            // If input ends without a quit command, quit still runs, so the engine and any started
            // server are stopped.
            if (!host.Quit)
            {
                host.Execute("quit");
            }
            return 0;
        }
    }
}
