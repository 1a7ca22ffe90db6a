/*
 * Extends the grid so that row selection survives sorting, hiding rows and other changes the user
 * did not make. The IDs in column 0 of the selected rows are kept in selectedIDs and put back
 * whenever a selection change was not started by the user. Mouse and key handlers set
 * allowSelectionUpdate or isDragging just before the grid changes selection. OnSelectionChanged
 * then either records the new selection with UpdateSelectedRows or undoes it with ReselectRows,
 * and clears the one-shot flag. Rows with a gray back color, set by ToggleRow, act as disabled and
 * cannot become selected, and the vertical scroll bar stays visible and is disabled whenever the
 * rows fit.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace CalvaRa
{
    public class CustomDGV : DataGridView
    {
        #region Event
        /// <summary>
        /// Raised from OnMouseUp for the right button; it carries the mouse-up arguments together
        /// with the hit test and client location taken at the preceding mouse down, so handlers can
        /// act on the row where the press started.
        /// </summary>
        public delegate void RightClickHandler(object sender, MouseEventArgs mouseUpArgs, DataGridView.HitTestInfo mouseDownHit, Point mouseDownLocation);
        public event RightClickHandler RightClick;

        /// <summary>
        /// IDs from column 0 of the rows last recorded as selected; ReselectRows makes the grid's
        /// selection match this list.
        /// </summary>
        private List<ulong> selectedIDs = new List<ulong>();

        /// <summary>
        /// One-shot permission: when set, the next selection change is recorded instead of undone,
        /// and OnSelectionChanged clears it again.
        /// </summary>
        private bool allowSelectionUpdate = false;
        private bool isDragging = false;
        /// <summary>
        /// Set while ReselectRows changes Selected, so the SelectionChanged events that causes are
        /// not recorded or reverted.
        /// </summary>
        private bool isReselecting = false;

        private DataGridView.HitTestInfo mouseDownHit;
        private Point mouseDownLocation;
        #endregion 

        public CustomDGV()
        {
            InitializeComponent();
            // The bar starts shown but disabled; the two handlers below keep it that way until the
            // rows need scrolling.
            VerticalScrollBar.Enabled = false;
            VerticalScrollBar.Visible = true;
            // Mono's grid hides the bar again on each layout, so showing it there again never
            // settles and starves the window's painting.
            if (Type.GetType("Mono.Runtime") == null)
                VerticalScrollBar.VisibleChanged += new EventHandler(VerticalScrollBar_VisibleChanged);
            VerticalScrollBar.EnabledChanged += new EventHandler(VerticalScrollBar_EnabledChanged);
            //set up double buffering
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        void VerticalScrollBar_EnabledChanged(object sender, EventArgs e)
        {
            // Enabling is only let stand when the rows overflow. It counts visible rows plus the
            // new row and compares their height at the template row height with the area below the
            // headers: 10 rows × 22 px = 220 ≤ 300 − 23 = 277, so the bar is disabled again.
            if (VerticalScrollBar.Enabled)
            {
                if (this.Rows.Count == 0)
                {
                    VerticalScrollBar.Enabled = false;
                    return;
                }
                DataGridViewRow[] rows = new DataGridViewRow[this.Rows.Count];
                this.Rows.CopyTo(rows, 0);

                int visibleRows = 0;
                foreach (DataGridViewRow row in rows)
                {
                    if (row.IsNewRow || row.Visible)
                    {
                        visibleRows++;
                    }
                }

                if (visibleRows * this.RowTemplate.Height <= this.Height - this.ColumnHeadersHeight)
                {
                    VerticalScrollBar.Enabled = false;
                }
            }
        }

        void VerticalScrollBar_VisibleChanged(object sender, EventArgs e)
        {
            if (!VerticalScrollBar.Visible)
            {
                // Whenever the grid hides the bar it is shown again, disabled, at the grid height
                // less two pixels, the same size CustomDGV_SizeChanged gives it.
                VerticalScrollBar.Visible = true;
                VerticalScrollBar.Enabled = false;
                VerticalScrollBar.Size = new Size(VerticalScrollBar.Width, this.Height - 2);
            } 
        }

        protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
        {
            // Both the error dialog and the rethrow are suppressed, but DataError still reaches
            // handlers through the base call.
            displayErrorDialogIfNoHandler = false;
            e.ThrowException = false;
            base.OnDataError(displayErrorDialogIfNoHandler, e);
        }

        //so that you can't have a color selected if the row is colored gray (disabled)
        protected override void SetSelectedRowCore(int rowIndex, bool selected)
        {
            // A gray row that is not selected is never passed to the base, so it cannot become
            // selected; a gray row that is already selected can still be deselected.
            if (this.Rows[rowIndex].DefaultCellStyle.BackColor != Color.Gray || (this.Rows[rowIndex].DefaultCellStyle.BackColor == Color.Gray && this.Rows[rowIndex].Selected))
            {
                base.SetSelectedRowCore(rowIndex, selected);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Mono's grid deselects the rows it removes while it is disposed, and ReselectRows
            // would then read rows that have lost their data, so nothing stays selected.
            selectedIDs.Clear();
            ClearSelection();
            // Unhooks both scroll bar handlers before the base disposes the grid.
            VerticalScrollBar.VisibleChanged -= new EventHandler(VerticalScrollBar_VisibleChanged);
            VerticalScrollBar.EnabledChanged -= new EventHandler(VerticalScrollBar_EnabledChanged);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.MouseDown event.
        /// </summary>
        /// <param name="e">A System.Windows.Forms.MouseEventArgs that contains the event data.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            //Store the MouseDown event details for later
            Point cursorLocation = this.PointToClient(Cursor.Position);
            // The hit is taken from the cursor position rather than e.Location; it is kept for
            // OnMouseUp and the RightClick event.
            DataGridView.HitTestInfo hit = this.HitTest(cursorLocation.X, cursorLocation.Y);
            this.mouseDownLocation = cursorLocation;
            this.mouseDownHit = hit;

            if (hit.RowIndex < 0)
            {
                if (hit.Type == DataGridViewHitTestType.ColumnHeader)
                {
                    //Allow the default operation with no further processing here
                    base.OnMouseDown(e);
                    return;
                }
                else
                {
                    // A press outside any row, other than on a column header, forgets the
                    // remembered selection as well as clearing the grid's.
                    selectedIDs.Clear();
                    this.ClearSelection();
                }
            }
            else
            {
                // Gray rows get no permission, so a selection change caused by pressing on one is
                // undone by ReselectRows in OnSelectionChanged.
                if (Rows[hit.RowIndex].DefaultCellStyle.BackColor != Color.Gray)
                {
                    allowSelectionUpdate = true;
                    if (e.Button == MouseButtons.Left)
                    {
                        isDragging = true;
                    }
                    else if (e.Button == MouseButtons.Right)
                    {
                        if (!Rows[hit.RowIndex].Selected)
                        {
                            // Right-clicking an unselected row makes column 1 of it current, which
                            // may select it. If it does not, the row is selected directly with the
                            // flag set again, because the change caused by setting CurrentCell has
                            // already cleared it.
                            this.CurrentCell = this[1, hit.RowIndex];
                            if (!Rows[hit.RowIndex].Selected)
                            {
                                allowSelectionUpdate = true;
                                Rows[hit.RowIndex].Selected = true;
                            }
                        }
                    }
                }
            }
            //Perform the default operation
            base.OnMouseDown(e);
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            int keyValue = e.KeyValue;
            Keys keyMods = e.Modifiers;
            if (keyMods == Keys.None || keyMods == Keys.Shift || keyMods == Keys.Control)
            {
                // Only these keys, with no modifier, Shift or Ctrl (Ctrl only with A), may change
                // the remembered selection.
                if (keyValue == (int)Keys.PageUp || keyValue == (int)Keys.PageDown || keyValue == (int)Keys.Up || keyValue == (int)Keys.Down || (keyMods == Keys.Control && keyValue == (int)Keys.A))
                {
                    // The next selection change the key causes is recorded rather than undone.
                    allowSelectionUpdate = true;
                }
            }

            //Perform the default operation
            base.OnKeyDown(e);
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            // Changes made by ReselectRows itself are passed straight through.
            if (isReselecting)
            {
                base.OnSelectionChanged(e);
                return;
            }

            // A flagged or dragging change is recorded; any other change is reverted to the
            // remembered IDs.
            if (allowSelectionUpdate || isDragging)
            {
                UpdateSelectedRows();
            }
            else
            {
                ReselectRows();
            }

            // The permission covers only a single change.
            allowSelectionUpdate = false;

            base.OnSelectionChanged(e);
        }

        protected override void OnSorted(EventArgs e)
        {
            // Sorting moves rows, so selection is restored by ID before handlers of Sorted run and
            // again after them, which replaces any selection change they make.
            ReselectRows();

            base.OnSorted(e);

            ReselectRows();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // With no recorded mouse down, the grid's own mouse-up handling and the MouseUp event
            // are skipped.
            if (mouseDownHit == null)
            {
                return;
            }

            if (CurrentCell != null)
            {
                // While a cell is being edited, the up event only ends a left-button drag and is
                // otherwise left to the base, without raising RightClick.
                if (CurrentCell.IsInEditMode)
                {
                    // A drag ends with the left button all the same.
                    if (e.Button == MouseButtons.Left)
                        isDragging = false;
                    base.OnMouseUp(e);
                    return;
                }
            }

            // Clears any permission left over from a press that caused no selection change.
            allowSelectionUpdate = false;

            if (e.Button == MouseButtons.Left)
            {
                isDragging = false;
            }
            else if (e.Button == MouseButtons.Right)
            {
                OnRightClick(e);
            }

            base.OnMouseUp(e);
        }
        protected void OnRightClick(MouseEventArgs e)
        {
            if (RightClick != null)
            {
                RightClick(this, e, mouseDownHit, mouseDownLocation);
            }
        }

        /// <summary>
        /// Gray back color is the disabled marker checked by OnMouseDown and SetSelectedRowCore; a
        /// row that is already selected stays selected.
        /// </summary>
        public void ToggleRow(DataGridViewRow row, bool enabled)
        {
            row.DefaultCellStyle.BackColor = enabled ? Color.White : Color.Gray;
            row.DefaultCellStyle.ForeColor = enabled ? Color.Black : Color.LightGray;
        }

        public void SetRowVisibility(DataGridViewRow row, bool visible)
        {
            // Before the current row is hidden, the current cell moves to the next row if that row
            // is visible and selected, otherwise to the previous row under the same test,
            // otherwise to none. Hiding index 3 with row 4 visible and selected moves it to row 4.
            if (!visible && row == CurrentRow)
            {
                if (Rows.Count == 1)
                {
                    CurrentCell = null;
                }
                else
                {
                    int newRowIndex = row.Index + 1;
                    if (!(newRowIndex < Rows.Count && Rows[newRowIndex].Visible && Rows[newRowIndex].Selected))
                    {
                        newRowIndex = row.Index - 1;
                        if (!(newRowIndex >= 0 && Rows[newRowIndex].Visible && Rows[newRowIndex].Selected))
                        {
                            CurrentCell = null;
                            newRowIndex = -1;
                        }
                    }

                    if (newRowIndex >= 0)
                    {
                        CurrentCell = this[1, newRowIndex];
                    }
                }
            }
            else if (visible && row.Visible && row.Selected && CurrentCell == null)
            {
                //Selected rows are not being recognized as being selected when selected via masked select.
                //To counteract this, if the CurrentCell is null and we're trying to select a row, the current cell will be set.
                CurrentCell = row.Cells[1];
            }

            row.Visible = visible;

            // A hidden row is deselected with the flag set, so its ID drops out of the remembered
            // list.
            if (!row.Visible && row.Selected)
            {
                allowSelectionUpdate = true;
                row.Selected = false;
            }
        }

        public void UpdateSelectedRows()
        {
            // Expects DataSource to be a BindingSource and column 0 to hold a ulong ID, because
            // the casts throw otherwise; list change notifications are off while the list is
            // rebuilt.
            if (this.DataSource == null)
            {
                return;
            }
            ((BindingSource)DataSource).RaiseListChangedEvents = false;
            selectedIDs.Clear();
            foreach (DataGridViewRow row in SelectedRows)
            {
                selectedIDs.Add((ulong)row.Cells[0].Value);
            }
            ((BindingSource)DataSource).RaiseListChangedEvents = true;
        }

        public void ReselectRows()
        {
            if (this.DataSource == null)
            {
                return;
            }
            isReselecting = true;
            ((BindingSource)DataSource).RaiseListChangedEvents = false;
            foreach (DataGridViewRow row in this.Rows)
            {
                // Rows past the source's item count or without a bound item are left as they are;
                // every other row is selected exactly when it is visible and its ID is remembered.
                if (row != null && row.Index > -1 && row.Index < ((BindingSource)DataSource).Count && row.DataBoundItem != null)
                {
                    row.Selected = (row.Index < Rows.Count && row.Visible && selectedIDs.Contains((ulong)row.Cells[0].Value));
                }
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

        private void CustomDGV_SizeChanged(object sender, System.EventArgs e)
        {
            // Pins the 17 px bar one pixel inside the right, top and bottom edges.
            VerticalScrollBar.Location = new Point(this.Width - 18, 1);
            VerticalScrollBar.Size = new Size(17, this.Height - 2);
        }
    }
}
