/*
 * Drives EXListView the way the forms use it, with combo, text box and label controls hosted in
 * subitem cells, and checks the result on screen. Each test builds a shown form with newList and
 * adds rows with addRow. It then waits until overCell finds each control over its cell, and only
 * after that reads screen pixels through screen, centre and inked. The pixel checks show the
 * controls are painted above the list, not just positioned there. The tests also cover events,
 * deletion, scrolling, column resizing, Clear and sorting.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IxsaNor.CustomView;
using Xunit;

namespace GatewayTools.Tests
{
    public class CustomViewTests
    {
        /// <summary>
        /// Padding given to the list as ControlPadding. overCell shrinks each cell by this much on
        /// every side, so a 110-pixel column holds a 102-pixel control.
        /// </summary>
        const int Pad = 4;

        /// <summary>A shown form holding a list set up the way the callers set theirs up.</summary>
        static EXListView newList(Size size)
        {
            var form = new Form { ClientSize = size, StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) };
            var list = new EXListView { Dock = DockStyle.Fill, OwnerDraw = true, FullRowSelect = true, ControlPadding = Pad, SortEnable = false, CheckBoxes = true, View = View.Details };
            list.Columns.Add(new EXColumnHeader("序号", 60));
            list.Columns.Add(new EXColumnHeader("地址区", 110));
            list.Columns.Add(new EXColumnHeader("地址", 90));
            list.Columns.Add(new EXColumnHeader("地址区间", 110));
            list.Columns.Add(new EXColumnHeader("删除", 60));
            // A 28-pixel-high image list sets every row to 28 pixels, leaving room for a hosted
            // combo box.
            list.SmallImageList = new ImageList { ImageSize = new Size(1, 28) };
            form.Controls.Add(list);
            form.Show();
            return list;
        }

        /// <summary>One row as the callers build it: the controls go to AddControlToSubItem before their subitems join the row.</summary>
        static EXListViewItem addRow(EXListView list, string address)
        {
            list.BeginUpdate();
            var item = new EXListViewItem(list.Items.Count.ToString()) { Checked = true };
            var areaSub = new EXControlListViewSubItem();
            // Each control's Tag holds its row; the delete label's handler uses it to find the
            // item to remove.
            var area = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Tag = item };
            area.Items.AddRange(new object[] { "DB", "M" });
            list.AddControlToSubItem(area, areaSub);
            var addrSub = new EXControlListViewSubItem();
            var addr = new TextBox { Text = address, BackColor = Color.Yellow, Tag = item };
            list.AddControlToSubItem(addr, addrSub);
            var deleteSub = new EXControlListViewSubItem();
            var delete = new Label { Text = "X", BackColor = Color.Red, Tag = item };
            // The sender's Tag is cast back to the row, so the click removes whichever row the
            // label belongs to, even after other rows have moved.
            delete.Click += (s, e) => list.Items.Remove((EXListViewItem)((Control)s).Tag);
            list.AddControlToSubItem(delete, deleteSub);
            item.SubItems.Add(areaSub);
            item.SubItems.Add(addrSub);
            // Column 3 stays a plain text subitem, giving inked a cell that only the list itself
            // draws.
            item.SubItems.Add(new ListViewItem.ListViewSubItem(item, "[" + address + "]"));
            item.SubItems.Add(deleteSub);
            list.Items.Add(item);
            list.EndUpdate();
            return item;
        }

        static Control cellControl(ListViewItem item, int column)
        {
            return ((EXControlListViewSubItem)item.SubItems[column]).MyControl;
        }

        /// <summary>The control is shown on screen exactly over its cell, less the padding.</summary>
        static bool overCell(EXListView list, ListViewItem item, int column)
        {
            Control c = cellControl(item, column);
            if (c.IsDisposed || !c.Visible || c.Parent == null) return false;
            // Both rectangles are taken to screen coordinates because the control's parent need
            // not be the list.
            Rectangle cell = list.RectangleToScreen(item.SubItems[column].Bounds);
            cell.Inflate(-Pad, -Pad);
            Rectangle shown = c.Parent.RectangleToScreen(c.Bounds);
            // A combo box keeps its own height.
            return shown.Location == cell.Location && shown.Width == cell.Width && (c is ComboBox || shown.Height == cell.Height);
        }

        /// <summary>
        /// Copies the pixels actually on screen, so a control that is covered or not yet painted
        /// shows whatever is drawn there instead of its own colour.
        /// </summary>
        static Bitmap screen(Control c, Rectangle clientRect)
        {
            var bmp = new Bitmap(clientRect.Width, clientRect.Height);
            using (Graphics g = Graphics.FromImage(bmp))
                g.CopyFromScreen(c.PointToScreen(clientRect.Location), Point.Empty, clientRect.Size);
            return bmp;
        }

        static Color centre(Control c)
        {
            using (Bitmap bmp = screen(c, new Rectangle(c.Width / 2, c.Height / 2, 1, 1))) return bmp.GetPixel(0, 0);
        }

        /// <summary>Whether something dark (text, a check box) is drawn in the list's cell.</summary>
        static bool inked(EXListView list, Rectangle cell)
        {
            // Any pixel with brightness under 0.4 counts as ink. The light background and the
            // yellow and red controls (brightness 0.5) stay above it.
            using (Bitmap bmp = screen(list, cell))
                return Enumerable.Range(0, bmp.Width).Any(x => Enumerable.Range(0, bmp.Height).Any(y => bmp.GetPixel(x, y).GetBrightness() < 0.4f));
        }

        [Fact]
        public void RowControlsShowOverTheirCellsAndKeepTheirEvents()
        {
            Ui.Run(() =>
            {
                EXListView list = newList(new Size(460, 200));
                var rows = new[] { addRow(list, "10"), addRow(list, "20"), addRow(list, "30") };
                // Placement is checked only for columns 1, 2 and 4, the ones holding controls.
                // WaitFor repeats the check while the list lays them out.
                Assert.True(Ui.WaitFor(() => rows.All(r => overCell(list, r, 1) && overCell(list, r, 2) && overCell(list, r, 4))));
                // A condition that never holds turns WaitFor into a pause, so painting can finish
                // before pixels are read.
                Ui.WaitFor(() => false, 300);

                // The controls are seen, not hidden behind the list.
                Assert.Equal(Color.Yellow.ToArgb(), centre(cellControl(rows[1], 2)).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), centre(cellControl(rows[2], 4)).ToArgb());
                // Cells without a control and the check boxes still draw.
                Assert.True(inked(list, rows[0].SubItems[3].Bounds));
                // The check box sits at the row's left edge, so the first 20 pixels of row 0 must
                // hold dark ink.
                Rectangle first = rows[0].Bounds;
                Assert.True(inked(list, new Rectangle(first.X, first.Y, 20, first.Height)));

                var combo = (ComboBox)cellControl(rows[0], 1);
                int changes = 0;
                combo.SelectedIndexChanged += (s, e) => changes++;
                // A SelectedIndex set from code must reach a handler on the hosted combo exactly
                // once. The same combo is then found again through list.Items.
                combo.SelectedIndex = 1;
                Assert.Equal(1, changes);
                Assert.Equal("M", ((ComboBox)cellControl(list.Items[0], 1)).Text);

                // The delete label's own click removes its row; the row below moves up with its controls.
                Control delete = cellControl(rows[1], 4);
                // Calls the label's own OnClick, which raises Click and runs the handler attached
                // in addRow.
                Ui.Call(delete, "OnClick", EventArgs.Empty);
                Assert.Equal(2, list.Items.Count);
                Assert.True(Ui.WaitFor(() => delete.IsDisposed && overCell(list, rows[2], 2)));
                // With row 1 gone, row 2's address cell must begin where row 0's ends.
                Assert.Equal(rows[2].SubItems[2].Bounds.Top, rows[0].SubItems[2].Bounds.Bottom);
                list.FindForm().Close();
            });
        }

        [Fact]
        public void ControlsFollowScrollingAndColumnWidthAndGoWithClear()
        {
            Ui.Run(() =>
            {
                EXListView list = newList(new Size(460, 160));
                // Twenty 28-pixel rows overflow the 160-pixel form, so the list scrolls.
                var rows = Enumerable.Range(0, 20).Select(i => addRow(list, i.ToString())).ToArray();
                Assert.True(Ui.WaitFor(() => overCell(list, rows[0], 2)));

                list.EnsureVisible(19);
                Assert.True(Ui.WaitFor(() => overCell(list, rows[19], 2) && overCell(list, rows[19], 4)));
                // Rows scrolled out above keep their controls out of sight, over the headers too.
                Assert.False(cellControl(rows[0], 2).Visible);
                Ui.WaitFor(() => false, 300);
                Assert.Equal(Color.Red.ToArgb(), centre(cellControl(rows[19], 4)).ToArgb());

                list.Columns[1].Width = 150;
                // Widening column 1 to 150 resizes its combo to 150 less the padding on both
                // sides, 142 pixels.
                Assert.True(Ui.WaitFor(() => overCell(list, rows[19], 2) && cellControl(rows[19], 1).Width == 150 - 2 * Pad));

                // The controls are collected first, because after Clear no rows remain to reach
                // them through.
                var controls = rows.SelectMany(r => new[] { cellControl(r, 1), cellControl(r, 2), cellControl(r, 4) }).ToList();
                list.Items.Clear();
                Assert.True(Ui.WaitFor(() => controls.All(c => c.IsDisposed && c.Parent == null)));
                list.FindForm().Close();
            });
        }

        [Fact]
        public void ColumnClickSortsOnlyWhenSortEnabled()
        {
            Ui.Run(() =>
            {
                EXListView list = newList(new Size(460, 200));
                var rows = new[] { addRow(list, "2"), addRow(list, "3"), addRow(list, "1") };
                // SortEnable is false, so a click on column 2 keeps the insertion order.
                Ui.Call(list, "OnColumnClick", new ColumnClickEventArgs(2));
                Assert.Equal(rows, list.Items.Cast<ListViewItem>().ToArray());

                // Sorted by the text box in the cell; the controls move with their rows.
                list.SortEnable = true;
                Ui.Call(list, "OnColumnClick", new ColumnClickEventArgs(2));
                // Sorting ascending by the text box texts "1", "2", "3" puts row 2 first. A second
                // click reverses the order.
                Assert.Equal(new[] { rows[2], rows[0], rows[1] }, list.Items.Cast<ListViewItem>().ToArray());
                Ui.Call(list, "OnColumnClick", new ColumnClickEventArgs(2));
                Assert.Equal(new[] { rows[1], rows[0], rows[2] }, list.Items.Cast<ListViewItem>().ToArray());
                // After sorting, each control must have followed its row to the row's new
                // position.
                Assert.True(Ui.WaitFor(() => rows.All(r => overCell(list, r, 2))));
                list.FindForm().Close();
            });
        }
    }
}
