/*
 * Runs the program's installer through InstallUtil under mono in a throwaway home directory. It
 * checks that installing with both shortcut options writes the desktop and quick-launch shortcuts,
 * and that uninstalling removes them.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace CalvaRa.Tests
{
    public class InstallerTests
    {
        private static void InstallUtil(string home, string arguments)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "InstallUtil.exe") + "\" " + arguments + " \"" + Path.Combine(dir, "CalvaRa.exe") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // HOME points at the temp home and XDG_CONFIG_HOME is removed, so paths under .config
            // resolve inside that home; XDG_DESKTOP_DIR places the desktop there too.
            start.EnvironmentVariables["HOME"] = home;
            start.EnvironmentVariables.Remove("XDG_CONFIG_HOME");
            start.EnvironmentVariables["XDG_DESKTOP_DIR"] = Path.Combine(home, "Desktop");
            using (Process process = Process.Start(start))
            {
                // Both streams are read to the end before waiting, and the exit-code assertion
                // carries them as its message, so a failed install shows its output.
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                Assert.True(process.WaitForExit(60000), "InstallUtil did not finish");
                Assert.True(process.ExitCode == 0, output);
            }
        }

        [Fact]
        public void QuareNorMakesTheShortcutsAndRemovesThemAgain()
        {
            string home = Path.Combine(Path.GetTempPath(), "calvara-tests", Guid.NewGuid().ToString("N"));
            string desktop = Path.Combine(home, "Desktop", "RF-LogNet.lnk");
            string quickLaunch = Path.Combine(home, ".config", "Microsoft", "Internet Explorer", "Quick Launch", "RF-LogNet.lnk");
            Directory.CreateDirectory(Path.GetDirectoryName(desktop));
            Directory.CreateDirectory(Path.GetDirectoryName(quickLaunch));

            InstallUtil(home, "/DesktopShortcut=1 /QuickLaunchShortcut=1");
            // The desktop shortcut is read as text, and one of its lines must be Target= followed
            // by the program beside the test assembly.
            Assert.Contains("Target=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CalvaRa.exe"), File.ReadAllLines(desktop));
            Assert.True(File.Exists(quickLaunch));

            InstallUtil(home, "/u");
            Assert.False(File.Exists(desktop));
            Assert.False(File.Exists(quickLaunch));
        }
    }
}
