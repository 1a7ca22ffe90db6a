/*
 * Small modal prompt that returns trimmed text; in password mode it refuses to close on OK until
 * the entry matches either a supplied password or the stored admin password.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CalvaRa.Properties;

namespace CalvaRa
{
    public partial class InputDialog : Form
    {
        public string Input
        {
            get { return txtInput.Text.Trim(); }
        }

        private bool pwInput = false;
        private string devPW = string.Empty;

        public InputDialog(string message, string caption)
        {
            InitializeComponent();

            this.Text = caption;
            lblDesc.Text = message;
            txtInput.Select();
        }

        public InputDialog(string message, string caption, bool isPassword) : this(message, caption)
        {
            this.pwInput = isPassword;
            if(isPassword)
                this.txtInput.UseSystemPasswordChar = true;
        }

        /// <summary>
        /// A non-empty devPassword replaces the stored admin password as the one to check.
        /// </summary>
        public InputDialog(string message, string caption, string devPassword)
            : this(message, caption, true)
        {
            this.devPW = devPassword;
        }

        /// <summary>
        /// Only OK in password mode is checked. Setting e.Cancel keeps the dialog open for another
        /// try.
        /// </summary>
        private void InputDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (pwInput && this.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                string pw = Settings.Default.AdminPassword;
                bool incorrect = false;
                // An empty devPW means the stored admin password is checked through
                // ChangePasswordDialog.PasswordMatches. Otherwise the trimmed input must equal
                // devPW exactly.
                if (devPW == string.Empty)
                    incorrect = !ChangePasswordDialog.PasswordMatches(pw, Input);
                else
                    incorrect = Input != devPW;

                if (incorrect)
                {
                    MessageBox.Show("Invalid password");
                    e.Cancel = true;
                }
            }
        }
    }
}
