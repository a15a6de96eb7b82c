using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CloudShowManager.Tests
{
    /// <summary>
    /// Runs the app on the stand-in phone (stubs/AndroidHost) as a user does: one process per
    /// start, its commands on standard input, the screen read from standard output. Each Phone has
    /// its own storage, so a test starts from a phone that never ran the app.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        public static readonly string Root = FindRoot();
        public readonly string DataHome = Directory.CreateTempSubdirectory("phone").FullName;

        private static string FindRoot()
        {
            var dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "CloudShowManager.sln"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }

        /// <summary>Starts the app, types the commands, ends the input and returns all the phone showed.</summary>
        public string Run(params string[] commands) => Run(null, commands);

        /// <summary>As Run, telling each line to onLine as the phone prints it.</summary>
        public string Run(Action<string> onLine, params string[] commands)
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(Root, "stubs/AndroidHost/bin/Debug/net10.0/AndroidHost.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.Environment["XDG_DATA_HOME"] = DataHome;
            using var process = Process.Start(start);
            var output = System.Threading.Tasks.Task.Run(() =>
            {
                var all = new System.Text.StringBuilder();
                string line;
                while ((line = process.StandardOutput.ReadLine()) != null)
                {
                    all.Append(line).Append('\n');
                    onLine?.Invoke(line);
                }
                return all.ToString();
            });
            var error = process.StandardError.ReadToEndAsync();
            foreach (var command in commands) process.StandardInput.WriteLine(command);
            process.StandardInput.Close();
            if (!process.WaitForExit(180_000)) process.Kill(true);
            return output.Result + error.Result;
        }

        /// <summary>What the screen showed after the nth run of the given command (up to the next one).</summary>
        public static string After(string transcript, string command, int nth = 1)
        {
            var start = -1;
            for (int i = 0; i < nth; i++) start = transcript.IndexOf("> " + command + "\n", start + 1, StringComparison.Ordinal);
            Assert.True(start >= 0, "command not run: " + command + "\n" + transcript);
            var end = transcript.IndexOf("\n> ", start + 1, StringComparison.Ordinal);
            return end < 0 ? transcript.Substring(start) : transcript.Substring(start, end - start);
        }

        /// <summary>Changes a value in the stand-in phone's secure storage, as a user with a file manager could.</summary>
        public void SetSecureSetting(string key, string value)
        {
            static string B64(string text) => Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text));
            var path = Path.Combine(DataHome, "CloudShowManagerStandIn", "securestorage.txt");
            var lines = File.ReadAllLines(path).Where(l => !l.StartsWith(B64(key) + " ")).Append(B64(key) + " " + B64(value));
            File.WriteAllLines(path, lines);
        }

        public void Dispose() => Directory.Delete(DataHome, true);
    }

    /// <summary>The server stand-in, started fresh from its seed for one test.</summary>
    public sealed class Server : IDisposable
    {
        private readonly Process Process;
        public readonly string SupportLog = Path.Combine(Path.GetTempPath(), "support-" + Guid.NewGuid().ToString("N") + ".txt");
        private readonly System.Text.StringBuilder Log = new System.Text.StringBuilder();

        public Server()
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(Phone.Root, "stubs/CloudShowServer/bin/Debug/net10.0/CloudShowServer.dll"))
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.Environment["CLOUDSHOW_SUPPORT_LOG"] = SupportLog;
            Process = Process.Start(start);
            var ready = new ManualResetEventSlim();
            Process.OutputDataReceived += (s, e) => { lock (Log) Log.AppendLine(e.Data); if (e.Data?.Contains("listening") == true) ready.Set(); };
            Process.ErrorDataReceived += (s, e) => { lock (Log) Log.AppendLine(e.Data); };
            Process.BeginOutputReadLine();
            Process.BeginErrorReadLine();
            Assert.True(ready.Wait(30_000), "the server stand-in did not start: " + Output);
        }

        public string Output { get { lock (Log) return Log.ToString(); } }

        public void Dispose()
        {
            if (Process.HasExited) return;
            Process.Kill(true);
            Process.WaitForExit();
            if (File.Exists(SupportLog)) File.Delete(SupportLog);
        }
    }
}
