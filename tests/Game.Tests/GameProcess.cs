using System;
using System.Diagnostics;
using System.IO;
using Xunit;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace BeldeVia.Tests
{
    // Runs the host (run/) in a child process, as `dotnet run --project run` does, with its own save folder.
    public class GameProcess : IDisposable
    {
        /// <summary>
        /// Each instance gets its own folder under the temp directory, so tests that run in
        /// parallel never share a save.
        /// </summary>
        public readonly string PrefsDir = Path.Combine(Path.GetTempPath(), "beldevia-test-" + Guid.NewGuid().ToString("N"));

        public GameProcess()
        {
            Directory.CreateDirectory(PrefsDir);
        }

        // A save whose tutorial is over (TeachStep past its last step), so the start goes to the main city.
        public GameProcess PastTutorial()
        {
            // This overwrites any save already in the folder, so call it before WithInt and
            // WithString. Their text search relies on this exact ints/floats/strings layout.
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
                // Both streams are read asynchronously before any input is written. Otherwise a
                // child that fills a pipe could stall while the test waits for it to exit.
                System.Threading.Tasks.Task<string> err = p.StandardError.ReadToEndAsync();
                System.Threading.Tasks.Task<string> output = p.StandardOutput.ReadToEndAsync();
                foreach (string c in commands)
                {
                    p.StandardInput.WriteLine(c);
                }
                p.StandardInput.WriteLine("quit");
                // Closing input ends the command stream; the quit line before it lets the host
                // leave on its own.
                p.StandardInput.Close();
                // After two minutes the child is killed and whatever it printed is still returned.
                // The test then fails on its assertions instead of hanging.
                if (!p.WaitForExit(120000))
                {
                    p.Kill();
                }
                // All of standard output comes first, then all of standard error; their lines are
                // not interleaved by time.
                return output.Result + err.Result;
            }
        }

        // The commands of a start followed by more.
        public static string[] Then(string[] first, params string[] more)
        {
            List<string> all = new List<string>(first);
            all.AddRange(more);
            return all.ToArray();
        }

        // The last shown block of that window in the output: its line and the indented lines under it.
        public static string Block(string output, string window)
        {
            // The added newline lets a window header on the very first line match the "\n" +
            // window + "\n" search.
            output = "\n" + output;
            int at = output.LastIndexOf("\n" + window + "\n");
            Assert.True(at >= 0, window + " not shown");
            // The block ends before the next line that does not start with a space. For "\nWndA\n
            // x\nWndB\n" and window "WndA", the result is "\nWndA\n  x".
            Match next = Regex.Match(output.Substring(at + 1), "\n[^ ]");
            return next.Success ? output.Substring(at, next.Index + 1) : output.Substring(at);
        }

        public void Dispose()
        {
            // An IOException while deleting the folder is ignored, so Dispose does not throw for
            // it.
            try { Directory.Delete(PrefsDir, true); } catch (IOException) { }
        }

        // Runs the game inside the test's own process, for the one test that sets a stand-in's switch by its own call.
        public string RunHere(params string[] commands)
        {
            BeldeVia.Run.Host host = new BeldeVia.Run.Host();
            // The environment variable is not used in this process, so the folder is passed to
            // both calls.
            host.StartServer(PrefsDir);
            host.Boot(PrefsDir);
            System.Text.StringBuilder output = new System.Text.StringBuilder();
            foreach (string c in commands)
            {
                output.AppendLine(host.Execute(c));
            }
            // The output of quit is not collected.
            host.Execute("quit");
            return output.ToString();
        }

        // Sets an int of the save written by PastTutorial, e.g. WithInt("PlayerDiamond", 10).
        public GameProcess WithInt(string key, int value)
        {
            string file = Path.Combine(PrefsDir, "PlayerPrefs.json");
            // The key is put first in ints, followed by a comma, so ints must already hold an
            // entry. PastTutorial's TeachStep provides one. Setting the same key twice writes it
            // twice.
            File.WriteAllText(file, File.ReadAllText(file).Replace("{\"ints\":{", "{\"ints\":{\"" + key + "\":" + value + ","));
            return this;
        }

        // Like Run, with the host's local clock in the time zone tz (the TZ variable, e.g. "Etc/GMT-10" is UTC+10).
        public string RunInZone(string tz, params string[] commands)
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "run.dll") + "\"");
            info.RedirectStandardInput = info.RedirectStandardOutput = info.RedirectStandardError = true;
            info.UseShellExecute = false;
            info.Environment["BELDEVIA_PREFS_DIR"] = PrefsDir;
            // Only the child's clock is in the given zone; this process keeps its own.
            info.Environment["TZ"] = tz;
            using (Process p = Process.Start(info))
            {
                System.Threading.Tasks.Task<string> err = p.StandardError.ReadToEndAsync();
                System.Threading.Tasks.Task<string> output = p.StandardOutput.ReadToEndAsync();
                foreach (string c in commands) p.StandardInput.WriteLine(c);
                p.StandardInput.WriteLine("quit");
                p.StandardInput.Close();
                if (!p.WaitForExit(120000)) p.Kill();
                return output.Result + err.Result;
            }
        }

        // Sets a string of the save written by PastTutorial, e.g. WithString("CurScopeWeaponID", "WQ02001").
        public GameProcess WithString(string key, string value)
        {
            string file = Path.Combine(PrefsDir, "PlayerPrefs.json");
            string text = File.ReadAllText(file);
            string entry = "\"" + key + "\":\"" + value + "\"";
            // An empty strings object gets the entry alone. Otherwise the entry goes first and is
            // followed by a comma.
            text = text.Contains("\"strings\":{}") ? text.Replace("\"strings\":{}", "\"strings\":{" + entry + "}") : text.Replace("\"strings\":{", "\"strings\":{" + entry + ",");
            File.WriteAllText(file, text);
            return this;
        }
    }
}
