/*
 * Shows a modal dialog that either changes the admin password or creates a new one, and stores it
 * in the application settings as a salted PBKDF2 hash. The constructor picks the mode: in create
 * mode it hides the old-password row and moves the other controls up. When OK is clicked,
 * btnOK_Click checks the fields and the old password, saves the new hash and sets DialogResult
 * itself. The FormClosing handler shares the canClose flag with btnOK_Click and cancels a close
 * whose result is OK until that flag is set.
 */
using System;
using System.Drawing;
using System.Security.Cryptography;
using System.Windows.Forms;
using CalvaRa.Properties;
using MTCommon.Extensions;

namespace CalvaRa
{
    public class ChangePasswordDialog : Form
    {
        System.ComponentModel.IContainer components;

        /// <summary>
        /// Set by btnOK_Click only after a successful save; ChangePasswordDialog_FormClosing reads
        /// it to let an OK close through.
        /// </summary>
        private bool canClose;
        private bool isNewPassword;
        private Label lblOld;
        private Button btnOK;
        private TextBox txtOld;
        private Button btnCancel;
        private Label lblNew1;
        private TextBox txtNew;
        private Label lblNew2;
        private TextBox txtConfirm;
        private Panel pnlButtons;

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
            lblOld = new Label();
            btnOK = new Button();
            txtOld = new TextBox();
            btnCancel = new Button();
            lblNew1 = new Label();
            txtNew = new TextBox();
            lblNew2 = new Label();
            txtConfirm = new TextBox();
            pnlButtons = new Panel();
            pnlButtons.SuspendLayout();
            SuspendLayout();
            // 
            // lblOld
            // 
            lblOld.AutoSize = true;
            lblOld.Location = new Point(13, 10);
            lblOld.Name = "lblOld";
            lblOld.Size = new Size(72, 13);
            lblOld.TabIndex = 7;
            lblOld.Text = "Old Password";
            // 
            // btnOK
            // 
            btnOK.Location = new Point(58, 7);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 23);
            btnOK.TabIndex = 3;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new System.EventHandler(btnOK_Click);
            // 
            // txtOld
            // 
            txtOld.Location = new Point(35, 32);
            txtOld.Name = "txtOld";
            txtOld.Size = new Size(216, 20);
            txtOld.TabIndex = 0;
            txtOld.UseSystemPasswordChar = true;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnCancel.Location = new Point(153, 7);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 4;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblNew1
            // 
            lblNew1.AutoSize = true;
            lblNew1.Location = new Point(13, 66);
            lblNew1.Name = "lblNew1";
            lblNew1.Size = new Size(78, 13);
            lblNew1.TabIndex = 9;
            lblNew1.Text = "New Password";
            // 
            // txtNew
            // 
            txtNew.Location = new Point(35, 88);
            txtNew.Name = "txtNew";
            txtNew.Size = new Size(216, 20);
            txtNew.TabIndex = 1;
            txtNew.UseSystemPasswordChar = true;
            // 
            // lblNew2
            // 
            lblNew2.AutoSize = true;
            lblNew2.Location = new Point(13, 116);
            lblNew2.Name = "lblNew2";
            lblNew2.Size = new Size(116, 13);
            lblNew2.TabIndex = 11;
            lblNew2.Text = "Confirm New Password";
            // 
            // txtConfirm
            // 
            txtConfirm.Location = new Point(35, 138);
            txtConfirm.Name = "txtConfirm";
            txtConfirm.Size = new Size(216, 20);
            txtConfirm.TabIndex = 2;
            txtConfirm.UseSystemPasswordChar = true;
            // 
            // pnlButtons
            // 
            pnlButtons.Controls.Add(btnCancel);
            pnlButtons.Controls.Add(btnOK);
            pnlButtons.Location = new Point(0, 170);
            pnlButtons.Name = "pnlButtons";
            pnlButtons.Size = new Size(284, 36);
            pnlButtons.TabIndex = 5;
            // 
            // ChangePasswordDialog
            // 
            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(284, 206);
            ControlBox = false;
            Controls.Add(lblNew2);
            Controls.Add(txtNew);
            Controls.Add(lblNew1);
            Controls.Add(txtConfirm);
            Controls.Add(lblOld);
            Controls.Add(txtOld);
            Controls.Add(pnlButtons);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "ChangePasswordDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Change Password";
            FormClosing += new FormClosingEventHandler(ChangePasswordDialog_FormClosing);
            pnlButtons.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();

        }

        public ChangePasswordDialog(bool newPW)
        {
            InitializeComponent();

            isNewPassword = newPW;
            if (isNewPassword)
            {
                // Removes the 53-pixel old-password row minus the caption height; with a 23-pixel
                // caption the form shrinks by 30 while the controls below move up the full 53.
                Height -= 53 - SystemInformation.CaptionHeight;
                pnlButtons.Location = new Point(pnlButtons.Location.X, pnlButtons.Location.Y - 53);
                lblOld.Visible = txtOld.Visible = false;
                lblNew1.Location = new Point(lblNew1.Location.X, lblNew1.Location.Y - 53);
                txtNew.Location = new Point(txtNew.Location.X, txtNew.Location.Y - 53);
                lblNew2.Location = new Point(lblNew2.Location.X, lblNew2.Location.Y - 53);
                txtConfirm.Location = new Point(txtConfirm.Location.X, txtConfirm.Location.Y - 53);
                Text = "Create New Password";
                lblNew1.Text = "Password";
                lblNew2.Text = "Confirm password";
            }
        }

        /// <summary>
        /// The password as it is stored: a random salt and the PBKDF2 hash of the password with
        /// it, both Base64, joined by ':'.
        /// </summary>
        internal static string HashPassword(string password)
        {
            // The salt is 16 random bytes, which is 24 Base64 characters before the ':' separator.
            byte[] salt = new byte[16];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }
            return Convert.ToBase64String(salt) + ":" + Pbkdf2(password, salt);
        }

        /// <summary>
        /// Whether the password is the stored one. A stored value with no salt is the MD5 hash
        /// that earlier versions stored.
        /// </summary>
        internal static bool PasswordMatches(string stored, string password)
        {
            // A stored value with no ':' has one part and takes the MD5 path; otherwise the Base64
            // salt in part 0 is rehashed with the typed password and compared to part 1.
            string[] parts = stored.Split(':');
            if (parts.Length == 1)
                return stored == password.GetMD5Hash();
            return parts[1] == Pbkdf2(password, Convert.FromBase64String(parts[0]));
        }

        private static string Pbkdf2(string password, byte[] salt)
        {
            // Uses 100000 SHA-256 iterations and 32 output bytes, so the stored hash is 44 Base64
            // characters; HashPassword and PasswordMatches must agree on all of these or stored
            // passwords stop matching.
            using (Rfc2898DeriveBytes hash = new Rfc2898DeriveBytes(password, salt, 100000, HashAlgorithmName.SHA256))
            {
                return Convert.ToBase64String(hash.GetBytes(32));
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Old password should be plain text entry        
            var oldPW = txtOld.Text.Trim();
            // Reset on each click so a failed check leaves the form unable to close with OK.
            canClose = false;

            // Only the old password is trimmed; the new entries are checked and hashed as typed,
            // spaces included.
            if ((!isNewPassword && oldPW == string.Empty) ||
               txtNew.Text == string.Empty || txtConfirm.Text == string.Empty)
            {
                MessageBox.Show("Not all fields are completed");
                return;
            }


            if (!isNewPassword)
            {
                // Check the old PW text string against the stored setting
                if (!PasswordMatches(Settings.Default.AdminPassword, oldPW))
                {
                    MessageBox.Show("Old password is invalid");
                    return;
                }
            }

            // Ensure the new entry confirmation matches
            if (string.Compare(txtNew.Text, txtConfirm.Text) != 0)
            {
                MessageBox.Show("New password entries do not match");
                return;
            }

            // Convert entry to a salted hash and save
            Settings.Default.AdminPassword = HashPassword(txtConfirm.Text);
            // Saving here makes the new hash persist even if the caller ignores the dialog result.
            Settings.Default.Save();
            canClose = true;
            // Set here rather than by the button: Mono raises FormClosing as soon as the result is set.
            DialogResult = DialogResult.OK;
        }

        private void ChangePasswordDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancels a close with an OK result once while canClose is false, then sets the flag
            // so the next attempt goes through.
            if (!canClose && DialogResult == DialogResult.OK)
            {
                e.Cancel = true;
                canClose = true;
            }
        }
    }
}
