using System;
using System.Diagnostics;
using System.IO;

namespace BeldeVia.Tests
{
    // Runs the host (run/) in a child process, as `dotnet run --project run` does, with its own save folder.
    public class GameProcess : IDisposable
    {
        public readonly string PrefsDir = Path.Combine(Path.GetTempPath(), "beldevia-test-" + Guid.NewGuid().ToString("N"));

        public GameProcess()
        {
            Directory.CreateDirectory(PrefsDir);
        }

        // A save whose tutorial is over (TeachStep past its last step), so the start goes to the main city.
        public GameProcess PastTutorial()
        {
            File.WriteAllText(Path.Combine(PrefsDir, "PlayerPrefs.json"), "{\"ints\":{\"TeachStep\":17},\"floats\":{},\"strings\":{}}");
            return this;
        }

        // Feeds the commands on standard input (ending with quit) and answers all that the game printed.
        public string Run(params string[] commands)
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "run.dll") + "\"");
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            info.UseShellExecute = false;
            info.Environment["BELDEVIA_PREFS_DIR"] = PrefsDir;
            using (Process p = Process.Start(info))
            {
                System.Threading.Tasks.Task<string> err = p.StandardError.ReadToEndAsync();
                System.Threading.Tasks.Task<string> output = p.StandardOutput.ReadToEndAsync();
                foreach (string c in commands)
                {
                    p.StandardInput.WriteLine(c);
                }
                p.StandardInput.WriteLine("quit");
                p.StandardInput.Close();
                if (!p.WaitForExit(120000))
                {
                    p.Kill();
                }
                return output.Result + err.Result;
            }
        }

        public void Dispose()
        {
            try { Directory.Delete(PrefsDir, true); } catch (IOException) { }
        }
    }
}
