// Stand-in for Windows Script Host (IWshRuntimeLibrary), which the installer uses to make
// shortcuts: a shortcut here is a small text file holding its target, icon and working folder.
using System;
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string IconLocation { get; set; }
        string WorkingDirectory { get; set; }
        void Save();
    }

    public class WshShellClass
    {
        public WshCollection SpecialFolders { get; } = new WshCollection();

        public object CreateShortcut(string pathLink)
        {
            return new WshShortcut(pathLink);
        }
    }

    public class WshCollection
    {
        /// <summary>
        /// "AllUsersDesktop" gives the shared desktop folder: ALLUSERSPROFILE's Desktop, else
        /// /usr/share/Desktop.
        /// </summary>
        public object Item(ref object index)
        {
            if ((string)index != "AllUsersDesktop")
            {
                throw new ArgumentException("Unknown special folder: " + index);
            }
            string profile = Environment.GetEnvironmentVariable("ALLUSERSPROFILE");
            return Path.Combine(string.IsNullOrEmpty(profile) ? "/usr/share" : profile, "Desktop");
        }
    }

    internal class WshShortcut : IWshShortcut
    {
        private readonly string path;

        internal WshShortcut(string path)
        {
            this.path = path;
        }

        public string TargetPath { get; set; }
        public string IconLocation { get; set; }
        public string WorkingDirectory { get; set; }

        public void Save()
        {
            File.WriteAllLines(path, new[] { "[Shortcut]", "Target=" + TargetPath, "Icon=" + IconLocation, "WorkingDirectory=" + WorkingDirectory });
        }
    }
}
