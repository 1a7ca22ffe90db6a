/*
 * An installer, marked for discovery by install tools, that puts an RF-LogNet.lnk shortcut to the
 * running assembly on the desktop, in Quick Launch and in a Start Menu subfolder. Install turns on
 * each location only when its Context parameter is present and non-empty; the AllUsers parameter
 * moves the desktop and Start Menu shortcuts to shared folders, falling back to per-user folders.
 * Failed shortcuts are collected in errors and reported in one message box at the end. Rollback
 * and Uninstall both run DeleteAllShortcuts, which sweeps every possible location whatever was
 * chosen at install time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

using System.Configuration.Install;
using System.ComponentModel;
using IWshRuntimeLibrary;
using System.IO;

namespace CalvaRa
{
    // This class handles the creation and deletion of shortcuts in multiple locations.
    [RunInstaller(true)]
    public class QuareNor : System.Configuration.Install.Installer
    {
        /// <summary>
        /// Keys read from Context.Parameters in Install; a key counts as selected only when it is
        /// present with a non-empty value.
        /// </summary>
        private const string DESKTOP = "DesktopShortcut";
        private const string QUICKLAUNCH = "QuickLaunchShortcut";
        private const string STARTMENU = "StartMenuShortcut";
        private const string EVERYONE = "AllUsers";
        /// <summary>
        /// Names the Start Menu subfolder; Install and DeleteAllShortcuts build the same path from
        /// it, so the sweep can find what was created.
        /// </summary>
        private const string label = "RF-LogNet";
        private const string SHORTCUTNAME = "RF-LogNet.lnk";

        private System.ComponentModel.IContainer components;
        private string _target;
        /// <summary>
        /// Holds one "directory (message)" line per failure; Install never clears it, while
        /// DeleteAllShortcuts resets it before its sweep.
        /// </summary>
        private string errors = string.Empty;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        public QuareNor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Cached on first use; the path of the assembly holding this installer becomes the
        /// shortcut's target and icon.
        /// </summary>
        private string ShortcutTarget
        {
            get
            {
                if (_target == null)
                {
                    _target = Assembly.GetExecutingAssembly().Location;
                }
                return _target;
            }
        }

        private string QuickLaunchFolder
        {
            get
            {
                // Built by string concatenation under the roaming application data folder, so it
                // is always per-user; install and the sweep use the same path.
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Microsoft\Internet Explorer\Quick Launch";
            }
        }

        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);

            bool isDesktop = Context.Parameters.ContainsKey(DESKTOP) && Context.Parameters[DESKTOP] != string.Empty;
            bool isQuickLaunch = Context.Parameters.ContainsKey(QUICKLAUNCH) && Context.Parameters[QUICKLAUNCH] != string.Empty;
            bool isStartMenu = Context.Parameters.ContainsKey(STARTMENU) && Context.Parameters[STARTMENU] != string.Empty;
            bool isAllUsers = Context.Parameters.ContainsKey(EVERYONE) && Context.Parameters[EVERYONE] != string.Empty;

            if (isDesktop)
            {
                string destination = null;
                if (isAllUsers)
                {
                    try
                    {
                        // SpecialFolders.Item takes its key by ref object, hence the boxed local;
                        // any failure leaves destination null so the per-user desktop below is
                        // used.
                        object allUsersDesktop = "AllUsersDesktop";
                        destination = new WshShellClass().SpecialFolders.Item(ref allUsersDesktop).ToString();
                    }
                    catch { }
                }
                if (destination == null)
                {
                    destination = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                }
                CreateShortcut(destination);
            }

            if (isQuickLaunch)
            {
                CreateShortcut(QuickLaunchFolder);
            }

            if (isStartMenu)
            {
                string destination = null;
                if (isAllUsers)
                {
                    try
                    {
                        destination = Environment.GetEnvironmentVariable("ALLUSERSPROFILE");
                        // For example, major version 6 gives
                        // %ALLUSERSPROFILE%\Microsoft\Windows\Start Menu\Programs, while major
                        // version 5 gives %ALLUSERSPROFILE%\Start Menu\Programs.
                        if (Environment.OSVersion.Version.Major > 5)
                        {
                            destination += @"\Microsoft\Windows";
                        }
                        destination += @"\Start Menu\Programs";
                    }
                    catch { }
                }
                if (destination == null)
                {
                    destination = Environment.GetFolderPath(Environment.SpecialFolder.Programs);
                }
                // The label subfolder is created first so CreateShortcut gets an existing
                // directory; unlike shortcut failures, an exception here is not added to errors
                // and leaves Install.
                destination += "\\" + label;
                if (!Directory.Exists(destination))
                {
                    Directory.CreateDirectory(destination);
                }
                CreateShortcut(destination);
            }

            // Failures from all selected locations are shown together rather than stopping the
            // install.
            if (errors != string.Empty)
            {
                MessageBox.Show("One or more shortcuts could not be created.\n\n" + errors);
            }
        }

        public override void Rollback(IDictionary savedState)
        {
            base.Rollback(savedState);

            // Every location is swept, not only those selected, because the saved state holds no
            // record of the choices.
            DeleteAllShortcuts();
        }

        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);

            DeleteAllShortcuts();
        }

        /// <summary>
        /// Create the shortcut.
        /// </summary>
        /// <param name="directory">The shortcut will be placed in this directory.</param>
        private void CreateShortcut(string directory)
        {
            string shortcutAddress = Path.Combine(directory, SHORTCUTNAME);
            // An existing shortcut is left as it is and is not counted as an error, so a repeated
            // install does not overwrite it.
            if (System.IO.File.Exists(shortcutAddress)) return;

            try
            {
                IWshShortcut shortcut = (IWshShortcut)new WshShellClass().CreateShortcut(shortcutAddress);
                // The working directory is taken from the icon path just assigned; for a target of
                // C:\Tools\app.exe it becomes C:\Tools.
                shortcut.TargetPath = shortcut.IconLocation = ShortcutTarget;
                shortcut.WorkingDirectory = new FileInfo(shortcut.IconLocation).DirectoryName;
                shortcut.Save();
            }
            catch (Exception ex)
            {
                // The directory, not the full shortcut path, identifies the failure in the
                // summary.
                errors += directory + " (" + ex.Message + ")\n";
            }
        }

        /// <summary>
        /// Delete all shortchuts for all users in all locations.
        /// </summary>
        private void DeleteAllShortcuts()
        {
            // Only this sweep's failures are reported.
            errors = string.Empty;
            // Delete all users' desktop shortcuts
            try
            {
                object allUsersDesktop = "AllUsersDesktop";
                // Same boxed key as in Install; if the shared desktop cannot be resolved, it is
                // skipped silently and not added to errors.
                string folder = new WshShellClass().SpecialFolders.Item(ref allUsersDesktop).ToString();
                DeleteShortcut(folder);
            }
            catch { }

            // Delete current user's desktop shortcut
            DeleteShortcut(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));

            string startMenu = null;

            // Delete all users' start menu shortcuts
            try
            {
                startMenu = Environment.GetEnvironmentVariable("ALLUSERSPROFILE");
                if (Environment.OSVersion.Version.Major > 5)
                {
                    startMenu += @"\Microsoft\Windows";
                }
                startMenu += @"\Start Menu\Programs\" + label;
                // Passing true removes the whole label subfolder with everything in it, not only
                // the shortcut.
                DeleteShortcut(startMenu, true);
            }
            catch { }

            // Delete current user's start menu shortcut
            startMenu = Environment.GetFolderPath(Environment.SpecialFolder.Programs);
            startMenu += "\\" + label;
            // The per-user Start Menu subfolder is removed the same way as the shared one.
            DeleteShortcut(startMenu, true);

            // Delete current user's quick launch shortcut
            DeleteShortcut(QuickLaunchFolder);

            if (errors != string.Empty)
            {
                MessageBox.Show("One or more shortcuts could not be deleted.\n\n" + errors);
            }
        }

        /// <summary>
        /// Remove the shortcut
        /// </summary>
        /// <param name="directory">The directory from which to remove the shortcut.</param>
        private void DeleteShortcut(string directory)
        {
            // Convenience overload that removes only the shortcut file and keeps the directory.
            DeleteShortcut(directory, false);
        }

        /// <summary>
        /// Remove the shortcut
        /// </summary>
        /// <param name="directory">The directory from which to remove the shortcut.</param>
        /// <param name="deleteDir">Whether to delete the directory.
        /// Caution: This completely removes the directory.</param>
        private void DeleteShortcut(string directory, bool deleteDir)
        {
            // A missing directory is a no-op, so sweeping locations that were never used adds
            // nothing to errors.
            if (!Directory.Exists(directory)) return;

            string shortcutAddress = Path.Combine(directory, SHORTCUTNAME);
            try
            {
                if (System.IO.File.Exists(shortcutAddress))
                {
                    System.IO.File.Delete(shortcutAddress);
                }
                // The directory is deleted recursively after the file, so it goes even if other
                // files remain; a failure in either step adds one error line for the directory.
                if (deleteDir)
                {
                    Directory.Delete(directory, true);
                }
            }
            catch (Exception ex)
            {
                errors += directory + " (" + ex.Message + ")\n";
            }
        }
    }
}
