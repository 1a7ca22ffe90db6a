using System;
using System.IO;
using System.ComponentModel;
using System.Reflection;
using System.Collections;
using System.Configuration.Install;
using System.Windows.Forms;

using IWshRuntimeLibrary;

namespace CalvaRa
{	
	/// <summary>
	/// Creates Desktop, Quick Launch and Start Menu shortcuts if requested at install time.
	/// Removes the shortcuts at uninstall or rollback.
	/// </summary>
	[RunInstaller(true)]
	public class QuareNor : Installer
	{
		const string DESKTOP = "DesktopShortcut";
		const string QUICKLAUNCH = "QuickLaunchShortcut";
		const string STARTMENU = "StartMenuShortcut";
		const string EVERYONE = "AllUsers"; 
        const string label = "RF-LogNet";
		const string SHORTCUTNAME = label + ".lnk";

		private System.ComponentModel.IContainer components = null;
		private string _target = null;
		private string errors = string.Empty;

		public QuareNor() 
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		private string ShortcutTarget
		{
			get
			{
				// The location is looked up once and cached for all shortcuts created in this run.
				if(_target == null)																											   
					_target = Assembly.GetExecutingAssembly().Location;

				return _target;
			}
		}

		private string QuickLaunchFolder
		{
			get
			{
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
					   "\\Microsoft\\Internet Explorer\\Quick Launch";
			}
		}

		public override void Install(IDictionary stateSaver)
		{						
			base.Install (stateSaver);

			// A parameter counts as requested when present and non-empty, so any non-empty value
			// (even "0") enables it.
			bool isDesktop = Context.Parameters.ContainsKey(DESKTOP) && (string)Context.Parameters[DESKTOP] != string.Empty;
			bool isQuickLaunch = Context.Parameters.ContainsKey(QUICKLAUNCH) && (string)Context.Parameters[QUICKLAUNCH] != string.Empty;
			bool isStartMenu = Context.Parameters.ContainsKey(STARTMENU) && (string)Context.Parameters[STARTMENU] != string.Empty;	
			bool isAllUsers = Context.Parameters.ContainsKey(EVERYONE) && (string)Context.Parameters[EVERYONE] != string.Empty;

			// create shortcuts as requested -- all things being equal, create common
			// start menu shortcuts for requested vanilla Administrators account.
			
			if(isDesktop)
			{								
				string desktop = null;

				if(isAllUsers)
				{
					try 
					{
						object arg = "AllUsersDesktop";
						IWshRuntimeLibrary.WshShellClass shell = new IWshRuntimeLibrary.WshShellClass();						
						desktop = shell.SpecialFolders.Item(ref arg).ToString();
					}
					catch { }
				}
				
				// Null here means either a per-user install or a failed all-users lookup, and
				// either case falls back to the current user's desktop.
				if(desktop == null)
                    desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
				
				CreateShortcut(desktop);
			}			

			if(isQuickLaunch) CreateShortcut(QuickLaunchFolder);

			if(isStartMenu)
			{				
				string startProgramMenu = null;

				if(isAllUsers)
				{
					try 
					{
						startProgramMenu = Environment.GetEnvironmentVariable("ALLUSERSPROFILE");							

                        // Version 6 and later place the common Start Menu under
                        // "Microsoft\Windows" within the all-users profile, while version 5 places
                        // it directly under the profile.
                        if (Environment.OSVersion.Version.Major > 5)
							startProgramMenu += "\\Microsoft\\Windows";

						startProgramMenu += "\\Start Menu\\Programs";
					}
					catch {}
				}

				// Also reached when the all-users lookup threw. If ALLUSERSPROFILE is unset,
				// concatenation yields a relative path instead of null, so this fallback is not
				// taken.
				if(startProgramMenu == null)
				{
                    startProgramMenu = Environment.GetFolderPath(Environment.SpecialFolder.Programs);					
				}

				// even if we have a common folder, we have to create another folder under it
				startProgramMenu += "\\" + label;
				if(!Directory.Exists(startProgramMenu))
					Directory.CreateDirectory(startProgramMenu);

				CreateShortcut(startProgramMenu);
			}

			// Failures never abort the install; they are collected and reported once after every
			// requested shortcut has been tried.
			if(errors != string.Empty)
				MessageBox.Show("One or more shortcuts could not be created.\n\n" + errors);
		}

		public override void Rollback(IDictionary savedState)
		{
			base.Rollback (savedState);

			// Rollback removes every known shortcut location, not only those this run created,
			// because the installed set is not recorded in the saved state.
			DeleteAllShortcuts();
		}

		public override void Uninstall(IDictionary savedState)
		{			
			base.Uninstall (savedState);

			DeleteAllShortcuts();
		}

		/// <summary>
		/// Creates the shortcut in the specified directory, unless it already exists.
		/// </summary>
		/// <param name="directory">fully qualified directory</param>
		private void CreateShortcut(string directory)
		{			
			string fqShortcut = Path.Combine(directory, SHORTCUTNAME);

			// we would overwrite an install originally done by admin if we installed afterward
			if(System.IO.File.Exists(fqShortcut))
				return;
						
			try
			{
				IWshRuntimeLibrary.WshShellClass shell = new IWshRuntimeLibrary.WshShellClass();                
                IWshShortcut shortcut = (IWshShortcut) shell.CreateShortcut(fqShortcut);
            
				// The target is the assembly hosting this installer, so the installer must be
				// built into the application's executable for the shortcut to start the
				// application.
				shortcut.IconLocation = shortcut.TargetPath = ShortcutTarget;
                // Launching from the executable's own folder lets the application resolve files
                // relative to it.
                shortcut.WorkingDirectory = new FileInfo(shortcut.IconLocation).DirectoryName;
				shortcut.Save();
			}
			catch(Exception e)
			{                
				// Each failure ends with a newline, so several failed directories are shown one per
				// line.
				errors += directory + " (" + e.Message + ")\n";
			}
		}

		private void DeleteAllShortcuts()
		{
			// Only this sweep's failures are reported.
			errors = string.Empty;
			// 1) Handle All Users desktop shortcut
			object arg;

			try 
			{
				IWshRuntimeLibrary.WshShell shell = new IWshRuntimeLibrary.WshShellClass();
                arg = "AllUsersDesktop";	
				string allUsersDesktop = shell.SpecialFolders.Item(ref arg).ToString();
				DeleteShortcut(allUsersDesktop);
			}
			catch {}

			// as a fallback, there should really not be more than one place we created an install
			DeleteShortcut(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));


			// 2) Handle All Users start menu folder (if one was created)
			string startProgramMenu = null;
			try 
			{				
				startProgramMenu = Environment.GetEnvironmentVariable("ALLUSERSPROFILE");
				
                if (Environment.OSVersion.Version.Major > 5)
					startProgramMenu += "\\Microsoft\\Windows";
				
				// This must match the folder Install builds for all users, or the folder will be
				// missed on uninstall.
				startProgramMenu += "\\Start Menu\\Programs\\" + label;
				
				DeleteShortcut(startProgramMenu, true);
			}
			catch { }

			// 3) For consistency, in case it was an admin based install, delete another folder
			startProgramMenu = Environment.GetFolderPath(Environment.SpecialFolder.Programs);					
			startProgramMenu += "\\" + label;

			// The whole folder is deleted recursively along with anything else placed in it.
			DeleteShortcut(startProgramMenu, true);

			// finally delete Quick Launch, if one was created previously			
			DeleteShortcut(QuickLaunchFolder);


			if(errors != string.Empty)
				MessageBox.Show("One or more shortcuts could not be deleted.\n\n" + errors);
		}

		private void DeleteShortcut(string directory)
		{
			DeleteShortcut(directory, false);			
		}

		private void DeleteShortcut(string directory, bool deleteDir)	
		{
			// A missing directory is skipped silently, so locations never used by this install add
			// nothing to the error text.
			if(!Directory.Exists(directory))
				return;

			string fqShortcut = Path.Combine(directory, SHORTCUTNAME);

			try
			{
				if(System.IO.File.Exists(fqShortcut))
					System.IO.File.Delete(fqShortcut);

				if(deleteDir)
					Directory.Delete(directory, true);
			}
			catch(Exception e)
			{                
				// Each failure ends with a newline, so several failed directories in the final
				// message are shown one per line.
				errors += directory + " (" + e.Message + ")\n";
			}
		}
	}    
}
