// Stand-in for the .NET Framework's InstallUtil.exe, whose /Name=value parameters Mono's
// installutil does not pass on: runs each [RunInstaller(true)] installer of an assembly.
// Usage: InstallUtil.exe [/u] [/Name=value ...] assembly.exe
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Linq;
using System.Reflection;

namespace InstallUtil
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string path = args.LastOrDefault(a => !a.StartsWith("/") && !a.StartsWith("-"));
            if (path == null)
            {
                Console.Error.WriteLine("Usage: InstallUtil.exe [/u] [/Name=value ...] assembly");
                return 2;
            }
            bool uninstall = args.Any(a => a.Equals("/u", StringComparison.OrdinalIgnoreCase) || a.Equals("/uninstall", StringComparison.OrdinalIgnoreCase));
            string[] parameters = args.Where(a => a != path).ToArray();

            Assembly assembly = Assembly.LoadFrom(path);
            foreach (Type type in assembly.GetTypes())
            {
                RunInstallerAttribute run = (RunInstallerAttribute)Attribute.GetCustomAttribute(type, typeof(RunInstallerAttribute));
                if (run == null || !run.RunInstaller || !typeof(Installer).IsAssignableFrom(type))
                {
                    continue;
                }
                Installer installer = (Installer)Activator.CreateInstance(type);
                installer.Context = new InstallContext(null, parameters);
                if (uninstall)
                {
                    installer.Uninstall(null);
                }
                else
                {
                    installer.Install(new Hashtable());
                }
                Console.WriteLine((uninstall ? "Uninstalled: " : "Installed: ") + type.FullName);
            }
            return 0;
        }
    }
}
