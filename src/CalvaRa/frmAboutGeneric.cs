/*
 * An about dialog that shows the executing assembly's version, whether the USB bridge DLL and
 * driver are present along with their versions, and details of the first MiWi manager passed in.
 * The constructor builds the controls and then appends values to the captions set during that
 * build. The legal button opens a modal legal notice owned by this form.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using VelleNix.Communications;

namespace CalvaRa
{
    /// <summary>
    /// Information about this application.
    /// </summary>
    class frmAboutGeneric : Form
    {
        private System.ComponentModel.IContainer components;
        private Label lblSWVersion;
        private Panel borderPanel;
        private Panel contentPanel;
        private Button btnViewLegal;
        private Panel pnlBase;
        private Label lblRepeaters;
        private Label lblNoBase;
        private Label lblBaseVersion;
        private Label lblBaseAddress;
        private Label lblUSBDriver;
        private Label lblUSBDLL;
        private PictureBox pbName;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblSWVersion = new System.Windows.Forms.Label();
            this.borderPanel = new System.Windows.Forms.Panel();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.btnViewLegal = new System.Windows.Forms.Button();
            this.pnlBase = new System.Windows.Forms.Panel();
            this.lblRepeaters = new System.Windows.Forms.Label();
            this.lblNoBase = new System.Windows.Forms.Label();
            this.lblBaseVersion = new System.Windows.Forms.Label();
            this.lblBaseAddress = new System.Windows.Forms.Label();
            this.lblUSBDriver = new System.Windows.Forms.Label();
            this.lblUSBDLL = new System.Windows.Forms.Label();
            this.pbName = new System.Windows.Forms.PictureBox();
            this.borderPanel.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.pnlBase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbName)).BeginInit();
            this.SuspendLayout();
            // 
            // lblSWVersion
            // 
            this.lblSWVersion.AutoSize = true;
            this.lblSWVersion.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold);
            this.lblSWVersion.Location = new System.Drawing.Point(12, 101);
            this.lblSWVersion.Name = "lblSWVersion";
            this.lblSWVersion.Size = new System.Drawing.Size(0, 15);
            this.lblSWVersion.TabIndex = 12;
            // 
            // borderPanel
            // 
            this.borderPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(175)))), ((int)(((byte)(173)))), ((int)(((byte)(174)))));
            this.borderPanel.Controls.Add(this.contentPanel);
            this.borderPanel.Location = new System.Drawing.Point(153, -3);
            this.borderPanel.Name = "borderPanel";
            this.borderPanel.Size = new System.Drawing.Size(255, 276);
            this.borderPanel.TabIndex = 11;
            // 
            // contentPanel
            // 
            this.contentPanel.BackColor = System.Drawing.SystemColors.Control;
            this.contentPanel.Controls.Add(this.btnViewLegal);
            this.contentPanel.Controls.Add(this.pnlBase);
            this.contentPanel.Controls.Add(this.lblUSBDriver);
            this.contentPanel.Controls.Add(this.lblUSBDLL);
            this.contentPanel.Location = new System.Drawing.Point(1, 1);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(411, 272);
            this.contentPanel.TabIndex = 0;
            // 
            // btnViewLegal
            // 
            this.btnViewLegal.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnViewLegal.Location = new System.Drawing.Point(20, 128);
            this.btnViewLegal.Name = "btnViewLegal";
            this.btnViewLegal.Size = new System.Drawing.Size(188, 24);
            this.btnViewLegal.TabIndex = 8;
            this.btnViewLegal.Text = "View Legal Notice";
            this.btnViewLegal.UseVisualStyleBackColor = true;
            this.btnViewLegal.Click += new System.EventHandler(this.btnViewLegal_Click);
            // 
            // pnlBase
            // 
            this.pnlBase.Controls.Add(this.lblRepeaters);
            this.pnlBase.Controls.Add(this.lblNoBase);
            this.pnlBase.Controls.Add(this.lblBaseVersion);
            this.pnlBase.Controls.Add(this.lblBaseAddress);
            this.pnlBase.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pnlBase.Location = new System.Drawing.Point(15, 49);
            this.pnlBase.Name = "pnlBase";
            this.pnlBase.Size = new System.Drawing.Size(216, 73);
            this.pnlBase.TabIndex = 5;
            // 
            // lblRepeaters
            // 
            this.lblRepeaters.AutoSize = true;
            this.lblRepeaters.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRepeaters.Location = new System.Drawing.Point(6, 12);
            this.lblRepeaters.Name = "lblRepeaters";
            this.lblRepeaters.Size = new System.Drawing.Size(111, 15);
            this.lblRepeaters.TabIndex = 6;
            this.lblRepeaters.Text = "Detected Repeaters:";
            // 
            // lblNoBase
            // 
            this.lblNoBase.AutoSize = true;
            this.lblNoBase.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNoBase.Location = new System.Drawing.Point(6, 27);
            this.lblNoBase.Name = "lblNoBase";
            this.lblNoBase.Size = new System.Drawing.Size(106, 15);
            this.lblNoBase.TabIndex = 7;
            this.lblNoBase.Text = "No RFC1000 found";
            // 
            // lblBaseVersion
            // 
            this.lblBaseVersion.AutoSize = true;
            this.lblBaseVersion.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBaseVersion.Location = new System.Drawing.Point(6, 27);
            this.lblBaseVersion.Name = "lblBaseVersion";
            this.lblBaseVersion.Size = new System.Drawing.Size(76, 15);
            this.lblBaseVersion.TabIndex = 5;
            this.lblBaseVersion.Text = "Base Version:";
            // 
            // lblBaseAddress
            // 
            this.lblBaseAddress.AutoSize = true;
            this.lblBaseAddress.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBaseAddress.Location = new System.Drawing.Point(6, 42);
            this.lblBaseAddress.Name = "lblBaseAddress";
            this.lblBaseAddress.Size = new System.Drawing.Size(79, 15);
            this.lblBaseAddress.TabIndex = 4;
            this.lblBaseAddress.Text = "Base Address:";
            // 
            // lblUSBDriver
            // 
            this.lblUSBDriver.AutoSize = true;
            this.lblUSBDriver.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUSBDriver.Location = new System.Drawing.Point(21, 34);
            this.lblUSBDriver.Name = "lblUSBDriver";
            this.lblUSBDriver.Size = new System.Drawing.Size(76, 15);
            this.lblUSBDriver.TabIndex = 2;
            this.lblUSBDriver.Text = "USB Version: ";
            // 
            // lblUSBDLL
            // 
            this.lblUSBDLL.AutoSize = true;
            this.lblUSBDLL.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUSBDLL.Location = new System.Drawing.Point(21, 16);
            this.lblUSBDLL.Name = "lblUSBDLL";
            this.lblUSBDLL.Size = new System.Drawing.Size(73, 15);
            this.lblUSBDLL.TabIndex = 1;
            this.lblUSBDLL.Text = "SiUSBXp.dll: ";
            // 
            // pbName
            // 
            this.pbName.Image = global::CalvaRa.Properties.Resources.RF_LogNet_logo_128_128_trim;
            this.pbName.Location = new System.Drawing.Point(12, 12);
            this.pbName.Name = "pbName";
            this.pbName.Size = new System.Drawing.Size(132, 75);
            this.pbName.TabIndex = 10;
            this.pbName.TabStop = false;
            // 
            // frmAboutGeneric
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(402, 160);
            this.Controls.Add(this.lblSWVersion);
            this.Controls.Add(this.borderPanel);
            this.Controls.Add(this.pbName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAboutGeneric";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "About RF-LogNet";
            this.borderPanel.ResumeLayout(false);
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.pnlBase.ResumeLayout(false);
            this.pnlBase.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbName)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Fills in the labels once, at construction. managers must not be null, and only its
        /// first manager is shown.
        /// </summary>
        public frmAboutGeneric(IList<MiWiManager> managers)
        {
            // This must run first because it creates the labels and sets the base captions that
            // the lines below append to.
            InitializeComponent();

            lblSWVersion.Text = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            if (CP2102_USB.DLLPresent)
            {
                lblUSBDLL.Text += " " + CP2102_USB.DLLVersionString;
            }
            else
                lblUSBDLL.Text += " not present";

            if (CP2102_USB.DriverPresent)
                lblUSBDriver.Text += " " + CP2102_USB.DriverVersionString;
            else
                lblUSBDriver.Text += " not loaded";

            // With no managers, lblNoBase stays visible, and it sits at the same position as
            // lblBaseVersion, so the base labels are hidden to keep them from overlapping it.
            if (managers.Count > 0)
            {
                lblNoBase.Visible = false;
                MiWiManager manager = managers[0];
                lblBaseAddress.Text += " " + manager.MyAddress.ToLongString();
                lblBaseVersion.Text += " " + manager.MyRevision;
                // This shows the number of entries in NetworkBeacons, so two entries give the
                // caption "Detected Repeaters: 2".
                lblRepeaters.Text += " " + manager.NetworkBeacons.Count;
            }
            else
            {
                // lblNoBase is inside pnlBase, so only the base details are hidden.
                lblRepeaters.Visible = lblBaseVersion.Visible = lblBaseAddress.Visible = false;
            }
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void btnViewLegal_Click(object sender, System.EventArgs e)
        {
            // ShowDialog blocks until the notice closes, setting Owner keeps the notice tied to
            // this form, and the using block disposes the notice afterwards.
            using (frmLegalNotice frmLicense = new frmLegalNotice())
            {
                frmLicense.Owner = this;
                frmLicense.ShowDialog();
            }
        }
    }
}
