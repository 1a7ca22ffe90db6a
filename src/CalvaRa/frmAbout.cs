/*
 * Shows an About box with the assembly version, whether the USB library and driver are present and
 * their versions, and details of the first network manager passed in. The constructor appends
 * these values to the label texts that InitializeComponent sets, so it must run first. When the
 * list is empty, a "not found" label is left visible inside the base panel instead. The legal
 * notice opens as a modal child dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using VelleNix.Communications;

namespace CalvaRa
{
    internal class frmAbout:Form
    {
        private IContainer components;
        private PictureBox pbName;
        private Panel borderPanel;
        private Panel contentPanel;
        private PictureBox pbLogo;
        private Label lblUSBDLL;
        private Label lblUSBDriver;
        private Panel pnlBase;
        private Label lblBaseAddress;
        private Label lblRepeaters;
        private Label lblNoBase;
        private Button btnViewLegal;
        private Label lblBaseVersion;
        private Label lblAddress;
        private Label lblSWVersion;

        /// <summary>
        /// Only the first manager in the list is read; the others are not shown.
        /// </summary>
        internal frmAbout(System.Collections.Generic.IList<MiWiManager> managers)
        {
            InitializeComponent();

            lblSWVersion.Text = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            if (CP2102_USB.DLLPresent)
            {
                lblUSBDLL.Text += " " + CP2102_USB.DLLVersionString;
            }
            else
            {
                lblUSBDLL.Text += " not present";
            }

            if (CP2102_USB.DriverPresent)
            {
                lblUSBDriver.Text += " " + CP2102_USB.DriverVersionString;
            }
            else lblUSBDriver.Text += " not loaded";


            // Shows the first manager's address, its revision and the number of network beacons it
            // has detected, under the "Detected Repeaters" label.
            if (managers.Count > 0)
            {
                lblNoBase.Visible = false;
                MiWiManager manager = managers[0];
                lblBaseAddress.Text += " " + manager.MyAddress.ToLongString();
                lblBaseVersion.Text += " " + manager.MyRevision;
                lblRepeaters.Text += " " + manager.NetworkBeacons.Count;
            }
            // lblNoBase is inside pnlBase, so only the base details are hidden.
            else lblRepeaters.Visible = lblBaseVersion.Visible = lblBaseAddress.Visible = false;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnViewLegal_Click(object sender, EventArgs e)
        {
            // The using block disposes the legal notice after its modal loop ends, and Owner keeps
            // it tied to this form.
            using (Form dlg = new frmLegalNotice() { Owner = this })
            {
                dlg.ShowDialog();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmAbout));
            pbName = new PictureBox();
            borderPanel = new Panel();
            contentPanel = new Panel();
            btnViewLegal = new Button();
            pnlBase = new Panel();
            lblRepeaters = new Label();
            lblNoBase = new Label();
            lblBaseVersion = new Label();
            lblBaseAddress = new Label();
            lblUSBDriver = new Label();
            lblUSBDLL = new Label();
            pbLogo = new PictureBox();
            lblAddress = new Label();
            lblSWVersion = new Label();
            ((ISupportInitialize)pbName).BeginInit();
            borderPanel.SuspendLayout();
            contentPanel.SuspendLayout();
            pnlBase.SuspendLayout();
            ((ISupportInitialize)pbLogo).BeginInit();
            SuspendLayout();
            // 
            // pbName
            // 
            pbName.Image = (Image)resources.GetObject("pbName.Image");
            pbName.Location = new Point(9, 9);
            pbName.Name = "pbName";
            pbName.Size = new Size(166, 40);
            pbName.TabIndex = 6;
            pbName.TabStop = false;
            // 
            // borderPanel
            // 
            borderPanel.BackColor = Color.FromArgb(175, 173, 174);
            borderPanel.Controls.Add(contentPanel);
            borderPanel.Location = new Point(-4, 52);
            borderPanel.Name = "borderPanel";
            borderPanel.Size = new Size(429, 176);
            borderPanel.TabIndex = 7;
            // 
            // contentPanel
            // 
            contentPanel.BackColor = SystemColors.Control;
            contentPanel.Controls.Add(btnViewLegal);
            contentPanel.Controls.Add(pnlBase);
            contentPanel.Controls.Add(lblUSBDriver);
            contentPanel.Controls.Add(lblUSBDLL);
            contentPanel.Controls.Add(pbLogo);
            contentPanel.Location = new Point(4, 1);
            contentPanel.Name = "contentPanel";
            contentPanel.Size = new Size(411, 174);
            contentPanel.TabIndex = 0;
            // 
            // btnViewLegal
            // 
            btnViewLegal.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            btnViewLegal.Location = new Point(187, 136);
            btnViewLegal.Name = "btnViewLegal";
            btnViewLegal.Size = new Size(188, 24);
            btnViewLegal.TabIndex = 8;
            btnViewLegal.Text = "View Legal Notice";
            btnViewLegal.UseVisualStyleBackColor = true;
            btnViewLegal.Click += new EventHandler(btnViewLegal_Click);
            // 
            // pnlBase
            // 
            pnlBase.Controls.Add(lblRepeaters);
            pnlBase.Controls.Add(lblNoBase);
            pnlBase.Controls.Add(lblBaseVersion);
            pnlBase.Controls.Add(lblBaseAddress);
            pnlBase.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            pnlBase.Location = new Point(182, 57);
            pnlBase.Name = "pnlBase";
            pnlBase.Size = new Size(216, 73);
            pnlBase.TabIndex = 5;
            // 
            // lblRepeaters
            // 
            lblRepeaters.AutoSize = true;
            lblRepeaters.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lblRepeaters.Location = new Point(6, 12);
            lblRepeaters.Name = "lblRepeaters";
            lblRepeaters.Size = new Size(111, 15);
            lblRepeaters.TabIndex = 6;
            lblRepeaters.Text = "Detected Repeaters:";
            // 
            // lblNoBase
            // 
            lblNoBase.AutoSize = true;
            lblNoBase.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lblNoBase.Location = new Point(6, 27);
            lblNoBase.Name = "lblNoBase";
            lblNoBase.Size = new Size(106, 15);
            lblNoBase.TabIndex = 7;
            lblNoBase.Text = "No RFC1000 found";
            // 
            // lblBaseVersion
            // 
            lblBaseVersion.AutoSize = true;
            lblBaseVersion.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lblBaseVersion.Location = new Point(6, 27);
            lblBaseVersion.Name = "lblBaseVersion";
            lblBaseVersion.Size = new Size(76, 15);
            lblBaseVersion.TabIndex = 5;
            lblBaseVersion.Text = "Base Version:";
            // 
            // lblBaseAddress
            // 
            lblBaseAddress.AutoSize = true;
            lblBaseAddress.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lblBaseAddress.Location = new Point(6, 42);
            lblBaseAddress.Name = "lblBaseAddress";
            lblBaseAddress.Size = new Size(79, 15);
            lblBaseAddress.TabIndex = 4;
            lblBaseAddress.Text = "Base Address:";
            // 
            // lblUSBDriver
            // 
            lblUSBDriver.AutoSize = true;
            lblUSBDriver.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lblUSBDriver.Location = new Point(188, 42);
            lblUSBDriver.Name = "lblUSBDriver";
            lblUSBDriver.Size = new Size(76, 15);
            lblUSBDriver.TabIndex = 2;
            lblUSBDriver.Text = "USB Version: ";
            // 
            // lblUSBDLL
            // 
            lblUSBDLL.AutoSize = true;
            lblUSBDLL.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lblUSBDLL.Location = new Point(188, 24);
            lblUSBDLL.Name = "lblUSBDLL";
            lblUSBDLL.Size = new Size(73, 15);
            lblUSBDLL.TabIndex = 1;
            lblUSBDLL.Text = "SiUSBXp.dll: ";
            // 
            // pbLogo
            // 
            pbLogo.Image = (Image)resources.GetObject("pbLogo.Image");
            pbLogo.Location = new Point(10, 3);
            pbLogo.Name = "pbLogo";
            pbLogo.Size = new Size(166, 144);
            pbLogo.TabIndex = 0;
            pbLogo.TabStop = false;
            // 
            // lblAddress
            // 
            lblAddress.AutoSize = true;
            lblAddress.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lblAddress.Location = new Point(37, 230);
            lblAddress.Name = "lblAddress";
            lblAddress.Size = new Size(295, 15);
            lblAddress.TabIndex = 7;
            lblAddress.Text = "100 Sample Rd • Exampleville, XX 00000 • (555) 010-0100";
            // 
            // lblSWVersion
            // 
            lblSWVersion.AutoSize = true;
            lblSWVersion.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
            lblSWVersion.Location = new Point(188, 34);
            lblSWVersion.Name = "lblSWVersion";
            lblSWVersion.Size = new Size(0, 15);
            lblSWVersion.TabIndex = 9;
            // 
            // frmAbout
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            ClientSize = new Size(402, 254);
            Controls.Add(lblSWVersion);
            Controls.Add(lblAddress);
            Controls.Add(borderPanel);
            Controls.Add(pbName);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmAbout";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "About CalvaRa";
            ((ISupportInitialize)pbName).EndInit();
            borderPanel.ResumeLayout(false);
            contentPanel.ResumeLayout(false);
            contentPanel.PerformLayout();
            pnlBase.ResumeLayout(false);
            pnlBase.PerformLayout();
            ((ISupportInitialize)pbLogo).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
