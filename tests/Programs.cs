using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Tests
{
    /// <summary>Starts the built programs as processes, each in a working folder that stands in for drive C:.</summary>
    static class Programs
    {
        // This assembly runs from tests/bin/<Configuration>/net48/.
        static readonly string Base = AppDomain.CurrentDomain.BaseDirectory;

        public static string Output(string project) =>
            Path.GetFullPath(Path.Combine(Base, "..", "..", "..", "..", project, "bin", new DirectoryInfo(Base).Parent.Name, "net48"));

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "checkkb-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>Runs exe in workFolder with the given variables set (null removes one); returns its exit code and output.
        /// One that runs over two minutes is killed.</summary>
        public static (int Code, string Output) Run(string exe, string args, string workFolder, IDictionary<string, string> variables)
        {
            var start = new ProcessStartInfo(exe, args)
            {
                WorkingDirectory = workFolder,
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            foreach (var variable in variables)
            {
                if (variable.Value == null) start.EnvironmentVariables.Remove(variable.Key);
                else start.EnvironmentVariables[variable.Key] = variable.Value;
            }
            using (Process process = Process.Start(start))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                // A run that hangs is killed, and its exit code then isn't 0.
                if (!process.WaitForExit(120000)) process.Kill();
                process.WaitForExit();
                return (process.ExitCode, output.Result);
            }
        }
    }
}
