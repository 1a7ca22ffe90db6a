using System.Collections.Generic;
namespace CalvaRa
{
    partial class AutosaveCustomizationWindow
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutosaveCustomizationWindow));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.dgvDate = new System.Windows.Forms.DataGridView();
            this.clmMonth = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmDay = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmYear = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.txtBase = new System.Windows.Forms.TextBox();
            this.txtFilePath = new System.Windows.Forms.TextBox();
            this.lblBase = new System.Windows.Forms.Label();
            this.lblFilePath = new System.Windows.Forms.Label();
            this.lblDrag = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtDate = new System.Windows.Forms.TextBox();
            this.lblFormat = new System.Windows.Forms.Label();
            this.lblExample = new System.Windows.Forms.Label();
            this.lblDateExample = new System.Windows.Forms.Label();
            this.txtID = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtSerial = new System.Windows.Forms.TextBox();
            this.lblSerial = new System.Windows.Forms.Label();
            this.lbltime = new System.Windows.Forms.Label();
            this.txtTime = new System.Windows.Forms.TextBox();
            this.lbl24Hr = new System.Windows.Forms.Label();
            this.lblFilename = new System.Windows.Forms.Label();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.lblExt = new System.Windows.Forms.Label();
            this.cbMonth = new System.Windows.Forms.CheckBox();
            this.cbDay = new System.Windows.Forms.CheckBox();
            this.cbYear = new System.Windows.Forms.CheckBox();
            this.pnlDate = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDate)).BeginInit();
            this.pnlDate.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 387);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(351, 30);
            this.panel1.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.AutoSize = true;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(192, 4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.AutoSize = true;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(273, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // dgvDate
            // 
            this.dgvDate.AllowUserToAddRows = false;
            this.dgvDate.AllowUserToDeleteRows = false;
            this.dgvDate.AllowUserToOrderColumns = true;
            this.dgvDate.AllowUserToResizeColumns = false;
            this.dgvDate.AllowUserToResizeRows = false;
            this.dgvDate.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvDate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvDate.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvDate.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvDate.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvDate.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmMonth,
            this.clmDay,
            this.clmYear});
            this.dgvDate.Location = new System.Drawing.Point(1, 2);
            this.dgvDate.MultiSelect = false;
            this.dgvDate.Name = "dgvDate";
            this.dgvDate.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgvDate.RowHeadersVisible = false;
            this.dgvDate.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.dgvDate.ShowCellErrors = false;
            this.dgvDate.ShowCellToolTips = false;
            this.dgvDate.ShowEditingIcon = false;
            this.dgvDate.ShowRowErrors = false;
            this.dgvDate.Size = new System.Drawing.Size(121, 19);
            this.dgvDate.TabIndex = 1;
            this.dgvDate.ColumnDisplayIndexChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dgvDate_ColumnDisplayIndexChanged);
            // 
            // clmMonth
            // 
            this.clmMonth.HeaderText = "Month";
            this.clmMonth.MinimumWidth = 45;
            this.clmMonth.Name = "clmMonth";
            this.clmMonth.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.clmMonth.Width = 45;
            // 
            // clmDay
            // 
            this.clmDay.HeaderText = "Day";
            this.clmDay.MinimumWidth = 35;
            this.clmDay.Name = "clmDay";
            this.clmDay.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.clmDay.Width = 35;
            // 
            // clmYear
            // 
            this.clmYear.HeaderText = "Year";
            this.clmYear.MinimumWidth = 40;
            this.clmYear.Name = "clmYear";
            this.clmYear.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.clmYear.Width = 40;
            // 
            // txtBase
            // 
            this.txtBase.Location = new System.Drawing.Point(74, 118);
            this.txtBase.Name = "txtBase";
            this.txtBase.ReadOnly = true;
            this.txtBase.Size = new System.Drawing.Size(210, 20);
            this.txtBase.TabIndex = 2;
            // 
            // txtFilePath
            // 
            this.txtFilePath.AllowDrop = true;
            this.txtFilePath.Location = new System.Drawing.Point(74, 147);
            this.txtFilePath.Name = "txtFilePath";
            this.txtFilePath.Size = new System.Drawing.Size(210, 20);
            this.txtFilePath.TabIndex = 3;
            this.txtFilePath.DragDrop += new System.Windows.Forms.DragEventHandler(this.txt_DragDrop);
            this.txtFilePath.DragEnter += new System.Windows.Forms.DragEventHandler(this.txt_DragEnter);
            this.txtFilePath.DragOver += new System.Windows.Forms.DragEventHandler(this.txt_DragOver);
            // 
            // lblBase
            // 
            this.lblBase.AutoSize = true;
            this.lblBase.Location = new System.Drawing.Point(12, 121);
            this.lblBase.Name = "lblBase";
            this.lblBase.Size = new System.Drawing.Size(56, 13);
            this.lblBase.TabIndex = 4;
            this.lblBase.Text = "Base Path";
            // 
            // lblFilePath
            // 
            this.lblFilePath.AutoSize = true;
            this.lblFilePath.Location = new System.Drawing.Point(12, 150);
            this.lblFilePath.Name = "lblFilePath";
            this.lblFilePath.Size = new System.Drawing.Size(48, 13);
            this.lblFilePath.TabIndex = 5;
            this.lblFilePath.Text = "File Path";
            // 
            // lblDrag
            // 
            this.lblDrag.AutoSize = true;
            this.lblDrag.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDrag.Location = new System.Drawing.Point(235, 340);
            this.lblDrag.Name = "lblDrag";
            this.lblDrag.Size = new System.Drawing.Size(78, 13);
            this.lblDrag.TabIndex = 7;
            this.lblDrag.Text = "Drag to reorder";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(320, 91);
            this.label1.TabIndex = 8;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // txtDate
            // 
            this.txtDate.Location = new System.Drawing.Point(19, 322);
            this.txtDate.Name = "txtDate";
            this.txtDate.ReadOnly = true;
            this.txtDate.Size = new System.Drawing.Size(75, 20);
            this.txtDate.TabIndex = 9;
            this.txtDate.Text = "[m-d-yyyy]";
            this.txtDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDate.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txt_MouseDown);
            // 
            // lblFormat
            // 
            this.lblFormat.AutoSize = true;
            this.lblFormat.Location = new System.Drawing.Point(36, 218);
            this.lblFormat.Name = "lblFormat";
            this.lblFormat.Size = new System.Drawing.Size(39, 13);
            this.lblFormat.TabIndex = 10;
            this.lblFormat.Text = "Format";
            // 
            // lblExample
            // 
            this.lblExample.AutoSize = true;
            this.lblExample.Location = new System.Drawing.Point(131, 218);
            this.lblExample.Name = "lblExample";
            this.lblExample.Size = new System.Drawing.Size(47, 13);
            this.lblExample.TabIndex = 11;
            this.lblExample.Text = "Example";
            // 
            // lblDateExample
            // 
            this.lblDateExample.Location = new System.Drawing.Point(104, 325);
            this.lblDateExample.Name = "lblDateExample";
            this.lblDateExample.Size = new System.Drawing.Size(100, 13);
            this.lblDateExample.TabIndex = 12;
            this.lblDateExample.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtID
            // 
            this.txtID.Location = new System.Drawing.Point(19, 244);
            this.txtID.Name = "txtID";
            this.txtID.ReadOnly = true;
            this.txtID.Size = new System.Drawing.Size(75, 20);
            this.txtID.TabIndex = 13;
            this.txtID.Text = "[DeviceID]";
            this.txtID.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtID.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txt_MouseDown);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(104, 246);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 13);
            this.label2.TabIndex = 14;
            this.label2.Text = "Logger 1";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtSerial
            // 
            this.txtSerial.Location = new System.Drawing.Point(19, 270);
            this.txtSerial.Name = "txtSerial";
            this.txtSerial.ReadOnly = true;
            this.txtSerial.Size = new System.Drawing.Size(78, 20);
            this.txtSerial.TabIndex = 15;
            this.txtSerial.Text = "[SerialNumber]";
            this.txtSerial.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtSerial.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txt_MouseDown);
            // 
            // lblSerial
            // 
            this.lblSerial.Location = new System.Drawing.Point(104, 272);
            this.lblSerial.Name = "lblSerial";
            this.lblSerial.Size = new System.Drawing.Size(100, 13);
            this.lblSerial.TabIndex = 16;
            this.lblSerial.Text = "W00123";
            this.lblSerial.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbltime
            // 
            this.lbltime.Location = new System.Drawing.Point(104, 298);
            this.lbltime.Name = "lbltime";
            this.lbltime.Size = new System.Drawing.Size(100, 13);
            this.lbltime.TabIndex = 18;
            this.lbltime.Text = "11-34-26";
            this.lbltime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtTime
            // 
            this.txtTime.Location = new System.Drawing.Point(19, 296);
            this.txtTime.Name = "txtTime";
            this.txtTime.ReadOnly = true;
            this.txtTime.Size = new System.Drawing.Size(78, 20);
            this.txtTime.TabIndex = 17;
            this.txtTime.Text = "[h-n-s]";
            this.txtTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtTime.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txt_MouseDown);
            // 
            // lbl24Hr
            // 
            this.lbl24Hr.AutoSize = true;
            this.lbl24Hr.Location = new System.Drawing.Point(224, 297);
            this.lbl24Hr.Name = "lbl24Hr";
            this.lbl24Hr.Size = new System.Drawing.Size(102, 13);
            this.lbl24Hr.TabIndex = 19;
            this.lbl24Hr.Text = "Uses 24-hour format";
            // 
            // lblFilename
            // 
            this.lblFilename.AutoSize = true;
            this.lblFilename.Location = new System.Drawing.Point(12, 179);
            this.lblFilename.Name = "lblFilename";
            this.lblFilename.Size = new System.Drawing.Size(54, 13);
            this.lblFilename.TabIndex = 21;
            this.lblFilename.Text = "File Name";
            // 
            // txtFileName
            // 
            this.txtFileName.AllowDrop = true;
            this.txtFileName.Location = new System.Drawing.Point(74, 176);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(210, 20);
            this.txtFileName.TabIndex = 20;
            this.txtFileName.DragDrop += new System.Windows.Forms.DragEventHandler(this.txt_DragDrop);
            this.txtFileName.DragEnter += new System.Windows.Forms.DragEventHandler(this.txt_DragEnter);
            this.txtFileName.DragOver += new System.Windows.Forms.DragEventHandler(this.txt_DragOver);
            // 
            // lblExt
            // 
            this.lblExt.AutoSize = true;
            this.lblExt.Location = new System.Drawing.Point(11, 195);
            this.lblExt.Name = "lblExt";
            this.lblExt.Size = new System.Drawing.Size(95, 13);
            this.lblExt.TabIndex = 22;
            this.lblExt.Text = "(without extension)";
            // 
            // cbMonth
            // 
            this.cbMonth.AutoSize = true;
            this.cbMonth.Checked = true;
            this.cbMonth.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbMonth.Location = new System.Drawing.Point(196, 360);
            this.cbMonth.Name = "cbMonth";
            this.cbMonth.Size = new System.Drawing.Size(56, 17);
            this.cbMonth.TabIndex = 23;
            this.cbMonth.Text = "Month";
            this.cbMonth.UseVisualStyleBackColor = true;
            this.cbMonth.Click += new System.EventHandler(this.Checkbox_Click);
            // 
            // cbDay
            // 
            this.cbDay.AutoSize = true;
            this.cbDay.Checked = true;
            this.cbDay.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbDay.Location = new System.Drawing.Point(253, 360);
            this.cbDay.Name = "cbDay";
            this.cbDay.Size = new System.Drawing.Size(45, 17);
            this.cbDay.TabIndex = 24;
            this.cbDay.Text = "Day";
            this.cbDay.UseVisualStyleBackColor = true;
            this.cbDay.Click += new System.EventHandler(this.Checkbox_Click);
            // 
            // cbYear
            // 
            this.cbYear.AutoSize = true;
            this.cbYear.Checked = true;
            this.cbYear.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbYear.Location = new System.Drawing.Point(299, 360);
            this.cbYear.Name = "cbYear";
            this.cbYear.Size = new System.Drawing.Size(48, 17);
            this.cbYear.TabIndex = 25;
            this.cbYear.Text = "Year";
            this.cbYear.UseVisualStyleBackColor = true;
            this.cbYear.Click += new System.EventHandler(this.Checkbox_Click);
            // 
            // pnlDate
            // 
            this.pnlDate.Controls.Add(this.dgvDate);
            this.pnlDate.Location = new System.Drawing.Point(215, 319);
            this.pnlDate.Name = "pnlDate";
            this.pnlDate.Size = new System.Drawing.Size(124, 24);
            this.pnlDate.TabIndex = 26;
            // 
            // AutosaveCustomizationWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(351, 417);
            this.Controls.Add(this.pnlDate);
            this.Controls.Add(this.cbYear);
            this.Controls.Add(this.cbDay);
            this.Controls.Add(this.cbMonth);
            this.Controls.Add(this.lblFilename);
            this.Controls.Add(this.txtFileName);
            this.Controls.Add(this.lbl24Hr);
            this.Controls.Add(this.lbltime);
            this.Controls.Add(this.txtTime);
            this.Controls.Add(this.lblSerial);
            this.Controls.Add(this.txtSerial);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtID);
            this.Controls.Add(this.lblDateExample);
            this.Controls.Add(this.lblExample);
            this.Controls.Add(this.lblFormat);
            this.Controls.Add(this.txtDate);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblFilePath);
            this.Controls.Add(this.lblBase);
            this.Controls.Add(this.txtFilePath);
            this.Controls.Add(this.txtBase);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblDrag);
            this.Controls.Add(this.lblExt);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AutosaveCustomizationWindow";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Autosave File Path Format Customization";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AutosaveCustomizationWindow_FormClosing);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDate)).EndInit();
            this.pnlDate.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.DataGridView dgvDate;
        private System.Windows.Forms.TextBox txtBase;
        private System.Windows.Forms.TextBox txtFilePath;
        private System.Windows.Forms.Label lblBase;
        private System.Windows.Forms.Label lblFilePath;
        private System.Windows.Forms.Label lblDrag;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtDate;
        private System.Windows.Forms.Label lblFormat;
        private System.Windows.Forms.Label lblExample;
        private System.Windows.Forms.Label lblDateExample;
        private System.Windows.Forms.TextBox txtID;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtSerial;
        private System.Windows.Forms.Label lblSerial;
        private System.Windows.Forms.Label lbltime;
        private System.Windows.Forms.TextBox txtTime;
        private System.Windows.Forms.Label lbl24Hr;
        private System.Windows.Forms.Label lblFilename;
        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.Label lblExt;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmMonth;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmDay;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmYear;
        private System.Windows.Forms.CheckBox cbMonth;
        private System.Windows.Forms.CheckBox cbDay;
        private System.Windows.Forms.CheckBox cbYear;
        private System.Windows.Forms.Panel pnlDate;
    }
}
