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
            // The assembly comes last: on this system its path may itself begin with a slash.
            if (args.Length == 0)
            {
                Console.Error.WriteLine("Usage: InstallUtil.exe [/u] [/Name=value ...] assembly");
                return 2;
            }
            string path = args[args.Length - 1];
            string[] parameters = args.Take(args.Length - 1).ToArray();
            bool uninstall = parameters.Any(a => a.Equals("/u", StringComparison.OrdinalIgnoreCase) || a.Equals("/uninstall", StringComparison.OrdinalIgnoreCase));

            Assembly assembly = Assembly.LoadFrom(path);
            foreach (Type type in assembly.GetTypes())
            {
                RunInstallerAttribute run = (RunInstallerAttribute)Attribute.GetCustomAttribute(type, typeof(RunInstallerAttribute));
                if (run == null || !run.RunInstaller || !typeof(Installer).IsAssignableFrom(type))
                {
                    continue;
                }
                Installer installer = (Installer)Activator.CreateInstance(type);
                // Mono's InstallContext keeps the slash and drops the value, so the pairs are
                // parsed here.
                installer.Context = new InstallContext();
                foreach (string parameter in parameters)
                {
                    string[] pair = parameter.TrimStart('/', '-').Split(new[] { '=' }, 2);
                    installer.Context.Parameters[pair[0]] = pair.Length > 1 ? pair[1] : "true";
                }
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
