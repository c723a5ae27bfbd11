using System.Windows.Forms;

namespace IxsaNor.CustomView
{
    /// <summary>
    /// Cell that holds a control. EXListView.AddControlToSubItem hands it the control, which the
    /// list then lays over the cell.
    /// </summary>
    public class EXControlListViewSubItem : ListViewItem.ListViewSubItem
    {
        Control _control = null;

        public EXControlListViewSubItem()
        {

        }

        /// <summary>
        /// The control given to AddControlToSubItem, or null before that.
        /// </summary>
        public Control MyControl
        {
            get
            {
                return _control;
            }
            internal set
            {
                _control = value;
            }
        }
    }
}
