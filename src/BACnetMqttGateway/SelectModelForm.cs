/*
 * Modal picker over ProductCatalog.All that starts on ProductCatalog.Default. Each selection
 * change shows that model's description and enables OK only when a model is selected. OK, Enter or
 * a double-click stores the selected model in SelectedModel and closes with DialogResult.OK.
 * Cancel or Esc sets it to null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxsaNor.BACnetMqttGateway.Model;

namespace IxsaNor.BACnetMqttGateway
{
    /// <summary>
    /// 选择产品型号：列出 ProductCatalog.All，确定后 SelectedModel 为所选型号，取消时为 null。
    /// </summary>
    public class SelectModelForm : Form
    {
        public ProductModel SelectedModel { get; private set; }

        private IContainer components;
        private Label labelHint;
        private ListBox listBoxModels;
        private Label labelDescription;
        private FlowLayoutPanel panelBottom;
        private Button buttonOk;
        private Button buttonCancel;

        public SelectModelForm()
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            listBoxModels.Items.AddRange(ProductCatalog.All);
            // Setting the selection here raises SelectedIndexChanged, so the description and the
            // OK state are already set when the dialog opens.
            listBoxModels.SelectedItem = ProductCatalog.Default;
        }

        private void listBoxModels_SelectedIndexChanged(object sender, EventArgs e)
        {
            ProductModel m = listBoxModels.SelectedItem as ProductModel;
            labelDescription.Text = m != null ? m.Description : "";
            buttonOk.Enabled = m != null;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            SelectedModel = listBoxModels.SelectedItem as ProductModel;
            // Double-clicking with no model selected, or pressing Enter with none selected,
            // reaches here and leaves the dialog open.
            if (SelectedModel == null) return;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Clearing it means a caller that ignores DialogResult still sees no model after
            // Cancel.
            SelectedModel = null;
            DialogResult = DialogResult.Cancel;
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

        /// <summary>
        /// A double-click on the list reuses the OK handler. The list is added first, so it docks
        /// last and fills whatever the top hint and the bottom description and buttons leave free.
        /// </summary>
        private void InitializeComponent()
        {
            labelHint = new Label();
            listBoxModels = new ListBox();
            labelDescription = new Label();
            panelBottom = new FlowLayoutPanel();
            buttonOk = new Button();
            buttonCancel = new Button();
            panelBottom.SuspendLayout();
            SuspendLayout();
            // labelHint
            labelHint.Dock = DockStyle.Top;
            labelHint.Name = "labelHint";
            labelHint.Padding = new Padding(9, 4, 6, 2);
            labelHint.Size = new Size(480, 28);
            labelHint.TabIndex = 0;
            labelHint.Text = "请选择产品型号：";
            // listBoxModels
            listBoxModels.Dock = DockStyle.Fill;
            listBoxModels.IntegralHeight = false;
            listBoxModels.ItemHeight = 16;
            listBoxModels.Name = "listBoxModels";
            listBoxModels.TabIndex = 1;
            listBoxModels.SelectedIndexChanged += listBoxModels_SelectedIndexChanged;
            listBoxModels.DoubleClick += buttonOk_Click;
            // labelDescription
            labelDescription.Dock = DockStyle.Bottom;
            labelDescription.ForeColor = SystemColors.GrayText;
            labelDescription.Name = "labelDescription";
            labelDescription.Padding = new Padding(9, 4, 6, 2);
            labelDescription.Size = new Size(480, 48);
            labelDescription.TabIndex = 2;
            // panelBottom
            panelBottom.Controls.Add(buttonOk);
            panelBottom.Controls.Add(buttonCancel);
            panelBottom.Dock = DockStyle.Bottom;
            panelBottom.FlowDirection = FlowDirection.RightToLeft;
            panelBottom.Name = "panelBottom";
            panelBottom.Size = new Size(480, 35);
            panelBottom.TabIndex = 3;
            // buttonOk
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new Size(110, 30);
            buttonOk.TabIndex = 0;
            buttonOk.Text = "确定";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += buttonOk_Click;
            // buttonCancel
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(110, 30);
            buttonCancel.TabIndex = 1;
            buttonCancel.Text = "取消";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += buttonCancel_Click;
            // SelectModelForm
            AcceptButton = buttonOk;
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(480, 260);
            Controls.Add(listBoxModels);
            Controls.Add(labelDescription);
            Controls.Add(panelBottom);
            Controls.Add(labelHint);
            Font = new Font("宋体", 12F);
            Name = "SelectModelForm";
            Text = "选择产品型号";
            panelBottom.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
