/*
 * A WinForms panel that shows only a bold title label; it implements IConfigFlush, but its
 * LoadConfig and Flush bodies are empty, so it reads and writes no TcpConfig values.
 */
using System.ComponentModel;
using System.Windows.Forms;
using IxsaNor.ModbusGateway.Config;
using IxsaNor.ModbusGateway.Model;

namespace IxsaNor.ModbusGateway.UserControls
{
    [System.ComponentModel.DesignerCategory("Code")]
    public class UserControlTcp : UserControl, IConfigFlush
    {
        private IContainer components = null;
        private Label labelTitle;
        public UserControlTcp()
        {
            InitializeComponent();
        }

        public void LoadConfig(TcpConfig tcp)
        {
        }

        public void Flush()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            labelTitle = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // labelTitle
            // 
            labelTitle.AutoSize = true;
            labelTitle.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold);
            labelTitle.Location = new System.Drawing.Point(10, 10);
            labelTitle.Name = "labelTitle";
            labelTitle.Size = new System.Drawing.Size(69, 16);
            labelTitle.TabIndex = 0;
            labelTitle.Text = "TCP配置";
            // 
            // UserControlTcp
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(labelTitle);
            Name = "UserControlTcp";
            Size = new System.Drawing.Size(450, 400);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
