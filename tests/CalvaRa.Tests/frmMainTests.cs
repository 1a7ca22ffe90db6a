/*
 * Drives the main window through the Ui harness against a network of one base and three loggers.
 * The static constructor writes that network to a text file and names it in VELLENIX_NETWORK. Each
 * test opens frmMain through WithMain, waits until the three loggers are listed, and then works on
 * grid rows and toolbar buttons. WhenShown answers any modal dialog that a button opens. Settings
 * changed for a test are reset afterwards, since every test shares the settings object.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using CalvaRa.Properties;
using MTCommon.Extensions;
using VelleNix;
using Xunit;

namespace CalvaRa.Tests
{
    public class frmMainTests
    {
        static frmMainTests()
        {
            string network = Path.Combine(Path.GetTempPath(), "calvara-tests", "network.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(network));
            // The grid lists these loggers in this order, rows 0 to 2; only 100235 has a humidity
            // channel.
            File.WriteAllLines(network, new[]
            {
                "base 0004A30B00112233 2.14",
                "logger 100234 Freezer-1 0004A30B00112301 Temperature:C",
                "logger 100235 Lab-Room 0004A30B00112302 Temperature:F Humidity:RH",
                "logger 100236 Cold-Store 0004A30B00112303 Temperature:K",
            });
            Environment.SetEnvironmentVariable("VELLENIX_NETWORK", network);
        }

        /// <summary>
        /// Opens the main window, once its loggers are listed, and closes it after the test.
        /// </summary>
        private static void WithMain(Action<frmMain, CustomDGV> test)
        {
            Ui.Run(() =>
            {
                frmMain main = new frmMain();
                try
                {
                    main.Show();
                    CustomDGV grid = Ui.Get<CustomDGV>(main, "dgvLoggers");
                    // The rows fill in after the window shows, so the grid is polled, with
                    // messages pumped, until all three loggers are listed.
                    Ui.WaitFor(() => grid.Rows.Count == 3);
                    test(main, grid);
                }
                finally
                {
                    // Closed in finally, so a failed check does not leave the window open for the
                    // next test.
                    main.Close();
                }
            });
        }

        private static MiWiDevice Logger(CustomDGV grid, int row)
        {
            // Each row is bound to a LoggerRow, whose Device is the logger that row shows.
            return ((frmMain.LoggerRow)grid.Rows[row].DataBoundItem).Device;
        }

        [Fact]
        public void StartStartsTheSelectedLoggerAndItsReadingsFillTheRow()
        {
            // With an empty admin password, Start opens its dialog directly, without the password
            // prompt that the next test answers.
            Settings.Default.AdminPassword = string.Empty;
            WithMain((main, grid) =>
            {
                CustomDGVTests.Click(grid, 1);
                // Registered before the click, because the Start button opens frmStart modally and
                // PerformClick returns only after it closes; the handler picks the first read rate
                // and starts.
                Ui.WhenShown<frmStart>(dlg =>
                {
                    Ui.Get<ComboBox>(dlg, "cbReadRate").SelectedIndex = 0;
                    Ui.Get<Button>(dlg, "btnStart").PerformClick();
                });
                Ui.Get<ToolStripButton>(main, "btnStart").PerformClick();

                Assert.True(Logger(grid, 1).IsRunning);
                Assert.False(Logger(grid, 0).IsRunning);
                // Readings arrive after the start, so the reading column is polled; row 1 is
                // Lab-Room, the only logger with humidity, so its text shows %RH.
                Ui.WaitFor(() => grid.Rows[1].Cells[4].Value != null);
                Assert.Contains("%RH", (string)grid.Rows[1].Cells[4].Value);
            });
        }

        [Fact]
        public void WithAPasswordSetCancellingItOpensStartWithTheOptionsDisabled()
        {
            // With a password set, Start first shows an InputDialog, which this test closes
            // without typing anything.
            Settings.Default.AdminPassword = "admin".GetMD5Hash();
            bool? optionsEnabled = null;
            WithMain((main, grid) =>
            {
                CustomDGVTests.Click(grid, 0);
                Ui.WhenShown<InputDialog>(dlg =>
                {
                    // Registered inside the prompt's handler, so it starts only once the prompt is
                    // open and then catches the frmStart that opens after the prompt closes.
                    Ui.WhenShown<frmStart>(start =>
                    {
                        optionsEnabled = Ui.Get<Panel>(start, "pnlOptions").Enabled;
                        start.Close();
                    });
                    dlg.Close();
                });
                Ui.Get<ToolStripButton>(main, "btnStart").PerformClick();
            });
            Settings.Default.AdminPassword = string.Empty;
            // The password is reset before this assertion, so a failure here leaves no password
            // set for the other tests.
            Assert.False(optionsEnabled);
        }

        [Fact]
        public void DownloadWritesTheXmlFileUnderTheNameBuiltFromTheFormats()
        {
            string basePath = Path.Combine(Path.GetTempPath(), "calvara-tests", Guid.NewGuid().ToString("N"));
            Settings.Default.AutosaveBasePath = basePath;
            // The folder format adds a year folder and the file format joins serial and ID, so row
            // 1 saves as <year>/100235_Lab-Room.xml under the base path.
            Settings.Default.AutosaveDirFormat = "[yyyy]\\";
            Settings.Default.AutosaveFileFormat = "[SerialNumber]_[DeviceID]";
            WithMain((main, grid) =>
            {
                CustomDGVTests.Click(grid, 1);
                Ui.Get<ToolStripButton>(main, "btnDownload").PerformClick();
            });
            Settings.Default.AutosaveBasePath = string.Empty;
            Settings.Default.AutosaveDirFormat = string.Empty;
            Settings.Default.AutosaveFileFormat = "[SerialNumber]";
            string file = Path.Combine(basePath, DateTime.Now.Year.ToString(), "100235_Lab-Room.xml");
            Assert.True(File.Exists(file), file);
            // A non-zero ModelLength shows that the download wrote model bytes, not an empty
            // export.
            Assert.NotEqual("0", (string)XElement.Load(file).Element("ModelLength"));
        }

        [Fact]
        public void AnAliasEditLandsInTheAliasListAndItsFile()
        {
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RF-LogNet", "device_aliases.xml");
            WithMain((main, grid) =>
            {
                // Column 3 holds the alias; the edit is committed by EndEdit, and the list and the
                // file are checked right after.
                Edit(grid, 0, "Kitchen");
                DeviceAlias alias = Alias.Aliases.Single(a => a.SerialNumber == "100234");
                Assert.Equal("Kitchen", alias.Alias);
                Assert.Equal("Temperature", alias.ChannelUnits.Single().ChannelName);
                Assert.Contains("Kitchen", File.ReadAllText(file));

                // Clearing the alias removes its entry instead of keeping an empty name.
                Edit(grid, 0, "");
                Assert.DoesNotContain(Alias.Aliases, a => a.SerialNumber == "100234");
            });
        }

        private static void Edit(CustomDGV grid, int row, string text)
        {
            // BeginEdit(true) opens the current cell for editing with its text selected;
            // EditingControl exists only while the cell is being edited.
            grid.CurrentCell = grid[3, row];
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            grid.EndEdit();
        }

        [Fact]
        public void TheSearchHidesRowsThatDoNotMatch()
        {
            WithMain((main, grid) =>
            {
                ToolStripTextBox search = Ui.Get<ToolStripTextBox>(main, "txtSearch");
                ToolStripCheckBoxList list = Ui.Get<ToolStripCheckBoxList>(main, "cblSearch");
                // As laid out on screen: a box wide enough to type in, and both check boxes in their panel.
                Assert.True(search.Control.Width >= 100, "search box " + search.Control.Bounds);
                foreach (Control box in list.Control.Controls)
                    Assert.True(box.Left < list.Control.Width && box.Bottom <= list.Control.Height, box.Text + " " + box.Bounds);

                // Typed as the keyboard does: a WM_CHAR a key.
                foreach (char c in "fr")
                    Ui.Call(search.Control, "WndProc", Message.Create(search.Control.Handle, 0x0102, (IntPtr)c, IntPtr.Zero));
                Assert.Equal("fr", search.Text);
                // Only Freezer-1 contains "fr", and it matches despite its capital F.
                Assert.Equal(new[] { true, false, false }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Visible));

                // "1" is in every serial but in one ID only, so clicking "Search by Serial" off hides two.
                search.Text = "1";
                CheckBox serial = Ui.Get<CheckBox>(list, "cbSearchSerial");
                Ui.Call(serial, "OnClick", EventArgs.Empty);
                Assert.Equal(new[] { true, false, false }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Visible));

                // With only the serial searched, a serial still matches.
                Ui.Call(serial, "OnClick", EventArgs.Empty);
                list.IDChecked = false;
                search.Text = "100236";
                // With ID searching off, 100236 matches by serial alone, and 10023 appears in all
                // three serials.
                Assert.Equal(new[] { false, false, true }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Visible));
                search.Text = "10023";
                Assert.Equal(new[] { true, true, true }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Visible));
            });
        }

        [Fact]
        public void AHeaderClickSortsTheLoggersKeepsTheSelectedOneAndTheSearchStillHides()
        {
            WithMain((main, grid) =>
            {
                CustomDGVTests.Click(grid, 1);
                // A row of -1 with column 2 clicks the ID column's header; the first click sorts
                // ascending and the second descending.
                CustomDGVTests.Click(grid, -1, 2);
                Assert.Equal(new[] { "Cold-Store", "Freezer-1", "Lab-Room" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[2].Value));
                CustomDGVTests.Click(grid, -1, 2);
                Assert.Equal(new[] { "Lab-Room", "Freezer-1", "Cold-Store" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[2].Value));
                // The selection follows the logger, not the row index: Lab-Room moved from row 1
                // to row 0.
                Assert.Equal("Lab-Room", Logger(grid, grid.SelectedRows.Cast<DataGridViewRow>().Single().Index).ID);

                Ui.Get<ToolStripTextBox>(main, "txtSearch").Text = "fr";
                // Hiding applies to the sorted order, where Freezer-1 is now row 1.
                Assert.Equal(new[] { false, true, false }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Visible));
            });
        }
    }
}
