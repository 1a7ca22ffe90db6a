using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CalvaRa
{
    /// <summary>
    /// Grid that remembers its selection as the IDs held in column 0 and puts it back after sorts
    /// and refreshes. A gray row background is what marks a row as disabled.
    /// </summary>
    public class CustomDGV : DataGridView
    {
        public delegate void RightClickHandler(object sender, MouseEventArgs mouseUpArgs, DataGridView.HitTestInfo mouseDownHit, Point mouseDownLocation);
        public event RightClickHandler RightClick;

        DataGridView.HitTestInfo mouseDownHit;
        Point mouseDownLocation;
        List<ulong> selectedIDs = new List<ulong>();

        /// <summary>
        /// Set by mouse or key input just before the selection changes. A selection change that
        /// happens while it is false is undone by ReselectRows.
        /// </summary>
        bool allowSelectionUpdate = false;
        bool isDragging = false;
        /// <summary>
        /// True while ReselectRows sets Selected itself, so the SelectionChanged events this raises
        /// don't overwrite the stored IDs.
        /// </summary>
        bool isReselecting = false;

        public CustomDGV()
        {
            InitializeComponent();

            // The scrollbar always stays visible. It is only enabled when the rows don't fit in
            // the grid.
            this.VerticalScrollBar.Enabled = false;
            this.VerticalScrollBar.Visible = true;
            this.VerticalScrollBar.VisibleChanged += new System.EventHandler(this.VerticalScrollBar_VisibleChanged);
            this.VerticalScrollBar.EnabledChanged += new System.EventHandler(VerticalScrollBar_EnabledChanged);
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        private void VerticalScrollBar_EnabledChanged(object sender, EventArgs e)
        {
            if (this.VerticalScrollBar.Enabled)
            {
                if (this.Rows.Count == 0)
                {
                    VerticalScrollBar.Enabled = false;
                    return;
                }

                DataGridViewRow[] rows = new DataGridViewRow[Rows.Count];
                Rows.CopyTo(rows, 0);
                int visibleRows = 0;

                foreach (DataGridViewRow row in rows)
                {
                    if (row.IsNewRow || row.Visible)
                        visibleRows++;
                }

                // For example, 10 visible rows with a template height of 22 need 220 pixels. If
                // the grid is 250 high with a 25 pixel header, they fit, so the bar stays
                // disabled.
                if ((visibleRows) * RowTemplate.Height <= this.Height - this.ColumnHeadersHeight)
                    VerticalScrollBar.Enabled = false;
            }
        }

        private void VerticalScrollBar_VisibleChanged(object sender, EventArgs e)
        {
            if (!VerticalScrollBar.Visible)
            {
                // Shows the bar again whenever the grid hides it. The height of Height - 2 matches
                // the layout set in CustomDGV_SizeChanged.
                VerticalScrollBar.Visible = true;
                VerticalScrollBar.Enabled = false;
                VerticalScrollBar.Size = new System.Drawing.Size(VerticalScrollBar.Width, this.Height - 2);
            }
        }

        /// <summary>
        /// Ensures the given row (through the row index) is not selected even by programmatic selection
        /// </summary>
        protected override void SetSelectedRowCore(int rowIndex, bool selected)
        {
            // A gray row only gets through when it is already selected. So a disabled row can be
            // deselected, but code can never select it.
            if ((Rows[rowIndex].DefaultCellStyle.BackColor != Color.Gray) ||
                ((Rows[rowIndex].DefaultCellStyle.BackColor == Color.Gray) && Rows[rowIndex].Selected) )
                base.SetSelectedRowCore(rowIndex, selected);
        }

        protected override void Dispose(bool disposing)
        {
            // Unhooks the scrollbar handlers before base disposal, so they don't run while the
            // grid is torn down.
            VerticalScrollBar.VisibleChanged -= new System.EventHandler(this.VerticalScrollBar_VisibleChanged);
            VerticalScrollBar.EnabledChanged -= new System.EventHandler(VerticalScrollBar_EnabledChanged);

            base.Dispose(disposing);
        }

        /// <summary>
        /// Records the values of the current mouse down event
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The hit test uses the cursor position, not e.Location.
            Point mouseDownLoc = PointToClient(Cursor.Position);
            var hit = HitTest(mouseDownLoc.X, mouseDownLoc.Y);

            mouseDownLocation = mouseDownLoc;
            mouseDownHit = hit;

            //If mouse down event did not happen on a row
            if (hit.RowIndex < 0)
            {
                //If mouse down did not happen on column header, clear selection
                if (hit.Type != DataGridViewHitTestType.ColumnHeader)
                {
                    // The stored IDs are cleared as well. Otherwise the next ReselectRows would
                    // bring the old selection back.
                    selectedIDs.Clear();
                    ClearSelection();
                }
                else
                {
                    // A header click goes straight to the base without setting any flags, so
                    // sorting works as normal.
                    base.OnMouseDown(e);
                    return;
                }
            }
            //If the row is enabled, flag selection to be updated later
            else if (Rows[hit.RowIndex].DefaultCellStyle.BackColor != Color.Gray)
            {
                allowSelectionUpdate = true;

                if (e.Button == MouseButtons.Left)
                {
                    isDragging = true;
                }
                //If right click and row isn't already selected, make it current and select it
                else if (e.Button == MouseButtons.Right && !Rows[hit.RowIndex].Selected)
                {
                    // Column 1 becomes the current cell because column 0 holds the ID. The grid
                    // needs at least two columns.
                    CurrentCell = this[1, hit.RowIndex];
                    if (!Rows[hit.RowIndex].Selected)
                    {
                        allowSelectionUpdate = true;
                        Rows[hit.RowIndex].Selected = true;
                    }
                }
            }

            base.OnMouseDown(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            int keyValue = e.KeyValue;

            switch(e.Modifiers)
            {
                case Keys.None:
                case Keys.Shift:
                case Keys.Control:
                    switch(keyValue)
                    {
                        // Only these navigation keys and Ctrl+A may change the selection.
                        case (int)Keys.PageUp:
                        case (int)Keys.PageDown:
                        case (int)Keys.Up:
                        case (int)Keys.Down:
                            allowSelectionUpdate = true;
                            break;
                        default:
                            if(e.Modifiers == Keys.Control && keyValue == (int)Keys.A)
                                allowSelectionUpdate = true;
                            break;
                    }
                    break;
                default:
                    break;
            }

            base.OnKeyDown(e);
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            //track selection and deselection
            if (isReselecting)
            {
                base.OnSelectionChanged(e);
                return;
            }

            //Only want selectionChanged to have an effect when the user allows it, otherwise it gets reset automatically
            if (allowSelectionUpdate || isDragging)
            {
                UpdateSelectedRows();
            }
            else
            {
				ReselectRows();
            }

            // The permission lasts for one selection change only.
            allowSelectionUpdate = false;

            base.OnSelectionChanged(e);
        }

        protected override void OnSorted(EventArgs e)
        {
            // Restores before the base raises Sorted, so handlers see the right rows. Restores
            // again after, because the rows may have moved.
            ReselectRows();
            base.OnSorted(e);
            ReselectRows();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (mouseDownHit == null)
                return;

            // While a cell is being edited, no right-click is reported, but a drag still ends
            // with the left button.
            if (CurrentCell != null)
                if (CurrentCell.IsInEditMode)
                {
                    if (e.Button == MouseButtons.Left)
                        isDragging = false;
                    base.OnMouseUp(e);
                    return;
                }

            //Selection isn't updated in here
            allowSelectionUpdate = false;

            //Un-do left click action
            if (e.Button == MouseButtons.Left)
            {
                isDragging = false;
            }
            else if (e.Button == MouseButtons.Right)
                OnRightClick(e);

            base.OnMouseUp(e);
        }

        /// <summary>
        /// Passes on the hit and location saved at mouse down, not at mouse up.
        /// </summary>
        protected void OnRightClick(MouseEventArgs e)
        {
            if (RightClick != null)
                RightClick(this, e, mouseDownHit, mouseDownLocation);
        }

        /// <summary>
        /// Gray is the disabled marker that SetSelectedRowCore and OnMouseDown check. Using another
        /// color would make disabled rows selectable.
        /// </summary>
        public void ToggleRow(DataGridViewRow row, bool enabled)
        {
            row.DefaultCellStyle.BackColor = (enabled ? Color.White : Color.Gray);
            row.DefaultCellStyle.ForeColor = (enabled ? Color.Black : Color.LightGray);
        }

        public void SetRowVisibility(DataGridViewRow row, bool visible)
        {
            //No need to check if row is "current" if it was already hidden.
            if(!visible && row == CurrentRow)
            {
                //If this is the only row, just clear the current cell
                if(Rows.Count == 1)
                    CurrentCell = null;
                else
                {
                    // Looks for a neighbour that is both visible and selected, first the next row
                    // and then the previous one.
                    int rowIndex = row.Index + 1;

                    //Try to locate the next (then previous) row that is visible and selected
                    if (rowIndex >= Rows.Count || !Rows[rowIndex].Visible || !Rows[rowIndex].Selected)
                    {
                        rowIndex = row.Index - 1;
                        if (rowIndex < 0 || !Rows[rowIndex].Visible || !Rows[rowIndex].Selected)
                        {
                            //If none occured, clear the current cell
                            CurrentCell = null;
                            rowIndex = -1;
                        }
                    }

                    //If a visible row (and maybe also selectable) was located, set it as current
                    if(rowIndex >= 0)
                    {
                        CurrentCell = this[1, rowIndex];
                    }
                }
            }
            else if(visible && row.Visible && row.Selected && CurrentCell == null)
                CurrentCell = row.Cells[1];

            // The current cell is moved first, because the row that is current can't be hidden.
            row.Visible = visible;

            if (!row.Visible && row.Selected)
            {
                // Allowing this deselection drops the hidden row's ID from the stored selection.
                allowSelectionUpdate = true;
                row.Selected = false;
            }
        }

        /// <summary>
        /// Copies the currently selected rows into a list of their unique ID's
        /// </summary>
        public void UpdateSelectedRows()
        {
            ((BindingSource)DataSource).RaiseListChangedEvents = false;
            selectedIDs.Clear();
            foreach (DataGridViewRow row in SelectedRows)
            {
                // Column 0 must hold a boxed ulong. Any other type throws InvalidCastException.
                selectedIDs.Add((ulong)row.Cells[0].Value);
            }
            ((BindingSource)DataSource).RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Selects all rows for which their unique ID is in the selected ID's list
        /// </summary>
        public void ReselectRows()
        {
            // Nothing is bound, so there are no IDs to match.
            if (DataSource == null) return;

            isReselecting = true;

            ((BindingSource)DataSource).RaiseListChangedEvents = false;
            foreach(DataGridViewRow row in Rows)
            {
                // Only rows bound to an item in the source are touched. This leaves out the new
                // row.
                if (row != null)
                    if (row.Index > -1 && row.Index < ((BindingSource)DataSource).Count && row.DataBoundItem != null)
                        row.Selected = (row.Index < Rows.Count) && row.Visible && (selectedIDs.Contains((ulong)row.Cells[0].Value));

            }
            ((BindingSource)DataSource).RaiseListChangedEvents = true;

            isReselecting = false;
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // CustomDGV
            // 
            this.SizeChanged += new System.EventHandler(this.CustomDGV_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        private void CustomDGV_SizeChanged(object sender, EventArgs e)
        {
            // The 17 pixel bar sits 1 pixel inside the right, top and bottom edges.
            VerticalScrollBar.Location = new System.Drawing.Point(this.Width - 18, 1);
            VerticalScrollBar.Size = new System.Drawing.Size(17, this.Height - 2);
        }
    }
}
