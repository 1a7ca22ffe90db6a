using System;
using System.Windows.Forms;

namespace CalvaRa
{
	public class TimerProgressDialog : ProgressDialogBase
	{
		// ******************************************************
		// Private members
		// ******************************************************

		private System.Windows.Forms.Timer timer;


		// ******************************************************
		// Constructor / Destructor
		// ******************************************************

		private TimerProgressDialog(string message,int progressMax,int displayTimeMS) : base(message, progressMax)
		{
			// Set the properties of the progress bar
			pbUpdate.Step = Math.Max(1, progressMax / 20);
			pbUpdate.Value = 1;
			
			// Hook into the form closing event
			this.FormClosing += new FormClosingEventHandler(TimerProgressDialog_FormClosing);

			// Set the properties of the segment timer and start the timer going
			timer = new System.Windows.Forms.Timer();
			// The bar fills in 20 ticks, so 5000 ms gives a 250 ms interval. displayTimeMS must be
			// at least 20, because Timer rejects an interval below 1.
			timer.Interval = displayTimeMS / 20;
			timer.Tick += new EventHandler(timer_Tick);
			timer.Start();
		}

		// ******************************************************
		// Event handler
		// ******************************************************

		private void TimerProgressDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Stop the timer
			timer.Stop();
			timer.Tick -= new EventHandler(timer_Tick);
			timer.Dispose();
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			// Each tick adds a twentieth of progressMax, e.g. 5 when progressMax is 100. Below 20
			// the step is 1.
			Progress += pbUpdate.Step;
		}

		
		// ******************************************************
		// Public methods
		// ******************************************************

		public static new void ShowDialog(string message, int progressMax, int displayTimeMS)
		{
			// Create a new instance of our status dialog and display
			Instance = new TimerProgressDialog(message, progressMax, displayTimeMS);
			Instance.ShowDialog();
			Instance.Dispose();
			Instance = null;
		}

		/// <summary>
		/// Uses a display time of 5000 ms.
		/// </summary>
		public static new void ShowDialog(string message, int progressMax)
		{
			ShowDialog(message, progressMax, 5000);
		}
	}
}
