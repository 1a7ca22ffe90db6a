namespace CalvaRa
{
    partial class frmStart
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.rbOverride.Text = "I'll select an update rate";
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

        private System.Windows.Forms.Label lblReadRate;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.TrackBar sliderUpdateRate;
        private System.Windows.Forms.ComboBox cbReadRate;
        private System.Windows.Forms.Label lblLow1;
        private System.Windows.Forms.Label lblLow2;
        private System.Windows.Forms.Label lblHigh1;
        private System.Windows.Forms.Label lblHigh2;
        private System.Windows.Forms.Panel pnlUpdateRate;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton rbAutomatic;
        private System.Windows.Forms.RadioButton rbOverride;
        private System.Windows.Forms.Panel pnlOptions;
    }
}
