/*
 * Tab control that paints its own tabs and lets a page be closed from a small red box on the
 * selected tab. OnDrawItem fills, outlines and labels each tab, and adds the close box only to the
 * selected one. OnMouseDown checks a left press against the close-box area of every tab, removes
 * the matching page, reselects a nearby tab and raises CloseTabPage. OnSelectedIndexChanged
 * records when the selection last changed, and OnMouseDown ignores presses within 100 ms of that
 * moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace IxsaNor.CustomView
{
    public class CloseableTabControl : TabControl
    {
        private const int closeButtonMargin = 4; // 关闭按钮的边距
        private const int closeButtonSize = 10; // 关闭按钮的大小
        /// <summary>
        /// Backing delegate for CloseTabPage; it stays null while no handler is attached.
        /// </summary>
        private EventHandler onCloseTabPage = null;
        /// <summary>
        /// Index that was selected when the current press began, read before any page is removed.
        /// </summary>
        int selectIndex = 0;

        DateTime selectChangeTime = DateTime.Now;

        public CloseableTabControl()
        {
            // Owner drawing is what makes the control call OnDrawItem for each tab.
            this.DrawMode = TabDrawMode.OwnerDrawFixed;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);

            // 获取标签页的矩形区域
            Rectangle tabRect = this.GetTabRect(e.Index);

            // 检查是否被选中
            bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;

            // 绘制背景
            using (Brush backgroundColor = new SolidBrush(selected ? Color.LightBlue : this.BackColor))
            {
                e.Graphics.FillRectangle(backgroundColor, tabRect);
            }

            //绘制边框
            Color color = selected ? Color.Black : Color.White;
            // Width and height are reduced by one so the outline stays inside the tab rectangle.
            e.Graphics.DrawRectangle(new Pen(color), tabRect.X, tabRect.Y, tabRect.Width - 1, tabRect.Height - 1);


            // 绘制标签文本
            e.Graphics.DrawString(this.TabPages[e.Index].Text, this.Font, Brushes.Black, new PointF(tabRect.X + closeButtonMargin, tabRect.Y + 2));

            // 如果是选中的标签，绘制关闭按钮
            if (selected)
            {
                // The box sits in the top-right corner: for a tab spanning x 0 to 100 it covers x
                // 86 to 96 and starts 4 pixels below the top. OnMouseDown rebuilds the same
                // rectangle, so both must change together.
                Rectangle closeButtonRect = new Rectangle(tabRect.Right - closeButtonSize - closeButtonMargin, tabRect.Top + closeButtonMargin, closeButtonSize, closeButtonSize);
                e.Graphics.FillRectangle(Brushes.Red, closeButtonRect);
                e.Graphics.DrawRectangle(Pens.Black, closeButtonRect);
                // 绘制'x'
                e.Graphics.DrawLine(Pens.White, closeButtonRect.Left + 2, closeButtonRect.Top + 2, closeButtonRect.Right - 2, closeButtonRect.Bottom - 2);
                e.Graphics.DrawLine(Pens.White, closeButtonRect.Left + 2, closeButtonRect.Bottom - 2, closeButtonRect.Right - 2, closeButtonRect.Top + 2);
            }
        }

        public event EventHandler CloseTabPage
        {
            add
            {
                onCloseTabPage += value;
            }
            remove
            {
                onCloseTabPage -= value;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if(e.Button != MouseButtons.Left)
            {
                return;
            }

            if (Math.Abs((DateTime.Now - selectChangeTime).TotalMilliseconds) < 100)
            {
                return;
            }

            selectIndex = this.SelectedIndex;

            // 检查是否点击了关闭按钮
            for (int i = 0; i < this.TabPages.Count; i++)
            {
                var tabRect = this.GetTabRect(i);
                var closeButtonRect = new Rectangle(tabRect.Right - closeButtonSize - closeButtonMargin, tabRect.Top + closeButtonMargin, closeButtonSize, closeButtonSize);
                if (closeButtonRect.Contains(e.Location))
                {
                    this.TabPages.Remove(this.TabPages[i]);
                    // Keeps the earlier index if it still exists, otherwise the last page: closing
                    // page 2 of 3 gives min(2, 1) = 1, and closing the only page gives -1.
                    this.SelectedIndex = Math.Min(selectIndex, this.TabPages.Count - 1);
                    if(onCloseTabPage != null) 
                    {
                        // The event arguments carry no page, so handlers learn only that some page
                        // was closed.
                        onCloseTabPage(this, new EventArgs());
                    }
                    break;
                }
            }
        }
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            // Timestamp read by the 100 ms guard in OnMouseDown.
            selectChangeTime = DateTime.Now;
        }
    }
}
