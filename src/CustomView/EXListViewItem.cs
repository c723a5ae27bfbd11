using System.Windows.Forms;

namespace IxsaNor.CustomView
{
    /// <summary>
    /// Row of an EXListView; the text is the first column.
    /// </summary>
    public class EXListViewItem : ListViewItem
    {
        public EXListViewItem(string text)
        {
            this.Text = text;
        }
    }
}
