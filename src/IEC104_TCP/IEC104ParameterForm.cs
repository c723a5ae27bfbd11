/*
 * A modal dialog for editing six integer link parameters (K, W, t0 to t3) and the TLS certificate
 * settings. The caller sets the properties before showing the dialog and reads them back after it
 * returns OK. For each certificate row, the text box Text holds the chosen path and its Tag holds
 * the file's contents. The four browse buttons share one handler, which finds its text box through
 * the button's Tag. The checkbox handlers enable or disable the dependent rows, and Load runs them
 * once so the rows match the values set beforehand.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace IxsaNor.IEC104_TCP
{
	public class IEC104ParameterForm : Form
	{
		private System.ComponentModel.IContainer components;
		private TableLayoutPanel tableLayoutPanel1;
		private TableLayoutPanel tableLayoutPanel2;
		private Button buttonCancel;
		private Button buttonOK;
		private TableLayoutPanel tableLayoutPanel3;
		private Label label1;
		private Label label2;
		private Label label3;
		private Label label4;
		private Label label5;
		private Label label6;
		private TextBox textBoxK;
		private TextBox textBoxW;
		private TextBox textBoxt0;
		private TextBox textBoxt1;
		private TextBox textBoxt2;
		private TextBox textBoxt3;
		private Label label7;
		private Label label8;
		private Label label9;
		private Label label10;
		private Label label11;
		private Label label12;
		private Label label13;
		private TextBox textBoxRoot;
		private TextBox textBoxClientCA;
		private TextBox textBoxClientKey;
		private TextBox textBoxClientKeyPassword;
		private TextBox textBoxServerCA;
		private CheckBox checkBoxSSl;
		private CheckBox checkBoxVerify;
		private Button buttonRoot;
		private Button buttonClientCA;
		private Button buttonClientKey;
		private Button buttonServerCA;

		public IEC104ParameterForm()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			
			this.StartPosition = FormStartPosition.CenterParent;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowIcon = false;
			// With no control box there is no title-bar close button, so the dialog can only be
			// left through OK or Cancel.
			this.ControlBox = false;
			this.ShowInTaskbar = false;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			
			// Cancel closes the dialog through its DialogResult alone, while OK goes through
			// ButtonOKClick.
			this.buttonCancel.DialogResult = DialogResult.Cancel;

			// Each button's Tag points at its text box, which lets one click handler serve all
			// four rows.
			this.buttonRoot.Tag = this.textBoxRoot;
			this.buttonServerCA.Tag = this.textBoxServerCA;
			this.buttonClientCA.Tag = this.textBoxClientCA;
			this.buttonClientKey.Tag = this.textBoxClientKey;
			
			this.buttonRoot.Click += ButtonOpenFileClick;
			this.buttonServerCA.Click += ButtonOpenFileClick;
			this.buttonClientCA.Click += ButtonOpenFileClick;
			this.buttonClientKey.Click += ButtonOpenFileClick;
			
			this.textBoxW.KeyPress += textBox_KeyPress;
			this.textBoxK.KeyPress += textBox_KeyPress;
			this.textBoxt0.KeyPress += textBox_KeyPress;
			this.textBoxt1.KeyPress += textBox_KeyPress;
			this.textBoxt2.KeyPress += textBox_KeyPress;
			this.textBoxt3.KeyPress += textBox_KeyPress;
			
			// CheckedChanged fires only when the state actually changes. Setting enableTLS to
			// false on a fresh form would leave every row enabled without these calls at Load.
			this.Load += (sender,e)=>{CheckBoxSSlCheckedChanged(this.checkBoxSSl, EventArgs.Empty);};
			this.Load += (sender,e)=>{CheckBoxVerifyCheckedChanged(this.checkBoxVerify, EventArgs.Empty);};
		}
		
		/// <summary>
		/// The path goes into Text, and the whole file is read as a string into the text box's Tag.
		/// Cancelling the file dialog leaves both unchanged. If the read throws, Text already shows
		/// the new path.
		/// </summary>
		protected void ButtonOpenFileClick(object sender, EventArgs e)
		{
			var b = sender as Button;
			var t = b.Tag as TextBox;
			var o = new OpenFileDialog();
			o.Filter = "证书 (*.pem *.key *.crt)|*.pem;*.key;*.crt";
			o.Title = "选择文件";
			if(o.ShowDialog() == DialogResult.OK)
			{
				var s = o.FileName;
				t.Text = s;
				var data = File.ReadAllText(s);
				t.Tag = data;
			}
		}
		
		/// <summary>
		/// Only digits and control keys such as Backspace get through, so a minus sign can't be
		/// typed, but the box can still be left empty.
		/// </summary>
		private void textBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (!Char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
			{
				e.Handled = true;
			}
		}
		
		/// <summary>
		/// The getter parses the text on each read. An empty box throws FormatException, and more
		/// than ten digits, such as 99999999999, throws OverflowException.
		/// </summary>
		public int K
		{
			set { textBoxK.Text = value.ToString(); }
			get { return Convert.ToInt32(textBoxK.Text);  }
		}
		
		public int W
		{
			set { textBoxW.Text = value.ToString(); }
			get { return Convert.ToInt32(textBoxW.Text);  }
		}
		public int t0
		{
			set { textBoxt0.Text = value.ToString(); }
			get { return Convert.ToInt32(textBoxt0.Text);  }
		}
		public int t1
		{
			set { textBoxt1.Text = value.ToString(); }
			get { return Convert.ToInt32(textBoxt1.Text);  }
		}
		public int t2
		{
			set { textBoxt2.Text = value.ToString(); }
			get { return Convert.ToInt32(textBoxt2.Text);  }
		}
		public int t3
		{
			set { textBoxt3.Text = value.ToString(); }
			get { return Convert.ToInt32(textBoxt3.Text);  }
		}
		
		
		/// <summary>
		/// Setting this raises CheckedChanged when the value differs, which updates the enabled
		/// state of the TLS rows.
		/// </summary>
		public bool enableTLS
		{
			set { this.checkBoxSSl.Checked = value; }
			get { return this.checkBoxSSl.Checked; }
		}
		public bool isVerifyServerCrt
		{
			set { this.checkBoxVerify.Checked = value; }
			get { return this.checkBoxVerify.Checked; }
		}
		
		/// <summary>
		/// The getter returns the loaded file contents, not the path, and returns an empty string
		/// when nothing has been loaded. The setter touches only Tag, so restoring the displayed
		/// path also needs rootCAPath.
		/// </summary>
		public string rootCA
		{
			set { this.textBoxRoot.Tag = value; }
			get {
				if(this.textBoxRoot.Tag!=null)
				{
					return this.textBoxRoot.Tag as string;
				}
				else
				{
					return "";
				}
			}
		}
		
		public string clientCA
		{
			set { this.textBoxClientCA.Tag = value; }
			get {
				if(this.textBoxClientCA.Tag!=null)
				{
					return this.textBoxClientCA.Tag as string;
				}
				else
				{
					return "";
				}
			}
		}
		public string clientKey
		{
			set { this.textBoxClientKey.Tag = value; }
			get {
				if(this.textBoxClientKey.Tag!=null)
				{
					return this.textBoxClientKey.Tag as string;
				}
				else
				{
					return "";
				}
			}
		}
		
		public string clientKeyPassword
		{
			set { this.textBoxClientKeyPassword.Text = value; }
			get { return this.textBoxClientKeyPassword.Text; }
		}
		public string serverCA
		{
			set { this.textBoxServerCA.Tag = value; }
			get {
				if(this.textBoxServerCA.Tag!=null)
				{
					return this.textBoxServerCA.Tag as string;
				}
				else
				{
					return "";
				}
			}
		}
		
		/// <summary>
		/// This setter only changes the shown path; the file is not read again, so rootCA keeps
		/// whatever was loaded or set before.
		/// </summary>
		public string rootCAPath
		{
			set { this.textBoxRoot.Text = value; }
			get { return this.textBoxRoot.Text; }
		}
		
		public string clientCAPath
		{
			set { this.textBoxClientCA.Text = value; }
			get { return this.textBoxClientCA.Text; }
		}
		public string clientKeyPath
		{
			set { this.textBoxClientKey.Text = value; }
			get { return this.textBoxClientKey.Text; }
		}
		public string serverCAPath
		{
			set { this.textBoxServerCA.Text = value; }
			get { return this.textBoxServerCA.Text; }
		}

		/// <summary>
		/// The method reads the state from the sender, which is checkBoxSSl both from its event and
		/// from the Load call. It then runs the verify handler, because the server row depends on
		/// both checkboxes.
		/// </summary>
		void CheckBoxSSlCheckedChanged(object sender, EventArgs e)
		{
			var cb = sender as CheckBox;
			this.buttonRoot.Enabled = cb.Checked;
			this.buttonClientCA.Enabled = cb.Checked;
			this.buttonClientKey.Enabled = cb.Checked;
			this.textBoxRoot.Enabled = cb.Checked;
			this.textBoxClientCA.Enabled = cb.Checked;
			this.textBoxClientKey.Enabled = cb.Checked;
			this.textBoxClientKeyPassword.Enabled = cb.Checked;
			this.checkBoxVerify.Enabled = cb.Checked;
			
			this.CheckBoxVerifyCheckedChanged(sender,e);
		}
		
		/// <summary>
		/// The server-certificate row is enabled only when both boxes are checked. For example, TLS
		/// on with verify off leaves it disabled. The sender is ignored.
		/// </summary>
		void CheckBoxVerifyCheckedChanged(object sender, EventArgs e)
		{
			this.buttonServerCA.Enabled = this.checkBoxSSl.Checked && this.checkBoxVerify.Checked;
			this.textBoxServerCA.Enabled = this.checkBoxSSl.Checked && this.checkBoxVerify.Checked;
		}
		
		/// <summary>
		/// Setting DialogResult before Close makes ShowDialog return OK to the caller.
		/// </summary>
		void ButtonOKClick(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			tableLayoutPanel1 = new TableLayoutPanel();
			tableLayoutPanel2 = new TableLayoutPanel();
			buttonCancel = new Button();
			buttonOK = new Button();
			tableLayoutPanel3 = new TableLayoutPanel();
			label1 = new Label();
			label2 = new Label();
			label3 = new Label();
			label4 = new Label();
			label5 = new Label();
			label6 = new Label();
			textBoxK = new TextBox();
			textBoxW = new TextBox();
			textBoxt0 = new TextBox();
			textBoxt1 = new TextBox();
			textBoxt2 = new TextBox();
			textBoxt3 = new TextBox();
			label7 = new Label();
			label8 = new Label();
			label9 = new Label();
			label10 = new Label();
			label11 = new Label();
			label12 = new Label();
			label13 = new Label();
			textBoxRoot = new TextBox();
			textBoxClientCA = new TextBox();
			textBoxClientKey = new TextBox();
			textBoxClientKeyPassword = new TextBox();
			textBoxServerCA = new TextBox();
			checkBoxSSl = new CheckBox();
			checkBoxVerify = new CheckBox();
			buttonRoot = new Button();
			buttonClientCA = new Button();
			buttonClientKey = new Button();
			buttonServerCA = new Button();
			tableLayoutPanel1.SuspendLayout();
			tableLayoutPanel2.SuspendLayout();
			tableLayoutPanel3.SuspendLayout();
			SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			tableLayoutPanel1.ColumnCount = 3;
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
			tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 1, 2);
			tableLayoutPanel1.Controls.Add(tableLayoutPanel3, 1, 1);
			tableLayoutPanel1.Dock = DockStyle.Fill;
			tableLayoutPanel1.Location = new Point(0, 0);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.RowCount = 5;
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 52F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			tableLayoutPanel1.Size = new Size(507, 465);
			tableLayoutPanel1.TabIndex = 1;
			// 
			// tableLayoutPanel2
			// 
			tableLayoutPanel2.ColumnCount = 4;
			tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 16.66667F));
			tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
			tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
			tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 16.66667F));
			tableLayoutPanel2.Controls.Add(buttonCancel, 2, 0);
			tableLayoutPanel2.Controls.Add(buttonOK, 1, 0);
			tableLayoutPanel2.Dock = DockStyle.Fill;
			tableLayoutPanel2.Location = new Point(20, 353);
			tableLayoutPanel2.Margin = new Padding(0);
			tableLayoutPanel2.Name = "tableLayoutPanel2";
			tableLayoutPanel2.RowCount = 1;
			tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tableLayoutPanel2.Size = new Size(467, 52);
			tableLayoutPanel2.TabIndex = 4;
			// 
			// buttonCancel
			// 
			buttonCancel.Anchor = AnchorStyles.None;
			buttonCancel.Font = new Font("宋体", 14F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			buttonCancel.Location = new Point(269, 9);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new Size(80, 34);
			buttonCancel.TabIndex = 4;
			buttonCancel.Text = "取消";
			buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonOK
			// 
			buttonOK.Anchor = AnchorStyles.None;
			buttonOK.Font = new Font("宋体", 14F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			buttonOK.Location = new Point(114, 9);
			buttonOK.Name = "buttonOK";
			buttonOK.Size = new Size(80, 34);
			buttonOK.TabIndex = 3;
			buttonOK.Text = "确定";
			buttonOK.UseVisualStyleBackColor = true;
			buttonOK.Click += ButtonOKClick;
			// 
			// tableLayoutPanel3
			// 
			tableLayoutPanel3.ColumnCount = 6;
			tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
			tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
			tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
			tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
			tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
			tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 127F));
			tableLayoutPanel3.Controls.Add(label1, 0, 0);
			tableLayoutPanel3.Controls.Add(label2, 2, 0);
			tableLayoutPanel3.Controls.Add(label3, 0, 1);
			tableLayoutPanel3.Controls.Add(label4, 2, 1);
			tableLayoutPanel3.Controls.Add(label5, 0, 2);
			tableLayoutPanel3.Controls.Add(label6, 2, 2);
			tableLayoutPanel3.Controls.Add(textBoxK, 1, 0);
			tableLayoutPanel3.Controls.Add(textBoxW, 3, 0);
			tableLayoutPanel3.Controls.Add(textBoxt0, 1, 1);
			tableLayoutPanel3.Controls.Add(textBoxt1, 3, 1);
			tableLayoutPanel3.Controls.Add(textBoxt2, 1, 2);
			tableLayoutPanel3.Controls.Add(textBoxt3, 3, 2);
			tableLayoutPanel3.Controls.Add(label7, 0, 3);
			tableLayoutPanel3.Controls.Add(label8, 0, 4);
			tableLayoutPanel3.Controls.Add(label9, 0, 5);
			tableLayoutPanel3.Controls.Add(label10, 0, 6);
			tableLayoutPanel3.Controls.Add(label11, 0, 7);
			tableLayoutPanel3.Controls.Add(label12, 0, 8);
			tableLayoutPanel3.Controls.Add(label13, 0, 9);
			tableLayoutPanel3.Controls.Add(textBoxRoot, 1, 4);
			tableLayoutPanel3.Controls.Add(textBoxClientCA, 1, 5);
			tableLayoutPanel3.Controls.Add(textBoxClientKey, 1, 6);
			tableLayoutPanel3.Controls.Add(textBoxClientKeyPassword, 1, 7);
			tableLayoutPanel3.Controls.Add(textBoxServerCA, 1, 9);
			tableLayoutPanel3.Controls.Add(checkBoxSSl, 1, 3);
			tableLayoutPanel3.Controls.Add(checkBoxVerify, 1, 8);
			tableLayoutPanel3.Controls.Add(buttonRoot, 4, 4);
			tableLayoutPanel3.Controls.Add(buttonClientCA, 4, 5);
			tableLayoutPanel3.Controls.Add(buttonClientKey, 4, 6);
			tableLayoutPanel3.Controls.Add(buttonServerCA, 4, 9);
			tableLayoutPanel3.Dock = DockStyle.Fill;
			tableLayoutPanel3.Location = new Point(20, 20);
			tableLayoutPanel3.Margin = new Padding(0);
			tableLayoutPanel3.Name = "tableLayoutPanel3";
			tableLayoutPanel3.RowCount = 12;
			tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
			tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
			tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
			tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
			tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
			tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
			tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
			tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
			tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
			tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
			tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
			tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
			tableLayoutPanel3.Size = new Size(467, 333);
			tableLayoutPanel3.TabIndex = 5;
			// 
			// label1
			// 
			label1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			label1.Location = new Point(3, 3);
			label1.Name = "label1";
			label1.Size = new Size(94, 23);
			label1.TabIndex = 0;
			label1.Text = "K";
			label1.TextAlign = ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			label2.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			label2.Location = new Point(203, 3);
			label2.Name = "label2";
			label2.Size = new Size(74, 23);
			label2.TabIndex = 1;
			label2.Text = "W";
			label2.TextAlign = ContentAlignment.MiddleRight;
			// 
			// label3
			// 
			label3.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			label3.Location = new Point(3, 33);
			label3.Name = "label3";
			label3.Size = new Size(94, 23);
			label3.TabIndex = 2;
			label3.Text = "t0";
			label3.TextAlign = ContentAlignment.MiddleRight;
			// 
			// label4
			// 
			label4.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			label4.Location = new Point(203, 33);
			label4.Name = "label4";
			label4.Size = new Size(74, 23);
			label4.TabIndex = 3;
			label4.Text = "t1";
			label4.TextAlign = ContentAlignment.MiddleRight;
			// 
			// label5
			// 
			label5.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			label5.Location = new Point(3, 63);
			label5.Name = "label5";
			label5.Size = new Size(94, 23);
			label5.TabIndex = 4;
			label5.Text = "t2";
			label5.TextAlign = ContentAlignment.MiddleRight;
			// 
			// label6
			// 
			label6.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			label6.Location = new Point(203, 63);
			label6.Name = "label6";
			label6.Size = new Size(74, 23);
			label6.TabIndex = 5;
			label6.Text = "t3";
			label6.TextAlign = ContentAlignment.MiddleRight;
			// 
			// textBoxK
			// 
			textBoxK.Location = new Point(103, 3);
			textBoxK.Name = "textBoxK";
			textBoxK.Size = new Size(94, 21);
			textBoxK.TabIndex = 6;
			// 
			// textBoxW
			// 
			textBoxW.Location = new Point(283, 3);
			textBoxW.Name = "textBoxW";
			textBoxW.Size = new Size(94, 21);
			textBoxW.TabIndex = 7;
			// 
			// textBoxt0
			// 
			textBoxt0.Location = new Point(103, 33);
			textBoxt0.Name = "textBoxt0";
			textBoxt0.Size = new Size(94, 21);
			textBoxt0.TabIndex = 8;
			// 
			// textBoxt1
			// 
			textBoxt1.Location = new Point(283, 33);
			textBoxt1.Name = "textBoxt1";
			textBoxt1.Size = new Size(94, 21);
			textBoxt1.TabIndex = 9;
			// 
			// textBoxt2
			// 
			textBoxt2.Location = new Point(103, 63);
			textBoxt2.Name = "textBoxt2";
			textBoxt2.Size = new Size(94, 21);
			textBoxt2.TabIndex = 10;
			// 
			// textBoxt3
			// 
			textBoxt3.Location = new Point(283, 63);
			textBoxt3.Name = "textBoxt3";
			textBoxt3.Size = new Size(94, 21);
			textBoxt3.TabIndex = 11;
			// 
			// label7
			// 
			label7.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			label7.Location = new Point(3, 93);
			label7.Name = "label7";
			label7.Size = new Size(94, 23);
			label7.TabIndex = 12;
			label7.Text = "TLS加密";
			label7.TextAlign = ContentAlignment.MiddleRight;
			// 
			// label8
			// 
			label8.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			label8.Location = new Point(3, 123);
			label8.Name = "label8";
			label8.Size = new Size(94, 23);
			label8.TabIndex = 13;
			label8.Text = "根证书";
			label8.TextAlign = ContentAlignment.MiddleRight;
			// 
			// label9
			// 
			label9.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			label9.Location = new Point(3, 153);
			label9.Name = "label9";
			label9.Size = new Size(94, 23);
			label9.TabIndex = 14;
			label9.Text = "客户端证书";
			label9.TextAlign = ContentAlignment.MiddleRight;
			// 
			// label10
			// 
			label10.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			label10.Location = new Point(3, 183);
			label10.Name = "label10";
			label10.Size = new Size(94, 23);
			label10.TabIndex = 15;
			label10.Text = "客户端密钥";
			label10.TextAlign = ContentAlignment.MiddleRight;
			// 
			// label11
			// 
			label11.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			label11.Location = new Point(3, 213);
			label11.Name = "label11";
			label11.Size = new Size(94, 23);
			label11.TabIndex = 16;
			label11.Text = "客户端密钥密码";
			label11.TextAlign = ContentAlignment.MiddleRight;
			// 
			// label12
			// 
			label12.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			label12.Location = new Point(3, 243);
			label12.Name = "label12";
			label12.Size = new Size(94, 23);
			label12.TabIndex = 17;
			label12.Text = "验证服务器证书";
			label12.TextAlign = ContentAlignment.MiddleRight;
			// 
			// label13
			// 
			label13.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			label13.Location = new Point(3, 273);
			label13.Name = "label13";
			label13.Size = new Size(94, 23);
			label13.TabIndex = 18;
			label13.Text = "服务器证书";
			label13.TextAlign = ContentAlignment.MiddleRight;
			// 
			// textBoxRoot
			// 
			textBoxRoot.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			tableLayoutPanel3.SetColumnSpan(textBoxRoot, 3);
			textBoxRoot.Location = new Point(103, 124);
			textBoxRoot.Name = "textBoxRoot";
			textBoxRoot.Size = new Size(274, 21);
			textBoxRoot.TabIndex = 19;
			// 
			// textBoxClientCA
			// 
			textBoxClientCA.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			tableLayoutPanel3.SetColumnSpan(textBoxClientCA, 3);
			textBoxClientCA.Location = new Point(103, 154);
			textBoxClientCA.Name = "textBoxClientCA";
			textBoxClientCA.Size = new Size(274, 21);
			textBoxClientCA.TabIndex = 20;
			// 
			// textBoxClientKey
			// 
			textBoxClientKey.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			tableLayoutPanel3.SetColumnSpan(textBoxClientKey, 3);
			textBoxClientKey.Location = new Point(103, 184);
			textBoxClientKey.Name = "textBoxClientKey";
			textBoxClientKey.Size = new Size(274, 21);
			textBoxClientKey.TabIndex = 21;
			// 
			// textBoxClientKeyPassword
			// 
			textBoxClientKeyPassword.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			tableLayoutPanel3.SetColumnSpan(textBoxClientKeyPassword, 3);
			textBoxClientKeyPassword.Location = new Point(103, 214);
			textBoxClientKeyPassword.Name = "textBoxClientKeyPassword";
			textBoxClientKeyPassword.Size = new Size(274, 21);
			textBoxClientKeyPassword.TabIndex = 22;
			// 
			// textBoxServerCA
			// 
			textBoxServerCA.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			tableLayoutPanel3.SetColumnSpan(textBoxServerCA, 3);
			textBoxServerCA.Location = new Point(103, 274);
			textBoxServerCA.Name = "textBoxServerCA";
			textBoxServerCA.Size = new Size(274, 21);
			textBoxServerCA.TabIndex = 23;
			// 
			// checkBoxSSl
			// 
			checkBoxSSl.Location = new Point(103, 93);
			checkBoxSSl.Name = "checkBoxSSl";
			checkBoxSSl.Size = new Size(94, 24);
			checkBoxSSl.TabIndex = 24;
			checkBoxSSl.UseVisualStyleBackColor = true;
			checkBoxSSl.CheckedChanged += CheckBoxSSlCheckedChanged;
			// 
			// checkBoxVerify
			// 
			checkBoxVerify.Location = new Point(103, 243);
			checkBoxVerify.Name = "checkBoxVerify";
			checkBoxVerify.Size = new Size(94, 24);
			checkBoxVerify.TabIndex = 25;
			checkBoxVerify.UseVisualStyleBackColor = true;
			checkBoxVerify.CheckedChanged += CheckBoxVerifyCheckedChanged;
			// 
			// buttonRoot
			// 
			buttonRoot.Location = new Point(383, 123);
			buttonRoot.Name = "buttonRoot";
			buttonRoot.Size = new Size(74, 23);
			buttonRoot.TabIndex = 26;
			buttonRoot.Text = "📁选则文件";
			buttonRoot.UseVisualStyleBackColor = true;
			// 
			// buttonClientCA
			// 
			buttonClientCA.Location = new Point(383, 153);
			buttonClientCA.Name = "buttonClientCA";
			buttonClientCA.Size = new Size(74, 23);
			buttonClientCA.TabIndex = 27;
			buttonClientCA.Text = "📁选则文件";
			buttonClientCA.UseVisualStyleBackColor = true;
			// 
			// buttonClientKey
			// 
			buttonClientKey.Location = new Point(383, 183);
			buttonClientKey.Name = "buttonClientKey";
			buttonClientKey.Size = new Size(74, 23);
			buttonClientKey.TabIndex = 28;
			buttonClientKey.Text = "📁选则文件";
			buttonClientKey.UseVisualStyleBackColor = true;
			// 
			// buttonServerCA
			// 
			buttonServerCA.Location = new Point(383, 273);
			buttonServerCA.Name = "buttonServerCA";
			buttonServerCA.Size = new Size(74, 23);
			buttonServerCA.TabIndex = 30;
			buttonServerCA.Text = "📁选则文件";
			buttonServerCA.UseVisualStyleBackColor = true;
			// 
			// IEC104ParameterForm
			// 
			AutoScaleDimensions = new SizeF(6F, 12F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(507, 465);
			Controls.Add(tableLayoutPanel1);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "IEC104ParameterForm";
			Text = "参数设置";
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel2.ResumeLayout(false);
			tableLayoutPanel3.ResumeLayout(false);
			tableLayoutPanel3.PerformLayout();
			ResumeLayout(false);
		}
	}
}
