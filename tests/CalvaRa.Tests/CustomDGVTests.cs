/*
 * Checks that a row switched off with ToggleRow does not take the selection, and that the selected
 * record keeps the selection through a sort. A three-row table is bound through a BindingSource,
 * rows are clicked by their display index with Click, and Selected reads the selection back as
 * sorted Id values, so the asserts compare records rather than row positions.
 */
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CalvaRa.Tests
{
    public class CustomDGVTests
    {
        [Fact]
        public void AGreyRowIsNotSelectedAndTheSelectionComesBackAfterASort()
        {
            Ui.Run(() =>
            {
                // Mono's grid keeps stale rows selected after a sort and fails when it is disposed,
                // so the form is only hidden.
                Form form = new Form();
                {
                    CustomDGV grid = new CustomDGV { Dock = DockStyle.Fill, SelectionMode = DataGridViewSelectionMode.FullRowSelect, AllowUserToAddRows = false };
                    form.Controls.Add(grid);
                    DataTable table = new DataTable();
                    table.Columns.Add("Id", typeof(ulong));
                    table.Columns.Add("Name", typeof(string));
                    table.Rows.Add(1ul, "b");
                    table.Rows.Add(2ul, "c");
                    table.Rows.Add(3ul, "a");
                    grid.DataSource = new BindingSource { DataSource = table };
                    form.Show();
                    try
                    {
                    // Before the sort the rows are in table order, so Rows[1] is Id 2 (name c),
                    // and a click on row 2 selects Id 3.
                    grid.ToggleRow(grid.Rows[1], false);

                    Click(grid, 2);
                    Assert.Equal(new ulong[] { 3 }, Selected(grid));
                    Click(grid, 1);
                    Assert.Equal(new ulong[] { 3 }, Selected(grid));

                    // Sorting column 1 by name turns b, c, a into a (Id 3), b (Id 1), c (Id 2), so
                    // the selected Id 3 must end up at index 0.
                    grid.Sort(grid.Columns[1], ListSortDirection.Ascending);
                    Assert.Equal(new ulong[] { 3 }, Selected(grid));
                    Assert.Equal(0, grid.SelectedRows[0].Index);
                    }
                    finally
                    {
                        form.Hide();
                    }
                }
            });
        }

        /// <summary>
        /// A left click on the row (or, with row -1, on the column's header), with the pointer
        /// really there (the grid reads it).
        /// </summary>
        internal static void Click(DataGridView grid, int row, int column = 1)
        {
            // A cell that is not displayed gives an empty rectangle, and the click would then land
            // 5 pixels into the grid's top-left corner.
            System.Drawing.Rectangle cell = grid.GetCellDisplayRectangle(column, row, false);
            System.Drawing.Point point = new System.Drawing.Point(cell.X + 5, cell.Y + 5);
            Cursor.Position = grid.PointToScreen(point);
            Ui.Call(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
            Ui.Call(grid, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
            Ui.Call(grid, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
        }

        private static ulong[] Selected(CustomDGV grid)
        {
            // Column 0 holds the ulong Id, so the cast matches the table's column type, and
            // ordering by Id makes the result independent of the display order.
            return grid.Rows.Cast<DataGridViewRow>().Where(r => r.Selected).Select(r => (ulong)r.Cells[0].Value).OrderBy(id => id).ToArray();
        }
    }
}
