/*
 * A modal dialog where the user builds autosave directory and file-name patterns from bracketed
 * tokens. The read-only token boxes start a copy drag on mouse down. The two pattern boxes take
 * the drop after the caret has been moved out of any bracket it sits inside, so tokens land whole.
 * The date token is rebuilt from the visible grid columns in display order, and the checkboxes
 * hide columns. On OK, FormClosing checks both patterns against the known tokens and keeps the
 * dialog open on any error; Show then returns the directory pattern text.
 */
using System;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace CalvaRa
{
    public partial class AutosaveCustomizationWindow : Form
    {
        /// <summary>
        /// Every accepted date token: each order of one, two or all three of d, m and yyyy (6 + 6 +
        /// 3 = 15), which covers anything ChangeDate can produce.
        /// </summary>
        private string[] dates;

        /// <summary>
        /// Write-only; the value is only displayed, in a read-only box.
        /// </summary>
        public string BasePath
        {
            set
            {
                this.txtBase.Text = value;
            }
        }

        /// <summary>
        /// After an OK close that passes validation, this holds the trimmed pattern with forward
        /// slashes turned into backslashes and a trailing backslash.
        /// </summary>
        public string DirFormat
        {
            get
            {
                return this.txtFilePath.Text;
            }
            set
            {
                this.txtFilePath.Text = value;
            }
        }

        /// <summary>
        /// Closing validates a trimmed copy of this text but never writes the trimmed value back,
        /// so the getter returns the raw box text.
        /// </summary>
        public string FileFormat
        {
            get
            {
                return this.txtFileName.Text;
            }
            set
            {
                this.txtFileName.Text = value;
            }
        }

        public AutosaveCustomizationWindow(Form owner)
        {
            this.dates = new string[] {"[yyyy-m-d]", "[yyyy-d-m]",
                "[d-m-yyyy]", "[d-yyyy-m]",
                "[m-d-yyyy]", "[m-yyyy-d]",
                "[yyyy]", "[m]", "[d]",
                "[d-m]", "[d-yyyy]","[m-d]",
                "[m-yyyy]","[yyyy-d]","[yyyy-m]"};

            InitializeComponent();
            this.Owner = owner;
            // This call must follow InitializeComponent because it reads the grid columns. It
            // fills the date sample label, which the designer leaves empty.
            ChangeDate();
        }

        /// <summary>
        /// ShowDialog blocks until the form closes. DirFormat is read before the using block
        /// disposes the window.
        /// </summary>
        public static string Show(Form owner)
        {
            using (AutosaveCustomizationWindow window = new AutosaveCustomizationWindow(owner))
            {
                window.ShowDialog();
                return window.DirFormat;
            }
        }

        /// <summary>
        /// The grid allows column reordering, so dragging a header fires this, and the date token
        /// is rebuilt in the new order.
        /// </summary>
        private void dgvDate_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            ChangeDate();
        }

        /// <summary>
        /// Visible columns are joined with "-" in display order, and the sample is built alongside.
        /// For example, the order Day, Month, Year gives "[d-m-yyyy]" with unpadded numbers such as
        /// "5-3-" plus the year.
        /// </summary>
        private void ChangeDate()
        {
            string result = "[";
            string sample = string.Empty;
            // This needs at least one visible column, because a null column would fail on
            // HeaderText. Checkbox_Click keeps one checked.
            DataGridViewColumn column = dgvDate.Columns.GetFirstColumn(DataGridViewElementStates.Visible);

            string[] temp = GetDateFormat(column.HeaderText);

            result += temp[0];
            sample += temp[1];
            // Only visible columns are walked, so hidden parts drop out along with their
            // separators.
            column = dgvDate.Columns.GetNextColumn(column, DataGridViewElementStates.Visible, DataGridViewElementStates.None);

            while (column != null)
            {
                result += "-";
                sample += "-";
                temp = GetDateFormat(column.HeaderText);
                result += temp[0];
                sample += temp[1];
                column = dgvDate.Columns.GetNextColumn(column, DataGridViewElementStates.Visible, DataGridViewElementStates.None);
            }
            result += "]";

            this.txtDate.Text = result;
            this.lblDateExample.Text = sample;
        }

        /// <summary>
        /// Returns the token and today's value for a header. Any header other than "Year" or
        /// "Month" falls through to the day token.
        /// </summary>
        private string[] GetDateFormat(string name)
        {
            string[] result;
            if (name.CompareTo("Year") == 0)
            {
                result = new string[2];
                result[0] = "yyyy";
                result[1] = DateTime.Today.Year.ToString();
                return result;
            }
            else if (name.CompareTo("Month") == 0)
            {
                result = new string[2];
                result[0] = "m";
                result[1] = DateTime.Today.Month.ToString();
                return result;
            }
            else
            {
                result = new string[2];
                result[0] = "d";
                result[1] = DateTime.Today.Day.ToString();
                return result;
            }
        }

        /// <summary>
        /// Runs on every close. Only an OK close is checked, and setting e.Cancel keeps the dialog
        /// open. A blank directory is accepted and skipped, but a blank file name is rejected.
        /// </summary>
        private void OwnerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                string temp = this.txtFilePath.Text.Trim();
                string name = this.txtFileName.Text.Trim();

                if (temp != string.Empty)
                {
                    // Slashes are normalised before validation, so the directory check never sees
                    // "/".
                    temp = temp.Replace("/", "\\");
                    if (!Validate(temp, false))
                    {
                        e.Cancel = true;
                        return;
                    }
                    else
                    {
                        if (!temp.EndsWith("\\")) 
                            temp += "\\";
                        
                        // The normalised directory is written back into the box even if the
                        // file-name check below then keeps the dialog open.
                        DirFormat = temp;
                    }
                }

                if (name == string.Empty)
                {
                    MessageBox.Show("File format cannot be blank.", "Invalid file format",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                }
                else if (!Validate(name, true))
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// The checks run in this order: forbidden characters (file names also forbid both
        /// slashes), a directory must start with "[", at least one "[" must be present, and then
        /// each bracket piece must be closed and known.
        /// </summary>
        private bool Validate(string str, bool isFile)
        {

            string regex;
            if(isFile)
                regex = "[\\\\/:\\*\\?\"<>\\|]";
            else
                regex = "[:\\*\\?\"<>\\|]";

            if (Regex.IsMatch(str, regex))
            {
                MessageBox.Show("One or more of the following invalid characters were found in the "
                    + (isFile ? "file name\n" : "directory name:\n") + (isFile ? "\\ / : * ? \" < > |" : ": * ? \" < > |"), 
                    "Invalid characters", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (!isFile && !str.StartsWith("["))
            {
                MessageBox.Show("Directory name must begin with a format",
                    "Invalid format", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // For example, "[d-m-yyyy]\[SerialNumber]" splits into "", "d-m-yyyy]\" and
            // "SerialNumber]". The empty leading piece is skipped.
            string[] fargs = str.Split('[');
            
            string temp = string.Empty;
            
            // Make sure everything is written correctly.
            if (fargs.Length == 1)
            {
                if (str.Contains("]"))
                    MessageBox.Show("Missing start bracket in " + (isFile ? "file name" : "directory name"), "Incomplete bracket"
                        , MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                {
                    MessageBox.Show(isFile ? "File name has no formatting. At least one formatting option must be used, or leave the " +
                        "field blank." : "Directory name has no formatting.\n\nClick Cancel and change the base path if a non-formatted path is desired.",
                        "No formatting", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
            foreach (string s in fargs)
            {
                if (s == string.Empty)
                    continue;
                // farg[0] is the token. Text after the ']' is literal and is not checked here. A
                // piece with no ']' means the bracket was never closed.
                string[] farg = s.Split(']');
                if (farg.Length == 1)
                {
                    MessageBox.Show("Missing end bracket in " + (isFile ? "file name" : "directory name"), "Incomplete bracket"
                        , MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                temp = "[" + farg[0] + "]";

                // The three box texts are fixed in the designer and read-only, so they act as
                // constant tokens here. The date box itself is not compared, because the dates
                // list covers it.
                if (temp.CompareTo(txtID.Text) != 0 &&
                     temp.CompareTo(txtSerial.Text) != 0 &&
                     temp.CompareTo(txtTime.Text) != 0 &&
                     !dates.Contains(temp))
                {
                    MessageBox.Show("Invalid bracket phrase \"" + farg[0] + "\" in " + (isFile ? "file name" : "directory name"), 
                        "Incomplete bracket", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            return true; // no formatting problems
        }

        /// <summary>
        /// SelectionStart was already moved by DragOver to the position where the drop snaps. The
        /// caret is then placed after the inserted text.
        /// </summary>
        private void txt_DragDrop(object sender, DragEventArgs e)
        {
            TextBox target = (TextBox) sender;
            string text = e.Data.GetData(DataFormats.Text).ToString();
            int i = target.SelectionStart;
            target.Text = target.Text.Insert(target.SelectionStart, text);
            target.SelectionStart = i + text.Length;
        }

        /// <summary>
        /// Only text is accepted. The Copy effect matches the effect offered by txt_MouseDown.
        /// </summary>
        private void txt_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.Text))
                e.Effect = DragDropEffects.Copy | DragDropEffects.Scroll;
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Selecting all shows that the whole token is being dragged. DoDragDrop blocks until the
        /// drop ends.
        /// </summary>
        private void txt_MouseDown(object sender, MouseEventArgs e)
        {
            TextBox target = (TextBox)sender;
            target.SelectAll();
            target.DoDragDrop(target.Text, DragDropEffects.Copy);
        }

        /// <summary>
        /// Moves the caret to follow the pointer while dragging, so the drop position is visible
        /// and txt_DragDrop can use it.
        /// </summary>
        private void txt_DragOver(object sender, DragEventArgs e)
        {
            TextBox target = (TextBox)sender;
            Point pt = target.PointToClient(new Point(e.X, e.Y));
            int i = target.GetCharIndexFromPosition(pt);
            
            // Past the last character, GetCharIndexFromPosition still returns the last index. For
            // example, with "ab" and the pointer right of 'b', i goes from 1 to 2, so the drop
            // appends.
            if (i == target.Text.Length - 1 && pt.X > target.GetPositionFromCharIndex(i).X)
                i += 1;

            // Entirety of the text
            string beginningText = target.Text;

            if (beginningText.Length > 0)
            {
                // Text from the beginning to spot where the cursor is
                string frontText = beginningText.Substring(0, i);

                // everything after the cursor.
                string endText = beginningText.Substring(i);

                // Gets the spot of the closest open bracket.
                int openBracket = frontText.LastIndexOf('[');

                // Gets the spot of the closest closed bracket
                int closedBracket = endText.IndexOf(']');

                // Sees if the cursor is inside of a bracket formatting
                if (openBracket >= 0 && frontText.LastIndexOf(']') < openBracket && closedBracket >= 0 && 
                    (endText.IndexOf('[') < 0 || endText.IndexOf('[') > closedBracket))
                {
                    openBracket = frontText.Length - openBracket;
                    if (openBracket < closedBracket)
                    {
                        i -= openBracket;
                    }
                    else
                    {
                        i += closedBracket + 1;
                    }
                }
            }

            // SelectionStart is reassigned only when it changes. Focus is needed for the caret to
            // show during the drag.
            if(!target.SelectionStart.Equals(i))
                target.SelectionStart = i;
            
            if (!target.Focused)
                target.Focus();
        }

        /// <summary>
        /// The Checked values have already toggled when Click fires. When only one box remains
        /// checked, it is disabled so it cannot be cleared, which keeps one column visible for
        /// ChangeDate. Any other combination re-enables all three.
        /// </summary>
        private void Checkbox_Click(object sender, EventArgs e)
        {
            bool months = cbMonth.Checked;
            bool days = cbDay.Checked;
            bool years = cbYear.Checked;

            // This makes it so that at least 1 of the columns are always checked
            if (months && !days && !years)
                cbMonth.Enabled = false;

            else if (days && !months && !years)
                cbDay.Enabled = false;

            else if (years && !months && !days)
                cbYear.Enabled = false;

            else
                cbYear.Enabled = cbDay.Enabled = cbMonth.Enabled = true;

            clmMonth.Visible = months;
            clmDay.Visible = days;
            clmYear.Visible = years;

            ChangeDate();
        }
    }
}
