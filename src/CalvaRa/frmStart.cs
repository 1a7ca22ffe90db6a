/*
 * Lets the user pick one reading rate and an update rate for a list of loggers, then starts them
 * all in realtime mode. The constructor fills the rate list from the first device and restores the
 * last choices from the application settings. Start warns when the device count per second of
 * reading rate is too high, derives the update rate from the slider, saves the choices, and passes
 * one cloned, configured device to each idle logger.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using VelleNix;
using CalvaRa.Properties;
using ReadingRateInfo = VelleNix.Device.ReadingRateInfo;

#endregion

namespace CalvaRa
{
    public class frmStart : Form
    {
        #region Fields
        /// <summary>
        /// Upper bound on devices per second of reading rate before Start warns. For example, 30
        /// loggers at a 2 s rate give 15, which exceeds it.
        /// </summary>
        private const int maxReadingsPerSec = 10;

        #endregion

        #region Constructors
        /// <summary>
        /// devices must hold at least one entry, because its first element supplies the offered
        /// reading rates and later the template device.
        /// </summary>
        internal frmStart(List<MiWiDevice> devices, bool enableOptions)
        {

            InitializeComponent();
            var readingRates = devices[0].SupportedReadingRates;
            this.cbReadRate.Items.AddRange(readingRates.ToArray());

            // A stored rate of zero or less means there was no earlier start. Otherwise the combo
            // is set to the offered rate with the same seconds; if none matches, the selection
            // stays empty and Start asks the user to choose.
            if (Settings.Default.StartReadingRateSeconds > 0)
            {
                selectedReadingRate = Settings.Default.StartReadingRateSeconds;

                //match drop down selection to this reading rate
                this.cbReadRate.SelectedItem = readingRates.FirstOrDefault(rate => rate.Seconds == selectedReadingRate);
            }
            else // on the first use of this form, set the drop down to the first item
                this.cbReadRate.SelectedIndex = 0;

            this.rbOverride.Checked = Settings.Default.UpdateRateOverride;
            this.rbAutomatic.Checked = !this.rbOverride.Checked;

            this.pnlUpdateRate.Enabled = this.rbOverride.Checked;

            // In override mode the slider shows the last manual percentage. Otherwise it shows the
            // percentage from the options settings, which automatic mode also uses at Start.
            if (this.rbOverride.Checked)
                this.sliderUpdateRate.Value = Settings.Default.UpdateRatePercentStart;
            else
                this.sliderUpdateRate.Value = Settings.Default.UpdateRatePercentOptions;

            // With options disabled, the user can only start or cancel, using the restored rate
            // and update choices.
            this.pnlOptions.Enabled = enableOptions;

            this.Devices = devices;
        }
        #endregion

        #region Methods

        #region Overrides

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Controllers

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Assigned at the end of the constructor and read by the Start handler.
        /// </summary>
        private List<MiWiDevice> Devices;

        private void btnStart_Click(object sender, EventArgs e)
        {

            if (cbReadRate.SelectedItem == null)
            {
                MessageBox.Show("Select a reading rate");
                return;
            }

            //this will be used for realtime rate and for update rate

            #region Check reading rate for impossible numbers

            if ((double)Devices.Count / selectedReadingRate > maxReadingsPerSec)
            {
                // go check reading rates
                string msg = "WARNING!\n\n";
                msg += "If you start all selected loggers at the current reading rate, network issues may occur. ";
                msg += "It is recommended you select a reading rate of at least ";
                // Suggests the first rate in list order whose rounded load is within the limit.
                // With 30 devices, a 3 s rate gives 10 and qualifies.
                var rates = from rate in cbReadRate.Items.OfType<ReadingRateInfo>() where Math.Round(Devices.Count / (double)rate.Seconds) <= maxReadingsPerSec select rate;
                msg += rates.First().ToString().ToLower() + ".";
                msg += "\n\nDo you want to start anyway?";
                if (MessageBox.Show(this, msg, "Warning!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    return;
            }

            #endregion

            ushort updateRate = 0;
            int sliderValue = 0;

            // Automatic mode ignores the slider position and uses the stored options percentage
            // instead.
            if (rbOverride.Checked)
                sliderValue = this.sliderUpdateRate.Value;
            else
                sliderValue = Settings.Default.UpdateRatePercentOptions;

            updateRate = CalculateUpdateRate((int)((ReadingRateInfo)cbReadRate.SelectedItem).Seconds, sliderValue);

            DebugOut.WriteLine(string.Format("Starting {0} devices with RR {1}s and UR {2}s", Devices.Count, selectedReadingRate, updateRate));

            //save settings now
            Settings.Default.UpdateRateOverride = this.rbOverride.Checked;         
            // The slider value is saved as the start percentage even in automatic mode, so a later
            // override starts from it.
            Settings.Default.StartReadingRateSeconds = (int)((ReadingRateInfo)cbReadRate.SelectedItem).Seconds;
            Settings.Default.UpdateRatePercentStart = this.sliderUpdateRate.Value;
            Settings.Default.Save();
            
            //clone a device, set the update rate, read rate.
            //this lets us start many devices quickly and not have to take so much time to set each update/read rate that the first device expires or has its  reading rate change when starting
            var device = Devices[0].Clone() as Device_2000Series;
            device.ReadingRate = this.cbReadRate.SelectedItem as ReadingRateInfo;       
            device.WirelessStatus.SlowUpdateInterval = updateRate;
            device.IsWrapEnabled = true;
            
            // Busy devices are skipped without notice, yet the form still closes with OK.
            foreach (var dev in Devices)
                //only restart devices that are not communicating
                if (!dev.IsBusy)
                {
                    dev.StartRealtime(device, false);
                }

            DialogResult = DialogResult.OK;            
            this.Close();
        }

        /// <summary>
        /// Maps the 0–100 slider to -1..+1 around a base interval that grows with the reading rate.
        /// Above the midpoint it scales toward 60 and below it toward 10, then clamps to 10–60
        /// seconds. For a 10 s rate the base is 16.4: slider 50 gives 16, 75 gives 16.4 + 43.6 ×
        /// 0.5 = 38.2, so 38, 100 gives 60, and 0 gives 10.
        /// </summary>
        private ushort CalculateUpdateRate(double readingRate, double updatePercent)
        {
            double updateRate = 0;
            updatePercent = (updatePercent / 50.0) - 1.0; // -1 to +1

            // trendline from earlier calcs
            double baseUr = (readingRate * 0.28) + 13.6;

            if (updatePercent > 0)
                updateRate = baseUr + ((60 - baseUr) * updatePercent);
            else
                updateRate = baseUr + ((baseUr - 10) * updatePercent);

            // Clamping matters once the base passes 60, which happens above roughly a 167 s
            // reading rate. A 300 s rate gives a base of 97.6, which becomes 60 at the midpoint.
            if (updateRate < 10)
                updateRate = 10;
            if (updateRate > 60)
                updateRate = 60;

            // Math.Round without a mode rounds exact halves to the even number, so 38.5 becomes
            // 38.
            return (ushort)Math.Round(updateRate, 0);
        }


        /// <summary>
        /// Set from settings in the constructor and kept in step with the combo by the selection
        /// handler. The warning check and the log line read it.
        /// </summary>
        int selectedReadingRate = 0;

        private void cbReadRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbReadRate.SelectedItem == null)
                return;
            selectedReadingRate = (int)((ReadingRateInfo)cbReadRate.SelectedItem).Seconds;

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
            this.lblReadRate = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnStart = new System.Windows.Forms.Button();
            this.sliderUpdateRate = new System.Windows.Forms.TrackBar();
            this.cbReadRate = new System.Windows.Forms.ComboBox();
            this.lblLow1 = new System.Windows.Forms.Label();
            this.lblLow2 = new System.Windows.Forms.Label();
            this.lblHigh1 = new System.Windows.Forms.Label();
            this.lblHigh2 = new System.Windows.Forms.Label();
            this.pnlUpdateRate = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbAutomatic = new System.Windows.Forms.RadioButton();
            this.rbOverride = new System.Windows.Forms.RadioButton();
            this.pnlOptions = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.sliderUpdateRate)).BeginInit();
            this.pnlUpdateRate.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblReadRate
            // 
            this.lblReadRate.AutoSize = true;
            this.lblReadRate.Location = new System.Drawing.Point(11, 5);
            this.lblReadRate.Name = "lblReadRate";
            this.lblReadRate.Size = new System.Drawing.Size(73, 13);
            this.lblReadRate.TabIndex = 1;
            this.lblReadRate.Text = "Reading Rate";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(144, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 27);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(39, 3);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(75, 27);
            this.btnStart.TabIndex = 5;
            this.btnStart.Text = "Start";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // sliderUpdateRate
            // 
            this.sliderUpdateRate.Location = new System.Drawing.Point(40, 3);
            this.sliderUpdateRate.Maximum = 100;
            this.sliderUpdateRate.Name = "sliderUpdateRate";
            this.sliderUpdateRate.Size = new System.Drawing.Size(144, 45);
            this.sliderUpdateRate.TabIndex = 4;
            this.sliderUpdateRate.TickFrequency = 5;
            this.sliderUpdateRate.Value = 50;
            // 
            // cbReadRate
            // 
            this.cbReadRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbReadRate.FormattingEnabled = true;
            this.cbReadRate.Location = new System.Drawing.Point(63, 24);
            this.cbReadRate.Name = "cbReadRate";
            this.cbReadRate.Size = new System.Drawing.Size(121, 21);
            this.cbReadRate.TabIndex = 0;
            this.cbReadRate.SelectedIndexChanged += new System.EventHandler(this.cbReadRate_SelectedIndexChanged);
            // 
            // lblLow1
            // 
            this.lblLow1.AutoSize = true;
            this.lblLow1.Location = new System.Drawing.Point(29, 37);
            this.lblLow1.Name = "lblLow1";
            this.lblLow1.Size = new System.Drawing.Size(36, 13);
            this.lblLow1.TabIndex = 8;
            this.lblLow1.Text = "Faster";
            // 
            // lblLow2
            // 
            this.lblLow2.AutoSize = true;
            this.lblLow2.Location = new System.Drawing.Point(7, 53);
            this.lblLow2.Name = "lblLow2";
            this.lblLow2.Size = new System.Drawing.Size(85, 13);
            this.lblLow2.TabIndex = 9;
            this.lblLow2.Text = "Less Battery Life";
            // 
            // lblHigh1
            // 
            this.lblHigh1.AutoSize = true;
            this.lblHigh1.Location = new System.Drawing.Point(156, 37);
            this.lblHigh1.Name = "lblHigh1";
            this.lblHigh1.Size = new System.Drawing.Size(39, 13);
            this.lblHigh1.TabIndex = 10;
            this.lblHigh1.Text = "Slower";
            // 
            // lblHigh2
            // 
            this.lblHigh2.AutoSize = true;
            this.lblHigh2.Location = new System.Drawing.Point(130, 52);
            this.lblHigh2.Name = "lblHigh2";
            this.lblHigh2.Size = new System.Drawing.Size(87, 13);
            this.lblHigh2.TabIndex = 11;
            this.lblHigh2.Text = "More Battery Life";
            // 
            // pnlUpdateRate
            // 
            this.pnlUpdateRate.Controls.Add(this.lblHigh1);
            this.pnlUpdateRate.Controls.Add(this.lblHigh2);
            this.pnlUpdateRate.Controls.Add(this.lblLow1);
            this.pnlUpdateRate.Controls.Add(this.lblLow2);
            this.pnlUpdateRate.Controls.Add(this.sliderUpdateRate);
            this.pnlUpdateRate.Enabled = false;
            this.pnlUpdateRate.Location = new System.Drawing.Point(13, 107);
            this.pnlUpdateRate.Name = "pnlUpdateRate";
            this.pnlUpdateRate.Size = new System.Drawing.Size(232, 69);
            this.pnlUpdateRate.TabIndex = 3;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnStart);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 185);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(261, 33);
            this.panel1.TabIndex = 14;
            // 
            // rbAutomatic
            // 
            this.rbAutomatic.AutoSize = true;
            this.rbAutomatic.Checked = true;
            this.rbAutomatic.Location = new System.Drawing.Point(19, 61);
            this.rbAutomatic.Name = "rbAutomatic";
            this.rbAutomatic.Size = new System.Drawing.Size(176, 17);
            this.rbAutomatic.TabIndex = 1;
            this.rbAutomatic.TabStop = true;
            this.rbAutomatic.Text = "Automatically set an update rate";
            this.rbAutomatic.UseVisualStyleBackColor = true;
            // 
            // rbOverride
            // 
            this.rbOverride.AutoSize = true;
            this.rbOverride.Location = new System.Drawing.Point(19, 84);
            this.rbOverride.Name = "rbOverride";
            this.rbOverride.Size = new System.Drawing.Size(137, 17);
            this.rbOverride.TabIndex = 2;
            this.rbOverride.Text = "I\'ll select an update rate";
            this.rbOverride.UseVisualStyleBackColor = true;
            this.rbOverride.CheckedChanged += new System.EventHandler(this.rbOverride_CheckedChanged);
            // 
            // pnlOptions
            // 
            this.pnlOptions.Controls.Add(this.pnlUpdateRate);
            this.pnlOptions.Controls.Add(this.rbOverride);
            this.pnlOptions.Controls.Add(this.lblReadRate);
            this.pnlOptions.Controls.Add(this.rbAutomatic);
            this.pnlOptions.Controls.Add(this.cbReadRate);
            this.pnlOptions.Location = new System.Drawing.Point(1, 2);
            this.pnlOptions.Name = "pnlOptions";
            this.pnlOptions.Size = new System.Drawing.Size(260, 181);
            this.pnlOptions.TabIndex = 15;
            // 
            // frmStart
            // 
            this.AcceptButton = this.btnStart;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(261, 218);
            this.Controls.Add(this.pnlOptions);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmStart";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Start Loggers";
            ((System.ComponentModel.ISupportInitialize)(this.sliderUpdateRate)).EndInit();
            this.pnlUpdateRate.ResumeLayout(false);
            this.pnlUpdateRate.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.pnlOptions.ResumeLayout(false);
            this.pnlOptions.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion

        #endregion

        /// <summary>
        /// Only the slider panel follows this radio button. rbAutomatic needs no handler because
        /// the two share a container and toggle together.
        /// </summary>
        private void rbOverride_CheckedChanged(object sender, EventArgs e)
        {
            this.pnlUpdateRate.Enabled = this.rbOverride.Checked;
        }

        private System.ComponentModel.IContainer components;
        private Label lblReadRate;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnStart;
        private TrackBar sliderUpdateRate;
        private ComboBox cbReadRate;
        private Label lblLow1;
        private Label lblLow2;
        private Label lblHigh1;
        private Label lblHigh2;
        private Panel pnlUpdateRate;
        private Panel panel1;
        private RadioButton rbAutomatic;
        private RadioButton rbOverride;
        private Panel pnlOptions;
    }
}
