/*
 * Shows a fixed legal-notice text in a read-only, scrolling text box with one OK button that
 * closes the dialog. The constructor builds the controls first and then fills in the text.
 */
#region

using System;
using System.Windows.Forms;

#endregion

namespace CalvaRa
{
    /// <summary>
    /// The legal notice both About boxes open, read-only.
    /// </summary>
    public class frmLegalNotice : Form
    {
        #region Constructors
        public frmLegalNotice()
        {
            InitializeComponent();
            // Each bare "\n" becomes Environment.NewLine, because a multiline TextBox shows a line
            // break only for the platform newline.
            this.txtNotice.Text = Labeling.Display.LegalNotice.Replace("\n", Environment.NewLine);
            // Without this, the text box would take the first focus, since its tab index comes
            // before that of the panel holding the button.
            this.ActiveControl = this.btnOK;
        }
        #endregion

        #region Methods

        #region Overrides

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components here, so it stays null and only the
            // base disposal runs.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Controllers

        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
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
            this.txtNotice = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtNotice
            // 
            this.txtNotice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtNotice.Multiline = true;
            this.txtNotice.Name = "txtNotice";
            this.txtNotice.ReadOnly = true;
            this.txtNotice.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtNotice.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(172, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 27);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(420, 33);
            this.panel1.TabIndex = 2;
            // 
            // frmLegalNotice
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(420, 260);
            this.Controls.Add(this.txtNotice);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLegalNotice";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Legal Notice";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion

        private System.ComponentModel.IContainer components;
        private TextBox txtNotice;
        private Button btnOK;
        private Panel panel1;
    }
}
