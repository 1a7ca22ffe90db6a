/*
 * Dialog that picks a reading rate and an update rate for a group of devices. It warns when the
 * chosen reading rate would put too much load on the network, then saves the choices as defaults
 * and starts each listed device that is not busy. The constructor fills the rate list from the
 * first device and restores the saved settings. selectedReadingRate follows the combo selection
 * and feeds the load check, while CalculateUpdateRate turns the slider percentage into seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace CalvaRa
{
    public partial class frmStart : Form
    {
        /// <summary>
        /// Upper bound on readings per second across all devices before the start warning appears.
        /// </summary>
        private const int maxReadingsPerSec = 10; //max readings per sec
        private List<VelleNix.MiWiDevice> Devices;
        private int selectedReadingRate;

        internal frmStart(List<VelleNix.MiWiDevice> devices, bool enableOptions)
        {
            InitializeComponent();
            Devices = devices;

            // Only the first device's supported rates are offered, so the list must hold at least
            // one device.
            var rates = Devices[0].SupportedReadingRates;
            cbReadRate.Items.AddRange(rates);

            if (CalvaRa.Properties.Settings.Default.StartReadingRateSeconds > 0)
            {

                selectedReadingRate = CalvaRa.Properties.Settings.Default.StartReadingRateSeconds;
                // If no listed rate matches the saved seconds, nothing is selected and Start asks
                // for a rate.
                cbReadRate.SelectedItem = rates.FirstOrDefault(rate => rate.Seconds == selectedReadingRate);
            }
            else
                cbReadRate.SelectedIndex = 0;

            rbOverride.Checked = CalvaRa.Properties.Settings.Default.UpdateRateOverride;
            rbAutomatic.Checked = !rbOverride.Checked;

            pnlUpdateRate.Enabled = rbOverride.Checked;
            // In automatic mode the slider shows the options percentage rather than the last
            // manual one.
            if (rbOverride.Checked)
            {
                sliderUpdateRate.Value = CalvaRa.Properties.Settings.Default.UpdateRatePercentStart;

            }
            else
            {
                sliderUpdateRate.Value = CalvaRa.Properties.Settings.Default.UpdateRatePercentOptions;
            }
           
            pnlOptions.Enabled = enableOptions;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            //check reading rate
            if (cbReadRate.SelectedItem == null)
            {
                MessageBox.Show("Select a reading rate");
                return;
            }

            // Load is device count divided by seconds per reading. For example, 30 devices at 2 s
            // give 15 readings per second, which is above 10, so the warning appears and suggests
            // the first listed rate whose rounded load is at most 10.
            if ((double)Devices.Count / selectedReadingRate > maxReadingsPerSec)
            {
                string message = "WARNING!\n\n";
                message += "If you start all selected loggers at the current reading rate, network issues may occur. ";
                message += "It is recommended you select a reading rate of at least ";
                message += cbReadRate.Items.OfType<VelleNix.Device.ReadingRateInfo>().First(rate => Math.Round(Devices.Count / rate.Seconds) <= maxReadingsPerSec).ToString().ToLower() + ".";
                message += "\n\nDo you want to start anyway?";
                if (MessageBox.Show(this, message, "Warning!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    return;
            }

            ushort updateRate = 0;
            int updatePercent = 0;

            if (rbOverride.Checked)
            {
                updatePercent = sliderUpdateRate.Value;
            }
            else
            {
                // Automatic mode ignores the slider and uses the percentage from the options
                // settings.
                updatePercent = CalvaRa.Properties.Settings.Default.UpdateRatePercentOptions;
            }

            updateRate = CalculateUpdateRate((int)((VelleNix.Device.ReadingRateInfo)cbReadRate.SelectedItem).Seconds, updatePercent);

            VelleNix.DebugOut.WriteLine(string.Format("Starting {0} devices with RR {1}s and UR {2}s", Devices.Count, selectedReadingRate, updateRate));

            //save start defaults
            CalvaRa.Properties.Settings.Default.UpdateRateOverride = rbOverride.Checked;
            CalvaRa.Properties.Settings.Default.StartReadingRateSeconds = (int)((VelleNix.Device.ReadingRateInfo)cbReadRate.SelectedItem).Seconds;
            // The slider value is saved even in automatic mode.
            CalvaRa.Properties.Settings.Default.UpdateRatePercentStart = sliderUpdateRate.Value;
            CalvaRa.Properties.Settings.Default.Save();


            //Start each device
            foreach (VelleNix.MiWiDevice device in Devices)
            {
                //do not start if already in the process of starting
                if (device.IsBusy) continue;

                device.ReadingRate = cbReadRate.SelectedItem as VelleNix.Device.ReadingRateInfo;
                device.WirelessStatus.SlowUpdateInterval = updateRate;
                device.WirelessStatus.ReportEnabled = false;
                device.IsWrapEnabled = true;
                device.StartAsync(false, device);
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// calculates update rate
        /// </summary>
        /// <param name="readingRate">the selected reading rate in seconds</param>
        /// <param name="updatePercent">percent chosen on the update rate slider. Default is 50%</param>
        /// <returns>update rate in seconds</returns>
        private ushort CalculateUpdateRate(double readingRate, double updatePercent)
        {
            double updateRate = 0.0;

            // Maps 0..100 onto -1..1, with 50 as the neutral point.
            updatePercent = (updatePercent / 50) - 1;

            // The neutral update rate grows with the reading rate: a 60 s reading rate gives 16.8
            // + 13.6 = 30.4 s.
            double baseUr = (readingRate * 0.28) + 13.6;

            // Positive factors move linearly toward 60 s and negative ones toward 10 s. With a 60
            // s reading rate, 75% gives 30.4 + 29.6 × 0.5 = 45.2 s and 0% gives 30.4 − 20.4 = 10
            // s.
            if (updatePercent > 0)
            {
                updateRate = baseUr + ((60 - baseUr) * updatePercent);
            }
            else
            {
                updateRate = baseUr + ((baseUr - 10) * updatePercent); 
            }

            // Clamping matters once the base passes 60. For a 300 s reading rate the base is 97.6,
            // so 50% and above clamp to 60, while 0% still reaches 10.
            if (updateRate < 10)
                updateRate = 10;

            if (updateRate > 60)
                updateRate = 60;

            // Math.Round with no mode rounds halves to even, so 12.5 becomes 12.
            return (ushort)Math.Round(updateRate, 0);
        }

        private void cbReadRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbReadRate.SelectedItem == null) return;
            // Keeps the load check in Start in step with the combo selection.
            selectedReadingRate = (int)((VelleNix.Device.ReadingRateInfo)cbReadRate.SelectedItem).Seconds;
        }

        private void rbOverride_CheckedChanged(object sender, EventArgs e)
        {
            // The slider is usable only in override mode.
            pnlUpdateRate.Enabled = rbOverride.Checked;
        }
    }
}
