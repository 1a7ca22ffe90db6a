/*
 * Hosts two check boxes, stacked top to bottom in a FlowLayoutPanel, as one tool strip item for
 * choosing whether a search matches by ID, by serial or by both. Both boxes start checked. The
 * click handlers keep at least one of them checked: if the last one is unchecked, the other is
 * checked again before IDClicked or SerialClicked is raised. Hovering over either box raises the
 * item's own MouseHover.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace CalvaRa
{
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip)]
    public class ToolStripCheckBoxList : ToolStripControlHost
    {
        #region Private Member Variables
        private FlowLayoutPanel panel;
        private CheckBox cbSearchID = new CheckBox();
        private CheckBox cbSearchSerial = new CheckBox();
        #endregion

        #region Events
        public event EventHandler IDClicked;
        public event EventHandler SerialClicked;
        #endregion

        #region Properties

        [System.ComponentModel.Category("Appearance"), System.ComponentModel.DefaultValue(false), System.ComponentModel.Description("Indicates whether \"Search by ID\" is in the checked state")]
        public bool IDChecked { get { return cbSearchID.Checked; } set { cbSearchID.Checked = value; } }
        
        [System.ComponentModel.Category("Appearance"), System.ComponentModel.DefaultValue(false), System.ComponentModel.Description("Indicates whether \"Search by Serial\" is in the checked state")]
        public bool SerialChecked { get { return cbSearchSerial.Checked; } set { cbSearchSerial.Checked = value; } }

        #endregion

        #region Constructor

        public ToolStripCheckBoxList() : base(new FlowLayoutPanel())
        {
            // The base constructor keeps the panel passed to it; it is read back here so its
            // layout can be set up.
            panel = (FlowLayoutPanel)base.Control;
            panel.FlowDirection = FlowDirection.TopDown;
            Padding padding = new Padding();
            padding.All = 0;
            // The panel and both boxes are 110 px wide, and each box is 17 px high.
            panel.Width = cbSearchID.Width = cbSearchSerial.Width = 110;
            cbSearchID.Font = cbSearchSerial.Font = new System.Drawing.Font("Segoe UI", 8.25f);
            cbSearchID.Height = cbSearchSerial.Height = 17;
            cbSearchID.Margin = cbSearchSerial.Margin = padding;
            cbSearchID.Padding = cbSearchSerial.Padding = padding;
            cbSearchID.Checked = cbSearchSerial.Checked = true;
            cbSearchID.Text = "Search by ID";
            cbSearchSerial.Text = "Search by Serial";
            panel.Margin = padding;
            // Padding is a struct, so the zero value already given to the margins and box padding
            // is a copy and is unaffected when left and right become 5 for the panel.
            padding.Left = padding.Right = 5;
            panel.Padding = padding;
            panel.BackColor = System.Drawing.Color.Transparent;
            panel.Controls.Add(cbSearchID);
            panel.Controls.Add(cbSearchSerial);
            
            cbSearchID.MouseHover += new EventHandler(chk_MouseHover);
            cbSearchID.Click += new EventHandler(cbSearchID_Click);
            cbSearchSerial.MouseHover += new EventHandler(chk_MouseHover);
            cbSearchSerial.Click += new EventHandler(cbSearchSerial_Click);
        }

        #endregion

        #region Event Handlers

        private void cbSearchSerial_Click(object sender, EventArgs e)
        {
            // The click has already toggled the box; if that left neither box checked, ID is
            // checked again, so a click never leaves both off.
            if (!cbSearchID.Checked && !cbSearchSerial.Checked) { cbSearchID.Checked = true; }
            OnSerialClicked(sender, e);
        }

        private void cbSearchID_Click(object sender, EventArgs e)
        {
            if (!cbSearchID.Checked && !cbSearchSerial.Checked) { cbSearchSerial.Checked = true; }
            // Handlers receive the check box as sender rather than this item.
            OnIDClicked(sender, e);
        }

        private void chk_MouseHover(object sender, EventArgs e)
        {
            // Forwards a hover over either box to the host item's MouseHover.
            this.OnMouseHover(e);
        }

        #endregion

        #region Event Raising Methods
        private void OnIDClicked(object sender, EventArgs e)
        {
            if (IDClicked != null) { IDClicked(sender, e); }
        }

        private void OnSerialClicked(object sender, EventArgs e)
        {
            if (SerialClicked != null) { SerialClicked(sender, e); }
        }
        #endregion
    }
}
