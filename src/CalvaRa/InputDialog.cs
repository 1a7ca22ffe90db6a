/*
 * Shows a modal prompt with a message, a caption and one text box, and hands back the trimmed text
 * through Input. The password constructors mask the text and make the closing handler check an OK
 * press, so the dialog stays open until the password passes or the user cancels.
 */
using System;
using System.Windows.Forms;
using MTCommon.Extensions;

namespace CalvaRa
{
    public class InputDialog : Form
    {
		#region Form Generated Code
        private System.ComponentModel.IContainer components;
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.txtInput = new System.Windows.Forms.TextBox();
            this.lblDesc = new System.Windows.Forms.Label();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(58, 7);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(153, 7);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Controls.Add(this.btnOK);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 58);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(284, 36);
            this.pnlButtons.TabIndex = 2;
            // 
            // txtInput
            // 
            this.txtInput.Location = new System.Drawing.Point(35, 32);
            this.txtInput.Name = "txtInput";
            this.txtInput.Size = new System.Drawing.Size(216, 20);
            this.txtInput.TabIndex = 0;
            // 
            // lblDesc
            // 
            this.lblDesc.AutoSize = true;
            this.lblDesc.Location = new System.Drawing.Point(13, 10);
            this.lblDesc.Name = "lblDesc";
            this.lblDesc.Size = new System.Drawing.Size(29, 13);
            this.lblDesc.TabIndex = 4;
            this.lblDesc.Text = "label";
            // 
            // InputDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(284, 94);
            this.ControlBox = false;
            this.Controls.Add(this.lblDesc);
            this.Controls.Add(this.txtInput);
            this.Controls.Add(this.pnlButtons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "InputDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "InputDialog";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.InputDialog_FormClosing);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#endregion

        #region Constructors

        /// <summary>
        /// Every other constructor chains back to this one. The text box is selected last so that
        /// typing goes straight into it once the dialog is shown.
        /// </summary>
        public InputDialog(string message, string caption)
        {
            InitializeComponent();

            //initialize controls
            this.Text = caption;
            lblDesc.Text = message;

            //set input focus to text box
            txtInput.Select();
        }

        /// <summary>
        /// Setting pwInput is what makes the closing handler verify the text. Passing false gives a
        /// plain prompt.
        /// </summary>
        public InputDialog(string message, string caption, bool isPassword) : this(message, caption)
        {
            pwInput = isPassword;

            if (isPassword)
                txtInput.UseSystemPasswordChar = true;
        }

        /// <summary>
        /// When this is non-empty, the typed text is compared with it instead of the stored
        /// AdminPassword setting. Passing an empty devPassword falls back to the stored check.
        /// </summary>
        string devPW = string.Empty;
        public InputDialog(string message, string caption, string devPassword) : this(message, caption, true)
        {
            devPW = devPassword;
        }
        #endregion

        #region Controllers

        /// <summary>
        /// Runs on every close, but only an OK result in password mode is checked, so Cancel always
        /// closes. On a mismatch, setting e.Cancel keeps the dialog open after the message box so
        /// the user can try again.
        /// </summary>
        void InputDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (pwInput)
            {
                if (DialogResult == DialogResult.OK)
                {
                    string pwHash = Properties.Settings.Default.AdminPassword;
                    bool bad = false;

                    if (devPW == string.Empty)
                        bad = !ChangePasswordDialog.PasswordMatches(pwHash, Input);
                    else
                        bad = (String.Compare(Input, devPW) != 0);

                    if (bad)
                    {
                        MessageBox.Show("Invalid password");
                        e.Cancel = true;
                    }
                }
            }
        }
        #endregion

        #region Properties

        //Input property accessor
        public string Input
        {
            get
            {
                // Leading and trailing spaces are dropped, so both the password check and callers
                // see the trimmed text.
                return this.txtInput.Text.Trim();
            }
        }

        private Button btnOK;
        private Button btnCancel;
        private Panel pnlButtons;
        private TextBox txtInput;
        private Label lblDesc;

        private bool pwInput;

        #endregion
    }
}
