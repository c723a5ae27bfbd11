using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxsaNor
{
	partial class CANET_410
	{
		private System.ComponentModel.IContainer components = null;
		private ComboBox comboBox_CANET410Chan4Group6Type;
		private TextBox textBox_CANET410Chan4Group6StartIP;
		private TextBox textBox_CANET410Chan4Group6StopIP;
		private TextBox textBox_CANET410Chan4Group6Port;
		private TextBox textBox_CANET410Chan4Group6sPort;
		
		public CANET_410()
		{
			InitializeComponent();
		}
		
		private void InitializeComponent()
		{
			this.comboBox_CANET410Chan4Group6Type = new ComboBox();
			this.textBox_CANET410Chan4Group6StartIP = new TextBox();
			this.textBox_CANET410Chan4Group6StopIP = new TextBox();
			this.textBox_CANET410Chan4Group6Port = new TextBox();
			this.textBox_CANET410Chan4Group6sPort = new TextBox();
			this.SuspendLayout();
			// 
			// comboBox_CANET410Chan4Group6Type
			// 
			this.comboBox_CANET410Chan4Group6Type.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBox_CANET410Chan4Group6Type.Items.AddRange(new object[] {
				"以太网客户端",
				"TCP服务器",
				"UDP"});
			this.comboBox_CANET410Chan4Group6Type.Location = new Point(12, 12);
			this.comboBox_CANET410Chan4Group6Type.Name = "comboBox_CANET410Chan4Group6Type";
			this.comboBox_CANET410Chan4Group6Type.Size = new Size(200, 20);
			this.comboBox_CANET410Chan4Group6Type.TabIndex = 0;
			this.comboBox_CANET410Chan4Group6Type.SelectedIndexChanged += new EventHandler(this.ComboBox_CANET410Chan4Group6TypeSelectedIndexChanged);
			// 
			// textBox_CANET410Chan4Group6StartIP
			// 
			this.textBox_CANET410Chan4Group6StartIP.Location = new Point(12, 42);
			this.textBox_CANET410Chan4Group6StartIP.Name = "textBox_CANET410Chan4Group6StartIP";
			this.textBox_CANET410Chan4Group6StartIP.Size = new Size(200, 21);
			this.textBox_CANET410Chan4Group6StartIP.TabIndex = 1;
			// 
			// textBox_CANET410Chan4Group6StopIP
			// 
			this.textBox_CANET410Chan4Group6StopIP.Location = new Point(12, 72);
			this.textBox_CANET410Chan4Group6StopIP.Name = "textBox_CANET410Chan4Group6StopIP";
			this.textBox_CANET410Chan4Group6StopIP.Size = new Size(200, 21);
			this.textBox_CANET410Chan4Group6StopIP.TabIndex = 2;
			// 
			// textBox_CANET410Chan4Group6Port
			// 
			this.textBox_CANET410Chan4Group6Port.Location = new Point(12, 102);
			this.textBox_CANET410Chan4Group6Port.Name = "textBox_CANET410Chan4Group6Port";
			this.textBox_CANET410Chan4Group6Port.Size = new Size(200, 21);
			this.textBox_CANET410Chan4Group6Port.TabIndex = 3;
			// 
			// textBox_CANET410Chan4Group6sPort
			// 
			this.textBox_CANET410Chan4Group6sPort.Location = new Point(12, 132);
			this.textBox_CANET410Chan4Group6sPort.Name = "textBox_CANET410Chan4Group6sPort";
			this.textBox_CANET410Chan4Group6sPort.Size = new Size(200, 21);
			this.textBox_CANET410Chan4Group6sPort.TabIndex = 4;
			// 
			// CANET_410
			// 
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(224, 166);
			this.Controls.Add(this.comboBox_CANET410Chan4Group6Type);
			this.Controls.Add(this.textBox_CANET410Chan4Group6StartIP);
			this.Controls.Add(this.textBox_CANET410Chan4Group6StopIP);
			this.Controls.Add(this.textBox_CANET410Chan4Group6Port);
			this.Controls.Add(this.textBox_CANET410Chan4Group6sPort);
			this.Name = "CANET_410";
			this.Text = "CANET_410";
			this.Load += new EventHandler(this.MainFormLoad);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
