/*
 * ColumnHeader with constructors that set header text, and optionally width, in one call.
 */
using System.Windows.Forms;

namespace IxsaNor.CustomView
{
    public class EXColumnHeader : ColumnHeader
    {
        public EXColumnHeader()
        {

        }
        public EXColumnHeader(string text)
        {
            this.Text = text;
        }
        public EXColumnHeader(string text, int width)
        {
            this.Text = text;
            this.Width = width;
        }
    }
}
