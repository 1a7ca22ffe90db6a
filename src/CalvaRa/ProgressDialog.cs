using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

namespace CalvaRa
{
    /// <summary>
    /// Modal progress window kept in one static instance; static members act on that instance and
    /// return or do nothing while none exists or it is disposed.
    /// </summary>
    public class ProgressDialogBase : Form
    {
        protected ProgressBar pbUpdate;
        private static ProgressDialogBase instance;
        protected static ProgressDialogBase Instance
        {
            get { return instance; }
            set { instance = value; }
        }
        private static bool InstanceValid
        {
            get { return Instance != null && !Instance.IsDisposed; }
        }
        private static bool bShowing;
        public static bool IsVisible
        {
            get { return bShowing; }
            private set { bShowing = value; }
        }

        private static MethodInvoker MethodCompleteProgress = delegate
        {
            // Setting Maximum - 1 first and then Maximum makes the bar move to full, rather than
            // staying visually behind.
            Instance.pbUpdate.Value = Instance.pbUpdate.Maximum - 1;
        };

        private static MethodInvoker MethodUpdateProgress = delegate
        {
            Instance.pbUpdate.Value = Instance.pbUpdate.Maximum;
        };

        private static MethodInvoker MethodCloseForm = delegate
        {
            Instance.Close();
        };

        public static void CompleteProgress()
        {
            // Don't try to complete an instance that doesn't exist or is already disposed
            if (!InstanceValid) return;

            try {
                Instance.Invoke(MethodCompleteProgress);
                Instance.Invoke(MethodUpdateProgress);
                // Pumps pending messages so the full bar is painted before the short pause and the
                // close.
                Application.DoEvents();
                // Give a little time for the user to see that the progress is complete
                Thread.Sleep(100);
                Instance.Invoke(MethodCloseForm);
                IsVisible = false;
            }
            catch (ObjectDisposedException) { }  // Eat cross-thread exceptions caused by attempting to invoke methods
            catch (InvalidOperationException) { }
        }

        public static int Progress
        {
            get {
                if (!InstanceValid) return 0;
                return Instance.pbUpdate.Value;
            }
            set {
                if (!InstanceValid) return;
                int updated = value;
                // Values above Maximum are clamped, so overshooting steps still end at a full bar
                // and close the dialog.
                if (updated > Instance.pbUpdate.Maximum) updated = Instance.pbUpdate.Maximum;
                // Set it. If it's less than max, update the dialog
                MethodInvoker SetProgress = delegate
                {
                    Instance.pbUpdate.Value = updated;
                };
                try {
                    Instance.Invoke(SetProgress);
                } catch (InvalidOperationException) {
                    // Request aborted while the Dialog's message was being processed
                    return;
                }
                // If it's equal to max, close the dialog
                if (updated >= Instance.pbUpdate.Maximum) {
                    CompleteProgress();
                }
            }
        }

        public static int Maximum
        {
            // Unlike Progress, this getter does not check the instance and fails when no dialog
            // exists.
            get { return Instance.pbUpdate.Maximum; }
            set 
            {
                MethodInvoker SetMaximum = delegate
                {
                    Instance.pbUpdate.Maximum = value;
                };
                // When no dialog exists the new maximum is dropped, so set it after the dialog is
                // shown.
                if (InstanceValid) Instance.Invoke(SetMaximum);
            }
        }

        protected ProgressDialogBase(string message, int progressMax)
        {
            // Required to initialize variables
            InitializeComponent();
            Text = message;
            pbUpdate.Maximum = progressMax;
            pbUpdate.Step = 1;
        }

        public static void ShowDialog(string message, int progressMax)
        {
            // Set before ShowDialog, which blocks until the form closes.
            IsVisible = true;
            Instance = new ProgressDialogBase(message, progressMax);
            Instance.ShowDialog();
            Instance.Dispose();
            Instance = null;
        }

        #region form controls
        private IContainer components = null;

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
            this.pbUpdate = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // pbUpdate
            // 
            this.pbUpdate.Location = new System.Drawing.Point(26, 8);
            this.pbUpdate.Name = "pbUpdate";
            this.pbUpdate.Size = new System.Drawing.Size(207, 18);
            this.pbUpdate.TabIndex = 0;
            // 
            // ProgressDialogBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(251, 32);
            this.ControlBox = false;
            this.Controls.Add(this.pbUpdate);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ProgressDialogBase";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmProgressDialog";
            this.ResumeLayout(false);
        }
        #endregion
    }

    // This class creates a dialog that uses a timer to increment the progress bar. Good for indeterminate 
    // processes where we want to simply let the user know something is happening in the background.
    public class TimerProgressDialog : ProgressDialogBase
    {
        private System.Windows.Forms.Timer timer;

        private TimerProgressDialog(string message, int progressMax, int displayTimeMS) : base(message, progressMax)
        {
            // Twenty steps fill the bar: a maximum of 100 gives a step of 5. A maximum below 20
            // gives a step of 1, so the bar still reaches its maximum.
            pbUpdate.Step = Math.Max(1, progressMax / 20);
            // Starts at 1 so the bar shows movement at once.
            pbUpdate.Value = 1;
            FormClosing += new FormClosingEventHandler(TimerProgressDialog_FormClosing);
            timer = new System.Windows.Forms.Timer();
            // Twenty ticks spread over the display time: 5000 ms gives a tick every 250 ms. Values
            // below 20 give an interval of 0, which the Timer rejects.
            timer.Interval = displayTimeMS / 20;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();
        }

        private void TimerProgressDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stop the timer from firing 
            timer.Stop();
            timer.Tick -= new EventHandler(timer_Tick);
            timer.Dispose();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Goes through the static Progress so the clamping and auto-close at Maximum apply.
            ProgressDialogBase.Progress += pbUpdate.Step;
        }

        public static void ShowDialog(string message, int progressMax, int displayTimeMS)
        {
            Instance = new TimerProgressDialog(message, progressMax, displayTimeMS);
            Instance.ShowDialog();
            Instance.Dispose();
            Instance = null;
        }

        public static new void ShowDialog(string message, int progressMax)
        {
            // Without a given time the bar fills in about 5000 ms.
            ShowDialog(message, progressMax, 5000);
        }
    }
}
