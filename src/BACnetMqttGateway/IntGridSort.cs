/*
 * Sorts a DataGridView's rows by the integer value of one column rather than its text, and shows a
 * matching arrow in that column's header. The caller keeps the direction flag and passes back what
 * SortByIntColumn returns, so repeated clicks alternate direction.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace IxsaNor.BACnetMqttGateway
{
    /// <summary>
    /// 数值列排序工具 - 让DataGridView的数值列按数字大小排序，而不是按文本字符串排序
    /// </summary>
    /// <remarks>
    /// 用法：_sortAsc = IntGridSort.SortByIntColumn(grid, e.ColumnIndex, _sortAsc);
    /// 说明：该列的 SortMode 需设为 Programmatic。
    /// </remarks>
    public static class IntGridSort
    {
        /// <summary>
        /// Reads the cell anew on every comparison; the column and direction are fixed for one
        /// sort.
        /// </summary>
        private class Comparer : IComparer
        {
            private readonly int _colIndex;
            private readonly bool _ascending;

            public Comparer(int colIndex, bool ascending)
            {
                _colIndex = colIndex;
                _ascending = ascending;
            }

            public int Compare(object x, object y)
            {
                int ix = parseInt((DataGridViewRow)x);
                int iy = parseInt((DataGridViewRow)y);
                int cmp = ix.CompareTo(iy);
                return _ascending ? cmp : -cmp;
            }

            private int parseInt(DataGridViewRow r)
            {
                object v = r.Cells[_colIndex].Value;
                int n;
                if (v != null && int.TryParse(v.ToString(), out n)) return n;
                // So blank or non-numeric cells sort after every number when ascending and before
                // them when descending. "9" comes before "10" here, unlike in text order.
                return int.MaxValue;   // 非数值按最大值处理
            }
        }

        /// <summary>
        /// 按指定列做数值排序（升序/降序）
        /// </summary>
        /// <returns>下一次应使用的顺序（便于连续点击轮换）</returns>
        public static bool SortByIntColumn(DataGridView grid, int colIndex, bool ascending)
        {
            // DataGridView.Sort with a comparer hands whole rows to Compare, which is why the
            // casts to DataGridViewRow hold.
            grid.Sort(new Comparer(colIndex, ascending));
            // 在列头显示升/降序小三角，否则 Programmatic 排序时列头没有反馈
            grid.Columns[colIndex].HeaderCell.SortGlyphDirection = ascending ? SortOrder.Ascending : SortOrder.Descending;
            return !ascending;   // 下次反向排
        }
    }
}
