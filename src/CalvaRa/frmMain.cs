/*
 * Shows a grid of the devices that each MiWiManager reports, with their last reading and alias,
 * and lets the user start or download the selected ones. The managers are found in the constructor
 * and started in OnLoad. Their events arrive on other threads, where readings are forwarded to
 * WCFMessaging, and grid changes are handed to the window's thread through OnUIThread. The rows
 * list is the shared state: rows[i] is grid row i, which FilterRows and the sort rely on. Aliases
 * live in Alias.Aliases, are edited in the Alias column, and are saved after each edit and again
 * on close.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using CalvaRa.Communications;
using CalvaRa.Properties;
using MTCommon;
using QuaveTo;
using VelleNix;
using VelleNix.Communications;
using VelleNix.Communications.MiWi;
using VelleNix.Units;

#endregion

namespace CalvaRa
{
    public class frmMain : Form
    {
        #region Fields
        /// <summary>
        /// Holds what FindManagers returned; each manager is started in OnLoad and disposed in
        /// OnFormClosed.
        /// </summary>
        private readonly List<MiWiManager> managers;
        /// <summary>
        /// Bound to the grid through bsLoggers; it is changed only on the window's thread.
        /// </summary>
        private readonly LoggerRows rows = new LoggerRows();

        /// <summary>
        /// The grid's rows, sorted in place when a column header is clicked, so rows[i] stays
        /// grid row i.
        /// </summary>
        internal class LoggerRows : BindingList<LoggerRow>
        {
            protected override bool SupportsSortingCore { get { return true; } }

            protected override void ApplySortCore(PropertyDescriptor property, ListSortDirection direction)
            {
                // OrderBy is stable, so rows with equal keys keep their current order; the key is
                // the clicked column's property value, and null keys, such as a Reading not yet
                // received, sort first.
                List<LoggerRow> sorted = Items.OrderBy(row => property.GetValue(row)).ToList();
                // Descending reverses the whole ascending list, so ties reverse too: rows A then B
                // with equal serials end up B then A.
                if (direction == ListSortDirection.Descending)
                    sorted.Reverse();
                // Each row is reported on its own: Mono's grid fails on a Reset while a row is
                // selected.
                for (int i = 0; i < sorted.Count; i++)
                {
                    // Writing to Items raises no notice of its own, which is why an ItemChanged
                    // event is raised by hand for each index.
                    Items[i] = sorted[i];
                    OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, i));
                }
            }
        }

        /// <summary>
        /// One grid row: a logger, its alias and its last reading.
        /// </summary>
        internal class LoggerRow : NotifyPropertyChangedBase
        {
            /// <summary>
            /// Backing field so that Reading can raise a change notice; the other properties raise
            /// none.
            /// </summary>
            private string reading;

            public LoggerRow(MiWiDevice device)
            {
                Device = device;
            }

            public ulong Address { get { return Device.Address; } }

            public string Serial { get { return Device.SerialNumber; } }

            public string ID { get { return Device.ID; } }

            /// <summary>
            /// Set when the row is made; later, the grid's Alias column writes into it directly,
            /// because that column is bound and editable.
            /// </summary>
            public string Alias { get; set; }

            public string Reading
            {
                get { return reading; }
                // The notice makes the binding refresh this row's Reading cell when a new reading
                // is set.
                set { reading = value; OnPropertyChanged("Reading"); }
            }

            /// <summary>
            /// Hidden from the grid's property list so that no column binds to it; rows are matched
            /// back to their devices through it.
            /// </summary>
            [Browsable(false)]
            public MiWiDevice Device { get; private set; }
        }
        #endregion

        #region Constructors
        public frmMain()
        {
            InitializeComponent();
            this.Text = Labeling.Display.AppName;
            this.Icon = Labeling.Display.Icon;
            // The grid binds through bsLoggers rather than through rows directly, so FilterRows
            // can move the current row with bsLoggers.Position.
            this.bsLoggers.DataSource = rows;
            this.dgvLoggers.DataSource = bsLoggers;

            // Starts the link to the OPC server, so it is up before the loggers are announced.
            RuntimeHelpers.RunClassConstructor(typeof(WCFMessaging).TypeHandle);

            // Only the managers are found here; devices arrive later through events, once OnLoad
            // has started the managers.
            managers = MiWiManager.FindManagers();
        }
        #endregion

        #region Methods

        #region Overrides

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            foreach (MiWiManager manager in managers)
            {
                // All three handlers are attached before Start, so events raised as soon as the
                // manager runs reach them.
                manager.DeviceAppeared += Manager_DeviceAppeared;
                manager.DeviceRemoved += Manager_DeviceRemoved;
                manager.BeaconReceived += Manager_BeaconReceived;
                manager.Start();
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Aliases are written once more on close, in addition to after every edit.
            Alias.Serialize();
            foreach (MiWiManager manager in managers)
            {
                manager.Dispose();
            }
            base.OnFormClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Loggers

        /// <summary>
        /// Runs the action on the window's thread; events raised after the window closed are
        /// dropped.
        /// </summary>
        private void OnUIThread(MethodInvoker action)
        {
            try
            {
                // BeginInvoke queues the action and returns at once, so the device threads never
                // wait on the window.
                BeginInvoke(action);
            }
            catch (InvalidOperationException) { }
        }

        // The calls to the OPC server are made on the device library's threads, so a slow or
        // absent server does not hold up the window.
        private void Manager_DeviceAppeared(object sender, MiWiDevice device)
        {
            OnUIThread(() =>
            {
                // A saved alias is matched by serial number; a device with none gets a null alias
                // and an empty cell.
                DeviceAlias alias = Alias.Aliases.FirstOrDefault(a => a.SerialNumber == device.SerialNumber);
                rows.Add(new LoggerRow(device) { Alias = alias == null ? null : alias.Alias });
                // Refiltering makes the new row follow the current search text.
                FilterRows();
            });
            // Subscribed after the row was queued, so a reading's grid update, which is queued
            // later, finds the row.
            device.ReadingReceived += Device_ReadingReceived;
            WCFMessaging.Announce(device.SerialNumber, device.Channels.Count);
        }

        private void Manager_DeviceRemoved(object sender, MiWiDevice device)
        {
            device.ReadingReceived -= Device_ReadingReceived;
            // Adds and removes are queued in the order the events came, so the row added when the
            // device appeared is there to remove.
            OnUIThread(() => rows.Remove(rows.First(r => r.Device == device)));
            WCFMessaging.RemoveItem(device.SerialNumber);
        }

        private void Device_ReadingReceived(object sender, Reading reading)
        {
            MiWiDevice device = (MiWiDevice)sender;
            try
            {
                // With an alias, each reading is sent twice, once under the serial and once under
                // the alias, both with GOOD quality and the reading's own time.
                WCFMessaging.SendData(device.SerialNumber, reading.Values, OPCQuality.GOOD, reading.Time);
                DeviceAlias alias = Alias.Aliases.FirstOrDefault(a => a.SerialNumber == device.SerialNumber);
                if (alias != null)
                {
                    WCFMessaging.SendData(alias.Alias, reading.Values, OPCQuality.GOOD, reading.Time);
                }
            }
            catch (Exception ex)
            {
                // Critical exceptions propagate; any other failure is only logged, so the grid
                // still gets the reading below.
                if (Utils.IsCriticalException(ex))
                    throw;
                FileWriter.WriteError(ex, "Reading");
            }

            OnUIThread(() =>
            {
                LoggerRow row = rows.FirstOrDefault(r => r.Device == device);
                if (row != null)
                {
                    // Values and channels are paired by index: values 21.5 and 40 become "21.5 L0,
                    // 40 L1", where L0 and L1 are the unit labels of channels 0 and 1.
                    row.Reading = string.Join(", ", reading.Values.Select((value, i) => value + " " + Unit.GetUnitFromBase(device.Channels[i].Unit).Label));
                }
                try
                {
                    // The packet is sent even when the device's row is already gone; a failure
                    // here is logged in the same way as the sends above.
                    IPCMessaging.Instance.SendIPCPacket(reading.Packet);
                }
                catch (Exception ex)
                {
                    if (Utils.IsCriticalException(ex))
                        throw;
                    FileWriter.WriteError(ex, "Reading");
                }
            });
        }

        private void Manager_BeaconReceived(object sender, RFC1000Beacon beacon)
        {
            try
            {
                // Beacons are only written out and do not touch the grid, so no switch to the
                // window's thread is needed.
                FileWriter.WriteBeacon(beacon);
            }
            catch (Exception ex)
            {
                if (Utils.IsCriticalException(ex))
                    throw;
                FileWriter.WriteError(ex, "Beacon");
            }
        }

        private List<MiWiDevice> SelectedLoggers
        {
            // The selected rows' devices; the list is empty when nothing is selected.
            get { return dgvLoggers.SelectedRows.Cast<DataGridViewRow>().Select(r => ((LoggerRow)r.DataBoundItem).Device).ToList(); }
        }

        #endregion

        #region Controllers

        private void btnStart_Click(object sender, EventArgs e)
        {
            List<MiWiDevice> selected = SelectedLoggers;
            if (selected.Count == 0)
            {
                MessageBox.Show(this, "Select the loggers to start.");
                return;
            }

            // With no admin password set, the options are open; with one set, they are open only
            // if the password dialog ends with OK. Cancelling still lets the start go on, without
            // options.
            bool enableOptions = true;
            if (!string.IsNullOrEmpty(Settings.Default.AdminPassword))
            {
                using (InputDialog dlg = new InputDialog("Enter the administrator password to change the options.", "Password", true))
                {
                    enableOptions = dlg.ShowDialog(this) == DialogResult.OK;
                }
            }

            using (frmStart dlg = new frmStart(selected, enableOptions))
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // Shown only when frmStart ends with OK, with 100 as its maximum.
                    TimerProgressDialog.ShowDialog("Starting loggers", 100);
                }
            }
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            List<MiWiDevice> selected = SelectedLoggers;
            if (selected.Count == 0)
            {
                MessageBox.Show(this, "Select the logger to download.");
                return;
            }

            // Only the first selected logger is downloaded, even when several are selected.
            MiWiDevice device = selected[0];
            // Taken before the download begins, so the file name carries the start time.
            DateTime start = DateTime.Now;
            DownloadResult result = null;
            Exception error = null;
            Thread worker = new Thread(() =>
            {
                try
                {
                    // The worker thread reports progress through the static
                    // ProgressDialogBase.Progress.
                    result = device.Download(percent => ProgressDialogBase.Progress = percent);
                }
                catch (Exception ex)
                {
                    error = ex;
                    // Progress jumps to its maximum when the download throws, so the dialog
                    // reaches its end value even though it stopped early.
                    ProgressDialogBase.Progress = ProgressDialogBase.Maximum;
                }
            });

            // Progress drops what comes before the dialog is up, so the worker starts from the
            // dialog's own message loop.
            System.Windows.Forms.Timer starter = new System.Windows.Forms.Timer { Interval = 1 };
            // The timer stops on its first tick, so the worker is started once.
            starter.Tick += delegate { starter.Stop(); worker.Start(); };
            starter.Start();
            ProgressDialogBase.ShowDialog("Downloading " + device.SerialNumber, 100);
            // Waits in case the dialog closed before the worker finished, so result and error are
            // final when read below.
            worker.Join();
            starter.Dispose();

            if (error != null)
            {
                FileWriter.WriteError(error, "Download");
                MessageBox.Show(this, "The download failed: " + error.Message);
                return;
            }

            // The directory and file formats are joined into one pattern and filled from the
            // device and the start time. Backslashes in the result mark folders and become the
            // platform separator: "Site\Logger1" gives Site/Logger1.xml under the base path where
            // the separator is '/'.
            string name = FileNameParse.ParseFileName(Settings.Default.AutosaveDirFormat + Settings.Default.AutosaveFileFormat, device, start);
            string path = Path.Combine(AutosaveBasePath, name.Replace('\\', Path.DirectorySeparatorChar) + ".xml");
            // Creates each missing folder along the path and does nothing for folders that already
            // exist.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            PocketPCXML.SerializeToXML(result.ModelInfo, result.Configuration, result.Data, path);
        }

        /// <summary>
        /// The autosave folder: the setting, else the documents folder + the program's name.
        /// </summary>
        private static string AutosaveBasePath
        {
            get
            {
                // An empty setting means none was chosen.
                if (Settings.Default.AutosaveBasePath != string.Empty)
                    return Settings.Default.AutosaveBasePath;
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), Labeling.Display.AppName);
            }
        }

        private void dgvLoggers_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Only edits in the Alias column are handled; the other visible columns are read-only.
            if (dgvLoggers.Columns[e.ColumnIndex] != clmAlias)
                return;

            MiWiDevice device = ((LoggerRow)dgvLoggers.Rows[e.RowIndex].DataBoundItem).Device;
            // A null cell counts as empty, and surrounding spaces are trimmed, so a cell holding
            // only spaces clears the alias.
            string text = ((dgvLoggers.Rows[e.RowIndex].Cells[e.ColumnIndex].Value as string) ?? string.Empty).Trim();
            BindingList<DeviceAlias> aliases = Alias.Aliases;
            DeviceAlias existing = aliases.FirstOrDefault(a => a.SerialNumber == device.SerialNumber);

            // Clearing removes the saved alias; when none was saved, the list is left as it is.
            if (text == string.Empty)
            {
                if (existing != null)
                    aliases.Remove(existing);
            }
            else
            {
                DeviceAlias alias = new DeviceAlias()
                {
                    SerialNumber = device.SerialNumber,
                    Alias = text,
                    ChannelUnits = device.Channels.Select(c => new ChannelUnit() { ChannelName = c.Name, DisplayUnit = c.Unit }).ToList()
                };
                if (existing == null)
                    aliases.Add(alias);
                else
                    aliases[aliases.IndexOf(existing)] = alias;
            }
            // Saved after every alias edit, including a clear that removed nothing.
            Alias.Serialize();
        }

        /// <summary>
        /// Rows whose ID and/or serial (as the check boxes say) contain the search text stay
        /// visible.
        /// </summary>
        private void FilterRows()
        {
            string text = txtSearch.Text.Trim();
            // Empty text shows every row; with text present and both boxes unchecked, no row
            // matches. For example, "ab" matches the ID "LAB-1", because case is ignored.
            List<bool> visible = rows.Select(row => text == string.Empty
                || (cblSearch.IDChecked && row.ID.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                || (cblSearch.SerialChecked && row.Serial.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)).ToList();

            // The grid will not hide the row at the binding's position, so the position moves to
            // a row that stays; when none does, that row stays visible.
            if (visible.Contains(true))
                bsLoggers.Position = visible.IndexOf(true);
            // Relies on grid row i being rows[i], which the sort keeps by moving rows inside the
            // list itself.
            for (int i = 0; i < rows.Count; i++)
            {
                // With three rows where only row 2 matches, the position moves to 2 and rows 0 and
                // 1 are hidden; with no match, the row at the old position stays shown.
                bool show = visible[i] || i == bsLoggers.Position;
                // Only rows whose visibility actually changes are touched.
                if (dgvLoggers.Rows[i].Visible != show)
                    dgvLoggers.SetRowVisibility(dgvLoggers.Rows[i], show);
            }
        }

        private void Search_Changed(object sender, EventArgs e)
        {
            // Changes to the search text and clicks on either check box all lead here.
            FilterRows();
        }

        private void mnuAutosave_Click(object sender, EventArgs e)
        {
            using (AutosaveCustomizationWindow window = new AutosaveCustomizationWindow(this))
            {
                window.BasePath = AutosaveBasePath;
                window.DirFormat = Settings.Default.AutosaveDirFormat;
                window.FileFormat = Settings.Default.AutosaveFileFormat;
                if (window.ShowDialog() == DialogResult.OK)
                {
                    // Only the two formats are read back from the window and saved; the base path
                    // it showed is not stored.
                    Settings.Default.AutosaveDirFormat = window.DirFormat;
                    Settings.Default.AutosaveFileFormat = window.FileFormat;
                    Settings.Default.Save();
                }
            }
        }

        private void mnuChangePassword_Click(object sender, EventArgs e)
        {
            // True tells the dialog that no password is set yet.
            using (ChangePasswordDialog dlg = new ChangePasswordDialog(string.IsNullOrEmpty(Settings.Default.AdminPassword)))
            {
                dlg.ShowDialog(this);
            }
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void mnuAbout_Click(object sender, EventArgs e)
        {
            // The labeling decides which About box opens; both receive the manager list.
            using (Form dlg = Labeling.Display.IsGeneric ? (Form)new frmAboutGeneric(managers) : new frmAbout(managers))
            {
                dlg.ShowDialog(this);
            }
        }

        #endregion

        #endregion

        #region Form Generated Code

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.bsLoggers = new System.Windows.Forms.BindingSource(this.components);
            this.dgvLoggers = new CalvaRa.CustomDGV();
            this.clmAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmSerial = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmAlias = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmReading = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.btnStart = new System.Windows.Forms.ToolStripButton();
            this.btnDownload = new System.Windows.Forms.ToolStripButton();
            this.txtSearch = new System.Windows.Forms.ToolStripTextBox();
            this.cblSearch = new CalvaRa.ToolStripCheckBoxList();
            this.msMain = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAutosave = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuChangePassword = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAbout = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.bsLoggers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLoggers)).BeginInit();
            this.tsMain.SuspendLayout();
            this.msMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvLoggers
            // 
            this.dgvLoggers.AllowUserToAddRows = false;
            this.dgvLoggers.AllowUserToDeleteRows = false;
            this.dgvLoggers.AutoGenerateColumns = false;
            this.dgvLoggers.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvLoggers.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmAddress,
            this.clmSerial,
            this.clmID,
            this.clmAlias,
            this.clmReading});
            this.dgvLoggers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvLoggers.Name = "dgvLoggers";
            this.dgvLoggers.RowHeadersVisible = false;
            this.dgvLoggers.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvLoggers.TabIndex = 0;
            this.dgvLoggers.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvLoggers_CellEndEdit);
            // 
            // clmAddress
            // 
            this.clmAddress.DataPropertyName = "Address";
            this.clmAddress.HeaderText = "Address";
            this.clmAddress.Name = "clmAddress";
            this.clmAddress.Visible = false;
            // 
            // clmSerial
            // 
            this.clmSerial.DataPropertyName = "Serial";
            this.clmSerial.HeaderText = "Serial";
            this.clmSerial.Name = "clmSerial";
            this.clmSerial.ReadOnly = true;
            // 
            // clmID
            // 
            this.clmID.DataPropertyName = "ID";
            this.clmID.HeaderText = "ID";
            this.clmID.Name = "clmID";
            this.clmID.ReadOnly = true;
            // 
            // clmAlias
            // 
            this.clmAlias.DataPropertyName = "Alias";
            this.clmAlias.HeaderText = "Alias";
            this.clmAlias.Name = "clmAlias";
            // 
            // clmReading
            // 
            this.clmReading.DataPropertyName = "Reading";
            this.clmReading.HeaderText = "Reading";
            this.clmReading.Name = "clmReading";
            this.clmReading.ReadOnly = true;
            // 
            // tsMain
            // 
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnStart,
            this.btnDownload,
            this.txtSearch,
            this.cblSearch});
            this.tsMain.AutoSize = false;
            this.tsMain.Name = "tsMain";
            this.tsMain.Size = new System.Drawing.Size(640, 40);
            this.tsMain.TabIndex = 1;
            // 
            // btnStart
            // 
            this.btnStart.Image = global::CalvaRa.Properties.Resources.Start_new;
            this.btnStart.Name = "btnStart";
            this.btnStart.Text = "Start";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnDownload
            // 
            this.btnDownload.Image = global::CalvaRa.Properties.Resources.Download_new;
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Text = "Download";
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // txtSearch
            // 
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(120, 25);
            this.txtSearch.Control.MinimumSize = new System.Drawing.Size(120, 0);
            this.txtSearch.ToolTipText = "Search";
            this.txtSearch.TextChanged += new System.EventHandler(this.Search_Changed);
            // 
            // cblSearch
            // 
            this.cblSearch.Name = "cblSearch";
            this.cblSearch.IDClicked += new System.EventHandler(this.Search_Changed);
            this.cblSearch.SerialClicked += new System.EventHandler(this.Search_Changed);
            // 
            // msMain
            // 
            this.msMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuHelp});
            this.msMain.Name = "msMain";
            this.msMain.TabIndex = 2;
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAutosave,
            this.mnuChangePassword,
            this.mnuExit});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Text = "&File";
            // 
            // mnuAutosave
            // 
            this.mnuAutosave.Name = "mnuAutosave";
            this.mnuAutosave.Text = "Autosave Format...";
            this.mnuAutosave.Click += new System.EventHandler(this.mnuAutosave_Click);
            // 
            // mnuChangePassword
            // 
            this.mnuChangePassword.Name = "mnuChangePassword";
            this.mnuChangePassword.Text = "Change Password...";
            this.mnuChangePassword.Click += new System.EventHandler(this.mnuChangePassword_Click);
            // 
            // mnuExit
            // 
            this.mnuExit.Name = "mnuExit";
            this.mnuExit.Text = "E&xit";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAbout});
            this.mnuHelp.Name = "mnuHelp";
            this.mnuHelp.Text = "&Help";
            // 
            // mnuAbout
            // 
            this.mnuAbout.Name = "mnuAbout";
            this.mnuAbout.Text = "About...";
            this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 360);
            this.Controls.Add(this.dgvLoggers);
            this.Controls.Add(this.tsMain);
            this.Controls.Add(this.msMain);
            this.MainMenuStrip = this.msMain;
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.bsLoggers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLoggers)).EndInit();
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.msMain.ResumeLayout(false);
            this.msMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion

        private System.ComponentModel.IContainer components;
        private BindingSource bsLoggers;
        private CustomDGV dgvLoggers;
        private DataGridViewTextBoxColumn clmAddress;
        private DataGridViewTextBoxColumn clmSerial;
        private DataGridViewTextBoxColumn clmID;
        private DataGridViewTextBoxColumn clmAlias;
        private DataGridViewTextBoxColumn clmReading;
        private ToolStrip tsMain;
        private ToolStripButton btnStart;
        private ToolStripButton btnDownload;
        private ToolStripTextBox txtSearch;
        private ToolStripCheckBoxList cblSearch;
        private MenuStrip msMain;
        private ToolStripMenuItem mnuFile;
        private ToolStripMenuItem mnuAutosave;
        private ToolStripMenuItem mnuChangePassword;
        private ToolStripMenuItem mnuExit;
        private ToolStripMenuItem mnuHelp;
        private ToolStripMenuItem mnuAbout;
    }
}
