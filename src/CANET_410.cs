/*
 * A Windows Forms dialog part for one channel group: picking a connection type in the combo box
 * enables only the address and port boxes that type uses, and disposal releases the designer
 * components.
 */
using System;
using System.Windows.Forms;

namespace IxsaNor
{
	public partial class CANET_410 : Form
	{
		void MainFormLoad(object sender, EventArgs e)
		{
			
		}
		
		/// <summary>
		/// Only indices 0, 1 and 2 are handled; any other index, such as -1 with no selection,
		/// leaves every box as it was.
		/// </summary>
		void ComboBox_CANET410Chan4Group6TypeSelectedIndexChanged(object sender, EventArgs e)
		{
			// 以太网客户端
			if(comboBox_CANET410Chan4Group6Type.SelectedIndex == 0)
			{
				// Index 0 disables all four boxes.
				textBox_CANET410Chan4Group6StartIP.Enabled = false;
				textBox_CANET410Chan4Group6StopIP.Enabled = false;
				textBox_CANET410Chan4Group6Port.Enabled = false;
				textBox_CANET410Chan4Group6sPort.Enabled = false;
			}
			// TCP服务器
			else if(comboBox_CANET410Chan4Group6Type.SelectedIndex == 1)
			{
				textBox_CANET410Chan4Group6StartIP.Enabled = true;
				textBox_CANET410Chan4Group6StopIP.Enabled = true;
				textBox_CANET410Chan4Group6Port.Enabled = true;
				textBox_CANET410Chan4Group6sPort.Enabled = false;
			}
			// UDP
			else if(comboBox_CANET410Chan4Group6Type.SelectedIndex == 2)
			{
				textBox_CANET410Chan4Group6StartIP.Enabled = true;
				textBox_CANET410Chan4Group6StopIP.Enabled = false;
				textBox_CANET410Chan4Group6Port.Enabled = true;
				textBox_CANET410Chan4Group6sPort.Enabled = true;
			}
		}
		
		protected override void Dispose(bool disposing)
		{
			// components can be null, so it is disposed only when present; base.Dispose runs
			// either way.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
