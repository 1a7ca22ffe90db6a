namespace CalvaRa
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using System.Text.RegularExpressions;

    public partial class AutosaveCustomizationWindow : Form
    {
        /// <summary>
        /// Every pattern ChangeDate can build must appear here, or Validate rejects it. That is 6
        /// orders of all three parts, 6 ordered pairs and 3 singles, for 15 in all.
        /// </summary>
        private string[] dates = { "[yyyy-m-d]", "[yyyy-d-m]", "[d-m-yyyy]", "[d-yyyy-m]", "[m-d-yyyy]", "[m-yyyy-d]",
                                       "[yyyy]",    "[m]",       "[d]",       "[d-m]",       "[d-yyyy]",    "[m-d]",
                                       "[m-yyyy]",  "[yyyy-d]",  "[yyyy-m]" };

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="owner">Owner form</param>
        public AutosaveCustomizationWindow(Form owner)
        {
            InitializeComponent();
            this.Owner = owner;
            // Runs after InitializeComponent because it reads the grid columns, and it replaces
            // the designer text of txtDate.
            ChangeDate();
        }

        /// <summary>
        /// Set the base path to a specific directory
        /// </summary>
        public string BasePath
        {
            set
            {
                this.txtBase.Text = value;
            }
        }

        /// <summary>
        /// Get/Set the formatted directory name inside start/end brackets [ ]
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
        /// Get/Set the formatted file name inside start/end brackets [ ] (without extension)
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

        /// <summary>
        /// Returns DirFormat whichever button closed the dialog.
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
        /// Handles the event when the date sequence changes and updates the example date accordingly.
        /// </summary>
        private void dgvDate_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            this.ChangeDate();
        }

        private void ChangeDate()
        {
            string dateFormat = "[";
            string dateUser = string.Empty;
            string[] str;

            // Loop through the date format columns (in order of displayed index). Mono's column
            // collection leaves GetFirstColumn and GetNextColumn unimplemented (always null), so
            // the visible columns are put in display order here.
            var visible = dgvDate.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
            DataGridViewColumn col = visible[0];
            // At least one column is always visible, because Checkbox_Click disables the last
            // checked box, so the first lookup is never null.
            str = GetDateFormat(col.HeaderText);
            dateFormat += str[0];
            dateUser += str[1];
            col = visible.ElementAtOrDefault(visible.IndexOf(col) + 1);

            while (col != null)
            {
                dateFormat += "-";
                dateUser += "-";
                str = GetDateFormat(col.HeaderText);
                dateFormat += str[0];
                dateUser += str[1];
                col = visible.ElementAtOrDefault(visible.IndexOf(col) + 1);
            }

            dateFormat += "]";

            // Update text boxes
            this.txtDate.Text = dateFormat;
            this.lblDateExample.Text = dateUser;
        }

        /// <summary>
        /// Any header other than Year or Month is treated as the day.
        /// </summary>
        private string[] GetDateFormat(string name)
        {
            if (name.CompareTo("Year") == 0)
            {
                return new string[] { "yyyy", DateTime.Today.Year.ToString() };
            }
            else if (name.CompareTo("Month") == 0)
            {
                return new string[] { "m", DateTime.Today.Month.ToString() };
            }

            return new string[] { "d", DateTime.Today.Day.ToString() };
        }

        private void AutosaveCustomizationWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Check if input is valid
            if (this.DialogResult == DialogResult.OK)
            {
                string dir = txtFilePath.Text.Trim();
                string file = txtFileName.Text.Trim();

                // Directory is optional. Check if not blank
                if (dir != string.Empty)
                {
                    // Change forward slash to back slash
                    dir = dir.Replace("/", "\\");

                    // Check directory
                    if (!Validate(dir, false))
                    {
                        e.Cancel = true;
                        return;
                    }

                    // Add ending back slash
                    if (!dir.EndsWith("\\"))
                    {
                        dir += "\\";
                    }

                    // The normalised directory, with its trailing backslash, is written back only
                    // once it has passed validation.
                    this.DirFormat = dir;
                }

                // File name cannot be blank
                if (file == string.Empty)
                {
                    MessageBox.Show("File format cannot be blank.", "Invalid file format", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    e.Cancel = true;
                    return;
                }


                // Check file
                if (!Validate(file, true))
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Check for errors in the inputted string. Invalid chars/closed brackets/etc.
        /// </summary>
        /// <param name="str">The string to be checked. Either Directory or File name.</param>
        /// <param name="isFile">Setting to true checks for file characters and title.</param>
        private bool Validate(string str, bool isFile)
        {
            // Check for invalid chars
            string pattern;

            if (isFile)
            {
                pattern = @"[\\/:\*\?""<>\|]";
            }
            else
            {
                pattern = @"[:\*\?""<>\|]";
            }

            if (Regex.IsMatch(str, pattern))
            {
                MessageBox.Show("One or more of the following invalid characters were found in the " + (isFile ? "file name\n" : "directory name:\n")
                    + (isFile ? "\\ / : * ? \" < > |" : ": * ? \" < > |"), "Invalid characters", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }

            // Check if the directory contains any valid formattings
            if (!isFile)
            {
                // A directory pattern has to open with a placeholder.
                if (!str.StartsWith("["))
                {
                    MessageBox.Show("Directory name must begin with a format", "Invalid format", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return false;
                }
            }

            // Check for closed brackets
            string[] sbrackets = str.Split(new char[] { '[' });
            string[] ebrackets;
            string temp = string.Empty;

            // A single segment means the string has no '['.
            if (sbrackets.Length == 1)
            {
                if (str.Contains("]"))
                {
                    MessageBox.Show("Missing start bracket in " + (isFile ? "file name" : "directory name"), "Incomplete bracket", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                else
                {
                    MessageBox.Show(isFile ? "File name has no formatting. At least one formatting option must be used, or leave the field blank." : 
                        "Directory name has no formatting.\n\nClick Cancel and change the base path if a non-formatted path is desired.", "No formatting", 
                        MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }

                return false;
            }

            foreach (string str1 in sbrackets)
            {
                if (str1 != string.Empty)
                {
                    ebrackets = str1.Split(new char[] { ']' });

                    if (ebrackets.Length == 1)
                    {
                        MessageBox.Show("Missing end bracket in " + (isFile ? "file name" : "directory name"), "Incomplete bracket", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return false;
                    }

                    // Check if all bracket phrases are valid
                    temp = "[" + ebrackets[0] + "]";
                    
                    // Placeholders are matched against the text of the read-only source boxes, so
                    // changing their text in the designer changes what is accepted.
                    if (temp.CompareTo(this.txtID.Text) != 0 && temp.CompareTo(this.txtSerial.Text) != 0 &&
                        temp.CompareTo(this.txtTime.Text) != 0 && !dates.Contains(temp))
                    {
                        MessageBox.Show("Invalid bracket phrase \"" + ebrackets[0] + "\" in " + (isFile ? "file name" : "directory name"), "Incomplete bracket", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return false;
                    }
                }
            }

            // All tests passed
            return true;
        }

        #region Drag and drop events

        private void txt_DragDrop(object sender, DragEventArgs e)
        {
            TextBox txt = (TextBox)sender;
            string str = e.Data.GetData(DataFormats.Text).ToString();
            int oldIndex = txt.SelectionStart;
            // SelectionStart was positioned by txt_DragOver, so the text is inserted outside any
            // bracket phrase. The caret then goes just after the inserted text.
            txt.Text = txt.Text.Insert(txt.SelectionStart, str);
            txt.SelectionStart = oldIndex + str.Length;
        }

        private void txt_DragEnter(object sender, DragEventArgs e)
        {
            // Only text drops are accepted.
            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                e.Effect = DragDropEffects.Copy | DragDropEffects.Scroll;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void txt_MouseDown(object sender, MouseEventArgs e)
        {
            TextBox txt = (TextBox)sender;
            txt.SelectAll();
            // Selects and drags the whole placeholder as one unit.
            txt.DoDragDrop(txt.Text, DragDropEffects.Copy);
        }

        private void txt_DragOver(object sender, DragEventArgs e)
        {
            TextBox txt = (TextBox)sender;
            Point point = txt.PointToClient(new Point(e.X, e.Y));
            int index = txt.GetCharIndexFromPosition(point);

            // Determine offset when mouse is placed at the end of the text
            if (index == txt.Text.Length - 1)
            {
                if (point.X > txt.GetPositionFromCharIndex(index).X)
                    index++;
            }

            // When text box is not empty
            string temp = txt.Text;
            if (temp.Length > 0)
            {
                // Split the string at the mouse position
                string temp1 = temp.Substring(0, index);
                string temp2 = temp.Substring(index);

                // Determine if the character is inside a bracket phrase
                int firstL = temp1.LastIndexOf('[');
                int firstR = temp2.IndexOf(']');

                // The caret is inside a phrase only when the nearest '[' to the left has no ']'
                // after it and a ']' follows on the right.
                if (firstL >= 0 && temp1.LastIndexOf(']') < firstL && firstR >= 0)
                {
                    // Snap the caret out of a bracket phrase so a drop never splits a placeholder.
                    // For "x[DeviceID]y" with the pointer at index 3, leftDist is 2 and firstR is
                    // 6, so the caret moves to 1, before '['. At index 9, leftDist is 8 and firstR
                    // is 1, so it moves to 11, after ']'.
                    if (temp2.IndexOf('[') < 0 || temp2.IndexOf('[') > firstR)
                    {
                        // Move the character back to the beginning of the bracket phrase if it is closer
                        // Else move it to the end of the phrase
                        int leftDist = temp1.Length - firstL;

                        if (leftDist < firstR)
                        {
                            index -= leftDist;
                        }
                        else
                        {
                            index += firstR + 1;
                        }
                    }
                }
            }

            if (txt.SelectionStart != index)
                txt.SelectionStart = index;

            if (!txt.Focused)
                txt.Focus();
        }
        #endregion

        /// <summary>
        /// Handles the event when checkboxes get checked/unchecked
        /// </summary>
        private void Checkbox_Click(object sender, EventArgs e)
        {
            bool month = this.cbMonth.Checked;
            bool day = this.cbDay.Checked;
            bool year = this.cbYear.Checked;

            // At least 1 option must be selected
            if (month && !day && !year)
            {
                this.cbMonth.Enabled = false;
            }
            else if (day && !month && !year)
            {
                this.cbDay.Enabled = false;
            }
            else if (year && !month && !day)
            {
                this.cbYear.Enabled = false;
            }
            else
            {
                this.cbMonth.Enabled = this.cbDay.Enabled = this.cbYear.Enabled = true;
            }

            // Hiding a column drops its part from the pattern built by ChangeDate.
            this.clmMonth.Visible = month;
            this.clmDay.Visible = day;
            this.clmYear.Visible = year;

            this.ChangeDate();
        }
    }
}
