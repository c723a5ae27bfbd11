/*
 * Column header that can also hold an editor control. Assigning that control, directly or through
 * a constructor, hides it and sets its Tag to the string "not_init".
 */
using System.Windows.Forms;

namespace IxsaNor.CustomView
{
    public class EXEditableColumnHeader : EXColumnHeader
    {
        Control _control = null;

        public EXEditableColumnHeader()
        {

        }
        public EXEditableColumnHeader(string text)
        {
            this.Text = text;
        }
        public EXEditableColumnHeader(string text, int width)
        {
            this.Text = text;
            this.Width = width;
        }
        public EXEditableColumnHeader(string text, Control control)
        {
            this.Text = text;
            this.MyControl = control;
        }
        public EXEditableColumnHeader(string text, Control control, int width)
        {
            this.Text = text;
            this.MyControl = control;
            this.Width = width;
        }

        public Control MyControl
        {
            get
            {
                return _control;
            }
            // Each assignment overwrites the control's own Visible and Tag values, so anything
            // stored in Tag beforehand is lost.
            set
            {
                _control = value;
                _control.Visible = false;
                _control.Tag = "not_init";
            }
        }
    }
}
