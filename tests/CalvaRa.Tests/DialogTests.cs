/*
 * Tests the program's password, start, autosave, check-box list, about and progress dialogs by
 * setting their fields, clicking their buttons, and reading back their results and the saved
 * settings. Modal dialogs go through ShowDialog, which hands over its steps before the blocking
 * call. Modeless ones are shown, then closed with DialogResult set to OK; IsDisposed afterwards
 * tells whether the dialog let the close through, because closing a modeless form disposes it. The
 * password tests start and end with an empty stored password.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CalvaRa.Properties;
using MTCommon.Extensions;
using VelleNix;
using Xunit;

namespace CalvaRa.Tests
{
    public class DialogTests
    {
        private static void Type(Form form, string field, string text)
        {
            Ui.Get<TextBox>(form, field).Text = text;
        }

        /// <summary>
        /// Shows the dialog modally, as frmMain does, runs the steps from its own loop, and closes
        /// it if they leave it open.
        /// </summary>
        private static DialogResult ShowDialog<T>(T dlg, Action steps) where T : Form
        {
            Ui.WhenShown<T>(shown =>
            {
                steps();
                // A dialog that a step left open is closed here, so ShowDialog returns and the
                // test cannot hang on it.
                if (dlg.Visible)
                    dlg.Close();
            });
            // ShowDialog blocks until the dialog closes, so the steps must be handed over above,
            // before this call; its result is what the steps or that close leave.
            return dlg.ShowDialog();
        }

        [Fact]
        public void NewPasswordIsSavedSaltedAndAWrongOneKeepsTheInputDialogOpen()
        {
            Ui.Run(() =>
            {
                // The test starts from an empty stored password; the dialog is built with true,
                // and the steps never fill txtOld.
                Settings.Default.AdminPassword = string.Empty;
                bool stayedOpen = false;
                using (ChangePasswordDialog dlg = new ChangePasswordDialog(true))
                {
                    // Entries that differ keep it open; one OK on matching ones closes it.
                    Assert.Equal(DialogResult.OK, ShowDialog(dlg, () =>
                    {
                        Type(dlg, "txtNew", "secret");
                        Type(dlg, "txtConfirm", "secrets");
                        Ui.Get<Button>(dlg, "btnOK").PerformClick();
                        stayedOpen = dlg.Visible;
                        Type(dlg, "txtConfirm", "secret");
                        Ui.Get<Button>(dlg, "btnOK").PerformClick();
                    }));
                }
                Assert.True(stayedOpen);
                // Stored salted, not as the password's plain MD5 hash.
                Assert.NotEqual("secret".GetMD5Hash(), Settings.Default.AdminPassword);

                using (InputDialog input = new InputDialog("Password", "Password", true))
                {
                    input.Show();
                    Type(input, "txtInput", "wrong");
                    // A wrong password must cancel this close, which leaves the form undisposed.
                    input.DialogResult = DialogResult.OK;
                    input.Close();
                    Assert.False(input.IsDisposed);
                    Type(input, "txtInput", "secret");
                    input.DialogResult = DialogResult.OK;
                    input.Close();
                    Assert.True(input.IsDisposed);
                }
                // Reset, so the password stored by this test does not reach other tests.
                Settings.Default.AdminPassword = string.Empty;
            });
        }

        [Fact]
        public void ChangePasswordStaysOpenOnAWrongOldPasswordAndOneOkOnGoodEntriesClosesIt()
        {
            Ui.Run(() =>
            {
                // The unsalted MD5 hash that earlier versions stored still counts.
                Settings.Default.AdminPassword = "old".GetMD5Hash();
                bool stayedOpen = false;
                using (ChangePasswordDialog dlg = new ChangePasswordDialog(false))
                {
                    Assert.Equal(DialogResult.OK, ShowDialog(dlg, () =>
                    {
                        Type(dlg, "txtOld", "not old");
                        Type(dlg, "txtNew", "new");
                        Type(dlg, "txtConfirm", "new");
                        Ui.Get<Button>(dlg, "btnOK").PerformClick();
                        // Two checks at once: the wrong old password keeps the dialog open and
                        // leaves the stored hash unchanged.
                        stayedOpen = dlg.Visible && Settings.Default.AdminPassword == "old".GetMD5Hash();
                        // Only the old password changes; txtNew and txtConfirm still hold new, so
                        // this click should save it and close the dialog.
                        Type(dlg, "txtOld", "old");
                        Ui.Get<Button>(dlg, "btnOK").PerformClick();
                    }));
                }
                Assert.True(stayedOpen);
                // The value is checked through PasswordMatches, not by equality, because a new
                // password is not stored as its plain MD5 hash.
                Assert.True(ChangePasswordDialog.PasswordMatches(Settings.Default.AdminPassword, "new"));
                Settings.Default.AdminPassword = string.Empty;
            });
        }

        [Fact]
        public void FrmStartStartsIdleLoggersAtTheChosenRateAndSavesTheChoices()
        {
            MiWiDevice idle = new MiWiDevice { SerialNumber = "1", ID = "idle", Channels = { new Channel() } };
            MiWiDevice busy = new MiWiDevice { SerialNumber = "2", ID = "busy", Channels = { new Channel() } };
            // A download in progress keeps the second logger busy.
            ManualResetEventSlim release = new ManualResetEventSlim();
            // Download sets IsBusy first. With nothing in memory its loop is skipped, and its only
            // progress call, progress(100), waits on release, so the logger stays busy until
            // release is set.
            Thread download = new Thread(() => busy.Download(percent => release.Wait()));
            download.Start();
            SpinWait.SpinUntil(() => busy.IsBusy, 5000);
            try
            {
                Ui.Run(() =>
                {
                    // These preconditions fix the expected update interval asserted below.
                    Settings.Default.UpdateRateOverride = false;
                    Settings.Default.UpdateRatePercentOptions = 50;
                    using (frmStart dlg = new frmStart(new List<MiWiDevice> { idle, busy }, true))
                    {
                        dlg.Show();
                        ComboBox rates = Ui.Get<ComboBox>(dlg, "cbReadRate");
                        rates.SelectedItem = idle.SupportedReadingRates.Find(r => r.Seconds == 5);
                        Ui.Get<Button>(dlg, "btnStart").PerformClick();
                        Assert.Equal(DialogResult.OK, dlg.DialogResult);
                    }
                });
            }
            finally
            {
                // Runs even when the form part fails: the blocked progress call returns, Download
                // ends, and the thread can be joined.
                release.Set();
                download.Join();
            }
            Assert.True(idle.IsRunning);
            Assert.Equal(5u, idle.ReadingRate.Seconds);
            // 5 s x 0.28 + 13.6 at the middle of the slider.
            Assert.Equal(15, idle.WirelessStatus.SlowUpdateInterval);
            Assert.True(idle.IsWrapEnabled);
            // The logger held busy by the download must not have been started.
            Assert.False(busy.IsRunning);
            // Reload reads the stored settings again, so the asserts below check what the form
            // saved rather than values set only in memory.
            Settings.Default.Reload();
            Assert.Equal(5, Settings.Default.StartReadingRateSeconds);
            Assert.Equal(50, Settings.Default.UpdateRatePercentOptions);
            Assert.Equal("[SerialNumber]", Settings.Default.AutosaveFileFormat);
            // Stops the idle logger's reading timer so it does not keep firing after the test.
            idle.Stop();
        }

        [Fact]
        public void AutosaveWindowClosesOnAGoodFormatAndStaysOpenOnABadOne()
        {
            Ui.Run(() =>
            {
                using (AutosaveCustomizationWindow window = new AutosaveCustomizationWindow(null))
                {
                    window.Show();
                    window.DirFormat = "Logs";
                    window.FileFormat = "[SerialNumber]";
                    window.DialogResult = DialogResult.OK;
                    window.Close();
                    // The first pair of formats is refused, so the window is not disposed.
                    Assert.False(window.IsDisposed);

                    window.DirFormat = "[yyyy]/[DeviceID]";
                    window.FileFormat = "[SerialNumber]_[m-d-yyyy]";
                    window.DialogResult = DialogResult.OK;
                    window.Close();
                    Assert.True(window.IsDisposed);
                    // The accepted directory format comes back with the slash turned into a
                    // backslash and a trailing backslash added: [yyyy]/[DeviceID] becomes
                    // [yyyy]\[DeviceID]\.
                    Assert.Equal("[yyyy]\\[DeviceID]\\", window.DirFormat);
                }
            });
        }

        [Fact]
        public void CheckBoxListKeepsOneBoxChecked()
        {
            Ui.Run(() =>
            {
                ToolStripCheckBoxList list = new ToolStripCheckBoxList();
                Ui.Call(Ui.Get<CheckBox>(list, "cbSearchID"), "OnClick", EventArgs.Empty);
                Assert.False(list.IDChecked);
                // Unchecking the serial box as well would leave no box checked, so the asserts
                // expect serial unchecked and ID checked again.
                Ui.Call(Ui.Get<CheckBox>(list, "cbSearchSerial"), "OnClick", EventArgs.Empty);
                Assert.False(list.SerialChecked);
                Assert.True(list.IDChecked);
            });
        }

        [Fact]
        public void AboutBoxesSayWhenNoBaseStationIsFound()
        {
            Ui.Run(() =>
            {
                List<VelleNix.Communications.MiWiManager> none = new List<VelleNix.Communications.MiWiManager>();
                foreach (Form about in new Form[] { new frmAbout(none), new frmAboutGeneric(none) })
                {
                    using (about)
                    {
                        // Shown first because a control's Visible reads false while its form is
                        // hidden, so the label checks need a displayed form.
                        about.Show();
                        Assert.True(Ui.Get<Label>(about, "lblNoBase").Visible);
                        Assert.False(Ui.Get<Label>(about, "lblBaseAddress").Visible);
                    }
                }
            });
        }

        [Fact]
        public void ProgressDialogsCloseAtTheirMaximumAlsoWithFewerThanTwentySteps()
        {
            Ui.Run(() =>
            {
                // Progress is set to 150 from a new thread, past the maximum of 100 passed below,
                // and the dialog must close by itself for ShowDialog to return.
                Ui.WhenShown<ProgressDialogBase>(dlg => new Thread(() => ProgressDialogBase.Progress = 150).Start());
                ProgressDialogBase.ShowDialog("Working", 100);
                Assert.False(ProgressDialogBase.IsVisible);

                // A timed dialog with a maximum below 20 still fills and closes by itself.
                System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
                // A WinForms timer ticks on this thread's message loop, which keeps running inside
                // the modal ShowDialog. After 5 s it closes a dialog still open, so the test fails
                // on the stopwatch instead of hanging.
                using (System.Windows.Forms.Timer guard = new System.Windows.Forms.Timer { Interval = 5000 })
                {
                    guard.Tick += delegate { guard.Stop(); Application.OpenForms.OfType<TimerProgressDialog>().Single().Close(); };
                    guard.Start();
                    TimerProgressDialog.ShowDialog("Starting", 10, 200);
                }
                Assert.True(watch.ElapsedMilliseconds < 5000, "the timed dialog did not close by itself");
            });
        }
    }
}
