using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace IxsaNor.CustomView
{
    /// <summary>
    /// Details list whose cells can hold controls (combo boxes, text boxes, delete buttons). A
    /// control given to AddControlToSubItem is laid over its cell, less ControlPadding on every
    /// side, each time the list paints, so it follows scrolling, column resizing and sorting. Once
    /// its row has left the list (Items.Remove, Items.Clear) the control is removed and disposed.
    /// </summary>
    public class EXListView : ListView
    {
        private const int WM_PAINT = 0x000F;

        private static readonly bool isMono = Type.GetType("Mono.Runtime") != null;

        // Each hosted control, and whether its row has been seen in Items yet. A control is added
        // before its subitem joins a row, so only one whose row was seen and is gone is dropped.
        private readonly Dictionary<Control, bool> hostedControls = new Dictionary<Control, bool>();

        // Mono only: the inner controls that paint the rows and the column headers.
        private readonly Control itemArea = null;
        private readonly Control headerArea = null;

        private int controlPadding = 4;
        private bool sortEnable = true;
        private int sortColumn = -1;
        private SortOrder sortOrder = SortOrder.None;

        public EXListView()
        {
            if (isMono)
            {
                // Mono's ListView paints its rows in an inner child control that covers the whole
                // list and is raised above the list's other children at every layout, so a control
                // added to the ListView itself stays behind it. The cell controls become children
                // of that inner control instead, and are laid out after it paints.
                BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
                itemArea = typeof(ListView).GetField("item_control", flags).GetValue(this) as Control;
                headerArea = typeof(ListView).GetField("header_control", flags).GetValue(this) as Control;
                itemArea.Paint += itemAreaPaint;
            }
        }

        /// <summary>
        /// Space in pixels left between a cell's edges and its control.
        /// </summary>
        public int ControlPadding
        {
            get
            {
                return controlPadding;
            }
            set
            {
                controlPadding = value;
                layoutControls();
            }
        }

        /// <summary>
        /// Whether a click on a column header sorts the rows by that column, ascending and then
        /// descending on the next click.
        /// </summary>
        public bool SortEnable
        {
            get
            {
                return sortEnable;
            }
            set
            {
                sortEnable = value;
            }
        }

        /// <summary>
        /// Puts control in subItem's cell. Call it before the subitem is added to its row; the
        /// control is shown once the row is in the list and the list paints.
        /// </summary>
        public void AddControlToSubItem(Control control, EXControlListViewSubItem subItem)
        {
            subItem.MyControl = control;
            control.Visible = false;
            hostedControls[control] = false;
            controlHost().Controls.Add(control);
        }

        private Control controlHost()
        {
            return itemArea != null ? itemArea : this;
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            // In Details view the cells are drawn one by one in OnDrawSubItem; a default drawn
            // item would skip those calls.
            e.DrawDefault = View != View.Details;
            base.OnDrawItem(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            // Every cell, check boxes included, draws as usual; a cell's control covers it.
            e.DrawDefault = true;
            base.OnDrawSubItem(e);
        }

        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            if (sortEnable)
            {
                sortOrder = (e.Column == sortColumn && sortOrder == SortOrder.Ascending) ? SortOrder.Descending : SortOrder.Ascending;
                sortColumn = e.Column;
                ListViewItemSorter = new CellComparer(sortColumn, sortOrder);
            }
            base.OnColumnClick(e);
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // Scrolling, resizing and removing rows all repaint the native list.
            if (m.Msg == WM_PAINT && !isMono)
            {
                layoutControls();
            }
        }

        private void itemAreaPaint(object sender, PaintEventArgs e)
        {
            layoutControls();
        }

        /// <summary>
        /// Lays every hosted control over its cell, hides those whose cell is out of sight, and
        /// removes those whose row has left the list.
        /// </summary>
        private void layoutControls()
        {
            if (!IsHandleCreated || View != View.Details)
            {
                return;
            }
            Control host = controlHost();
            // Rows above this line are scrolled under the column headers.
            int top = 0;
            if (isMono)
            {
                top = headerArea.Visible ? headerArea.Bottom : 0;
            }
            else if (TopItem != null)
            {
                top = TopItem.Bounds.Top;
            }
            HashSet<Control> inList = new HashSet<Control>();
            foreach (ListViewItem item in Items)
            {
                for (int i = 0; i < item.SubItems.Count; i++)
                {
                    EXControlListViewSubItem subItem = item.SubItems[i] as EXControlListViewSubItem;
                    if (subItem == null || subItem.MyControl == null || !hostedControls.ContainsKey(subItem.MyControl))
                    {
                        continue;
                    }
                    Control control = subItem.MyControl;
                    inList.Add(control);
                    hostedControls[control] = true;
                    if (i >= Columns.Count)
                    {
                        control.Visible = false;
                        continue;
                    }
                    Rectangle cell = subItem.Bounds;
                    // The first subitem's bounds span the whole row.
                    if (i == 0)
                    {
                        cell.Width = Columns[0].Width;
                    }
                    if (cell.Top < top)
                    {
                        control.Visible = false;
                        continue;
                    }
                    if (host != this)
                    {
                        cell.Offset(-host.Left, -host.Top);
                    }
                    cell.Inflate(-controlPadding, -controlPadding);
                    control.Bounds = cell;
                    control.Visible = true;
                }
            }
            List<Control> gone = new List<Control>();
            foreach (KeyValuePair<Control, bool> pair in hostedControls)
            {
                if (pair.Value && !inList.Contains(pair.Key))
                {
                    gone.Add(pair.Key);
                }
            }
            foreach (Control control in gone)
            {
                hostedControls.Remove(control);
                host.Controls.Remove(control);
                control.Dispose();
            }
        }

        /// <summary>
        /// Orders rows by one column's text; a cell holding a control gives the control's text.
        /// </summary>
        private class CellComparer : IComparer
        {
            private readonly int column;
            private readonly SortOrder order;

            public CellComparer(int column, SortOrder order)
            {
                this.column = column;
                this.order = order;
            }

            public int Compare(object x, object y)
            {
                int result = string.Compare(cellText((ListViewItem)x), cellText((ListViewItem)y), StringComparison.CurrentCulture);
                return order == SortOrder.Descending ? -result : result;
            }

            private string cellText(ListViewItem item)
            {
                if (column >= item.SubItems.Count)
                {
                    return "";
                }
                EXControlListViewSubItem subItem = item.SubItems[column] as EXControlListViewSubItem;
                if (subItem != null && subItem.MyControl != null)
                {
                    return subItem.MyControl.Text;
                }
                return item.SubItems[column].Text;
            }
        }
    }
}
