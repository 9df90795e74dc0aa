/*
 * Each test runs the built program through dotnet, as a user would, then checks the firewall.txt
 * it left in the test's working directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace WinFirewallHandler.Tests
{
    /// <summary>
    /// Runs the built program as a user does, in a fresh working directory, and reads the firewall it leaves there
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts in its own empty
        /// directory and sees no state file from another test.
        /// </summary>
        private readonly string _directory = Directory.CreateTempSubdirectory().FullName;

        void Run(params string[] args)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet") { WorkingDirectory = _directory };
            // The program's dll is expected beside the test assembly.
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "WinFirewallHandler.dll"));
            foreach (string arg in args)
                start.ArgumentList.Add(arg);
            using (Process process = Process.Start(start))
            {
                // Waiting for exit ensures firewall.txt is fully written before any assertion
                // reads it.
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
        }

        [Fact]
        public void TurnsFirewallOnAndAuthorizesEachApplication()
        {
            Run("My App", "/opt/myapp");
            // The second run must add its application while keeping the first one and the on line.
            Run("Other App", "/opt/other");

            Assert.Equal(new[]
            {
                "True",
                "My App\t/opt/myapp\tNET_FW_SCOPE_ALL\tNET_FW_IP_VERSION_ANY\tTrue",
                "Other App\t/opt/other\tNET_FW_SCOPE_ALL\tNET_FW_IP_VERSION_ANY\tTrue"
            }, File.ReadAllLines(Path.Combine(_directory, "firewall.txt")));
        }

        [Fact]
        public void DoesNothingWithoutApplicationPath()
        {
            // Run still requires exit code 0 here.
            Run("My App");

            Assert.False(File.Exists(Path.Combine(_directory, "firewall.txt")));
        }
    }
}
