using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxsaNor.IEC104_TCP
{
    /// <summary>
    /// 导入数据点：列出各设备的数据点，勾选的点在确定后标记为 markSelected。
    /// </summary>
    public class ImportDataForm : Form
    {
        /// <summary>
        /// Must be set before the form loads; a null list, or a null dataPoints, throws in Load.
        /// </summary>
        public List<DeviceProperty> devicePropertys;

        private IContainer components;
        private ListView listViewPoints;
        private ColumnHeader columnHeaderDevice;
        private ColumnHeader columnHeaderName;
        private ColumnHeader columnHeaderType;
        private ColumnHeader columnHeaderAddress;
        private FlowLayoutPanel panelBottom;
        private Button buttonOk;
        private Button buttonCancel;

        public ImportDataForm()
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
        }

        private void ImportDataForm_Load(object sender, EventArgs e)
        {
            // Clearing first keeps a repeated Load from duplicating rows.
            listViewPoints.Items.Clear();
            foreach (DeviceProperty device in devicePropertys)
            {
                foreach (DataPointProperty dp in device.dataPoints)
                {
                    ListViewItem item = new ListViewItem(new[] { device.name, dp.name, dp.dataType, dp.address });
                    item.Checked = dp.markSelected;
                    // The row keeps the point itself, so OK edits the caller's objects in place.
                    item.Tag = dp;
                    listViewPoints.Items.Add(item);
                }
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Every row is written back, so unticking clears markSelected. Cancel writes nothing.
            foreach (ListViewItem item in listViewPoints.Items)
            {
                ((DataPointProperty)item.Tag).markSelected = item.Checked;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            listViewPoints = new ListView();
            columnHeaderDevice = new ColumnHeader();
            columnHeaderName = new ColumnHeader();
            columnHeaderType = new ColumnHeader();
            columnHeaderAddress = new ColumnHeader();
            panelBottom = new FlowLayoutPanel();
            buttonOk = new Button();
            buttonCancel = new Button();
            panelBottom.SuspendLayout();
            SuspendLayout();
            // listViewPoints
            listViewPoints.CheckBoxes = true;
            listViewPoints.Columns.AddRange(new ColumnHeader[] { columnHeaderDevice, columnHeaderName, columnHeaderType, columnHeaderAddress });
            listViewPoints.Dock = DockStyle.Fill;
            listViewPoints.FullRowSelect = true;
            listViewPoints.Name = "listViewPoints";
            listViewPoints.TabIndex = 0;
            listViewPoints.UseCompatibleStateImageBehavior = false;
            listViewPoints.View = View.Details;
            // columns
            columnHeaderDevice.Text = "设备名称";
            columnHeaderDevice.Width = 120;
            columnHeaderName.Text = "数据点名称";
            columnHeaderName.Width = 140;
            columnHeaderType.Text = "数据类型";
            columnHeaderType.Width = 80;
            columnHeaderAddress.Text = "地址";
            columnHeaderAddress.Width = 220;
            // panelBottom
            panelBottom.Controls.Add(buttonOk);
            panelBottom.Controls.Add(buttonCancel);
            panelBottom.Dock = DockStyle.Bottom;
            panelBottom.FlowDirection = FlowDirection.RightToLeft;
            panelBottom.Name = "panelBottom";
            panelBottom.Size = new Size(600, 35);
            panelBottom.TabIndex = 1;
            // buttonOk
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new Size(90, 28);
            buttonOk.TabIndex = 0;
            buttonOk.Text = "导入";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += buttonOk_Click;
            // buttonCancel
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(90, 28);
            buttonCancel.TabIndex = 1;
            buttonCancel.Text = "取消";
            buttonCancel.UseVisualStyleBackColor = true;
            // ImportDataForm
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            ClientSize = new Size(600, 400);
            Controls.Add(listViewPoints);
            Controls.Add(panelBottom);
            Name = "ImportDataForm";
            Text = "导入数据点";
            Load += ImportDataForm_Load;
            panelBottom.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
