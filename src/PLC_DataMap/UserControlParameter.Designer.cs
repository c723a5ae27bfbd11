namespace IxsaNor.PLC_DataMap
{
	public class UserControlParameter : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TextBox tbStationNum;
		private System.Windows.Forms.Label lbStationNum;
		private System.Windows.Forms.Label lbnetNum;
		private System.Windows.Forms.TextBox tbnetNum;
		private System.Windows.Forms.Label lbremotenetNum;
		private System.Windows.Forms.TextBox tbremotenetNum;
		private System.Windows.Forms.Label lbGct;
		private System.Windows.Forms.TextBox tbGct;

		private System.Windows.Forms.Label lbModel;
		private System.Windows.Forms.ComboBox cbModel;

		private System.Windows.Forms.Label lbTSAP;
		private System.Windows.Forms.Label lbDSAP;
		private System.Windows.Forms.TextBox tbTSAP;
		private System.Windows.Forms.TextBox tbDSAP;

		private System.Windows.Forms.Label lbConType;
		private System.Windows.Forms.Label lbRock;
		private System.Windows.Forms.Label lbSlot;
		private System.Windows.Forms.TextBox tbConType;
		private System.Windows.Forms.TextBox tbRock;
		private System.Windows.Forms.TextBox tbSlot;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label_manufacturer;
		private System.Windows.Forms.ComboBox comboBoxProtocol;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
		private System.Windows.Forms.Panel panelCom;
		private System.Windows.Forms.Panel panelNet;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelCOM;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ComboBox comboBoxBaud;
		private System.Windows.Forms.ComboBox comboBoxDataBit;
		private System.Windows.Forms.ComboBox comboBoxStopBit;
		private System.Windows.Forms.ComboBox comboBoxParity;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelNet;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox textBoxPort;
		private System.Windows.Forms.TextBox textBoxIp;
		private System.Windows.Forms.NumericUpDown numericUpDownOuttime;
		private System.Windows.Forms.Panel panelMap;
		private AddrMapListView addrMapListView1;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.NumericUpDown numericUpDownPort;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Button buttonClear;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.NumericUpDown numericUpDownNetOuttime;

		public UserControlParameter()
		{
			InitializeComponent();
		}
		void UserControlParameterLoad(object sender, System.EventArgs e)
		{
			init();
		}
		void init()
		{
			if (inited)
			{
				return;
			}
			inited = true;
			plcAddrInfo = PLCAddress.getPLCAddressInfo(Manufacturer, Proctol);
			label_manufacturer.Text = Manufacturer;
			comboBoxProtocol.Items.Clear();
			comboBoxProtocol.Items.Add(Proctol);
			comboBoxProtocol.SelectedIndex = 0;
			comboBoxProtocol.Enabled = false;
			textBoxPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(textBox_KeyPress);
			addrMapListView1.setAddrInfo(plcAddrInfo.addrInfo);

			initUi();
			textBoxIp.TextChanged += ValidateIpTextBox;


			if (plcAddrInfo.addrInfo.Count == 0)
			{
				buttonAdd.Enabled = false;
				buttonClear.Enabled = false;
				return;
			}

			addrMapListView1.addRaw();
		}

		void initUi()
		{
			lbStationNum = new System.Windows.Forms.Label();
			tbStationNum = new System.Windows.Forms.TextBox();
			//
			// lbStationNum
			//
			lbStationNum.Anchor = System.Windows.Forms.AnchorStyles.Right;
			lbStationNum.Name = "lbStationNum";
			tbStationNum.Dock = System.Windows.Forms.DockStyle.Fill;

			lbStationNum.TabIndex = 1;
			lbStationNum.Text = "站号";
			lbStationNum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			lbModel = new System.Windows.Forms.Label();
			lbModel.Anchor = System.Windows.Forms.AnchorStyles.Right;
			lbModel.Name = "lbModel";
			lbModel.Size = new System.Drawing.Size(54, 23);
			lbModel.TabIndex = 1;
			lbModel.Text = "型号";
			lbModel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;


			tbStationNum.Name = "tbStationNum";
			tbStationNum.Size = new System.Drawing.Size(94, 21);
			tbStationNum.Dock = System.Windows.Forms.DockStyle.Fill;
			tbStationNum.TabIndex = 4;
			tbStationNum.Dock = System.Windows.Forms.DockStyle.Fill;



			lbnetNum = new System.Windows.Forms.Label();
			lbnetNum.Anchor = System.Windows.Forms.AnchorStyles.Right;
			lbnetNum.Name = "lbnetNum";
			lbnetNum.TabIndex = 1;
			lbnetNum.Dock = System.Windows.Forms.DockStyle.Fill;
			lbnetNum.Text = "网络号";
			lbnetNum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbnetNum
			// 
			tbnetNum = new System.Windows.Forms.TextBox();

			tbnetNum.Name = "tbnetNum";
			tbnetNum.Dock = System.Windows.Forms.DockStyle.Fill;
			tbnetNum.TabIndex = 4;



			lbremotenetNum = new System.Windows.Forms.Label();
			lbremotenetNum.Anchor = System.Windows.Forms.AnchorStyles.Right;
			lbremotenetNum.Name = "lbremotenetNum";
			lbremotenetNum.TabIndex = 1;
			lbremotenetNum.Dock = System.Windows.Forms.DockStyle.Fill;
			lbremotenetNum.Text = "目标网络号";
			lbremotenetNum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			tbremotenetNum = new System.Windows.Forms.TextBox();
			tbremotenetNum.Name = "tbremotenetNum";
			tbremotenetNum.Dock = System.Windows.Forms.DockStyle.Fill;


			lbGct = new System.Windows.Forms.Label();
			lbGct.Anchor = System.Windows.Forms.AnchorStyles.Right;
			lbGct.Name = "lbGct";
			lbGct.Dock = System.Windows.Forms.DockStyle.Fill;
			lbGct.Text = "GCT";
			lbGct.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbGct
			// 
			tbGct = new System.Windows.Forms.TextBox();
			tbGct.Name = "tbGct";
			tbGct.Dock = System.Windows.Forms.DockStyle.Fill;



			cbModel = new System.Windows.Forms.ComboBox();

			cbModel.FormattingEnabled = true;
			cbModel.Location = new System.Drawing.Point(203, 3);
			cbModel.Name = "cbModel";
			cbModel.Dock = System.Windows.Forms.DockStyle.Fill;
			cbModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbModel.Size = new System.Drawing.Size(94, 21);
			cbModel.TabIndex = 6;

			lbTSAP = new System.Windows.Forms.Label();
			lbTSAP.Anchor = System.Windows.Forms.AnchorStyles.Right;
			lbTSAP.Name = "lbTSAP";

			lbTSAP.Dock = System.Windows.Forms.DockStyle.Fill;
			lbTSAP.Text = "LocalTSAP";
			lbTSAP.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			lbDSAP = new System.Windows.Forms.Label();

			lbDSAP.Anchor = System.Windows.Forms.AnchorStyles.Right;
			lbDSAP.Name = "lbDSAP";

			lbDSAP.Dock = System.Windows.Forms.DockStyle.Fill;
			lbDSAP.Text = "DestTSAP";
			lbDSAP.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			tbTSAP = new System.Windows.Forms.TextBox();
			tbTSAP.Dock = System.Windows.Forms.DockStyle.Fill;

			tbDSAP = new System.Windows.Forms.TextBox();
			tbDSAP.Dock = System.Windows.Forms.DockStyle.Fill;

			lbConType = new System.Windows.Forms.Label();
			lbConType.Anchor = System.Windows.Forms.AnchorStyles.Right;
			lbConType.Name = "lbConType";

			lbConType.Dock = System.Windows.Forms.DockStyle.Fill;
			lbConType.Text = "Connection Type";
			lbConType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			lbRock = new System.Windows.Forms.Label();
			lbRock.Anchor = System.Windows.Forms.AnchorStyles.Right;
			lbRock.Name = "lbRock";

			lbRock.Dock = System.Windows.Forms.DockStyle.Fill;
			lbRock.Text = "Rack";
			lbRock.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			lbSlot = new System.Windows.Forms.Label();
			lbSlot.Anchor = System.Windows.Forms.AnchorStyles.Right;
			lbSlot.Name = "lbSlot";

			lbSlot.Dock = System.Windows.Forms.DockStyle.Fill;
			lbSlot.Text = "Slot";
			lbSlot.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			tbConType = new System.Windows.Forms.TextBox();
			tbConType.Dock = System.Windows.Forms.DockStyle.Fill;

			tbRock = new System.Windows.Forms.TextBox();
			tbRock.Dock = System.Windows.Forms.DockStyle.Fill;

			tbSlot = new System.Windows.Forms.TextBox();
			tbSlot.Dock = System.Windows.Forms.DockStyle.Fill;

			if (plcAddrInfo.communicationModel == PLCAddress.communicationModelNet)
			{
				panelCom.Hide();
			}
			else
			{
				panelNet.Hide();
			}

			if ("Modbus TCP".Equals(proctol))
			{
				textBoxPort.Text = "502";
			}
			else if ("PPI".Equals(proctol))
			{
				tableLayoutPanelCOM.Controls.Add(lbStationNum, 2, 2);
				tableLayoutPanelCOM.Controls.Add(tbStationNum, 3, 2);
				tbStationNum.Text = "2";

				panelMap.Controls.Clear();
				this.addrMapListView1 = new S7AddrMapListView()
				{
					ControlPadding = 4,
					Dock = System.Windows.Forms.DockStyle.Fill,
					FullRowSelect = true,
					MultiSelect = false,
					Name = "addrMapListView1",
					OwnerDraw = true,
					SortEnable = false,
					UseCompatibleStateImageBehavior = false,
					View = System.Windows.Forms.View.Details,
				};
				addrMapListView1.setAddrInfo(plcAddrInfo.addrInfo);
				panelMap.Controls.Add(this.addrMapListView1);
			}
			else if ("S7".Equals(proctol))
			{
				textBoxPort.Text = "102";
				cbModel.Items.AddRange(new string[] {
				        "S7-200",
				        "S7-1200",
				        "S7-1500",
				        "S7-300",
				        "S7-400",
				        "S7-200 SMART"});
				cbModel.SelectedIndexChanged += PLCModelSelectedIndexChanged;
				tableLayoutPanelNet.Controls.Add(lbModel, 0, 2);
				tableLayoutPanelNet.Controls.Add(cbModel, 1, 2);

				tbDSAP.Text = tbTSAP.Text = "4D57";
				tbConType.Text = "1";
				tbRock.Text = "0";
				tbSlot.Text = "0";

				panelMap.Controls.Clear();
				this.addrMapListView1 = new S7AddrMapListView()
				{
					ControlPadding = 4,
					Dock = System.Windows.Forms.DockStyle.Fill,
					FullRowSelect = true,
					MultiSelect = false,
					Name = "addrMapListView1",
					OwnerDraw = true,
					SortEnable = false,
					UseCompatibleStateImageBehavior = false,
					View = System.Windows.Forms.View.Details,
				};
				addrMapListView1.setAddrInfo(plcAddrInfo.addrInfo);
				panelMap.Controls.Add(this.addrMapListView1);
			}
			else if ("EtherNet/IP".Equals(proctol))
			{
				buttonImport.Visible = true;
				buttonExport.Visible = true;

				tableLayoutPanelNet.Controls.Add(lbSlot, 2, 1);
				tableLayoutPanelNet.Controls.Add(tbSlot, 3, 1);
				lbSlot.Text = "Slot";

				tbSlot.Text = "0";
				textBoxPort.Text = "44818";
				if ("AllenBradley".Equals(manufacturer))
				{
					foreach (System.Collections.Generic.KeyValuePair<string, string> pair in IxsaNor.PLC_DataMap.PLCAddress.eipModels)
					{
						cbModel.Items.Add(pair.Key);
					}
					tableLayoutPanelNet.Controls.Add(lbModel, 0, 2);
					tableLayoutPanelNet.Controls.Add(cbModel, 1, 2);

					tableLayoutPanelNet.Controls.Add(lbRock, 2, 2);
					tableLayoutPanelNet.Controls.Add(tbRock, 3, 2);
					lbRock.Text = "Router";
					tbRock.Text = "";
				}
				panelMap.Controls.Clear();
				this.addrMapListView1 = new EIPAddrMapListView()
				{
					ControlPadding = 4,
					Dock = System.Windows.Forms.DockStyle.Fill,
					FullRowSelect = true,
					MultiSelect = false,
					Name = "addrMapListView1",
					OwnerDraw = true,
					SortEnable = false,
					UseCompatibleStateImageBehavior = false,
					View = System.Windows.Forms.View.Details,
				};
				addrMapListView1.setAddrInfo(plcAddrInfo.addrInfo);
				panelMap.Controls.Add(this.addrMapListView1);
			}
			else if ("MC-1E".Equals(proctol))
			{
				textBoxPort.Text = "5551";
				tableLayoutPanelNet.Controls.Add(lbStationNum, 2, 1);
				tableLayoutPanelNet.Controls.Add(tbStationNum, 3, 1);
				tbStationNum.Text = "FF";
			}
			else if ("MC-3E".Equals(proctol))
			{
				textBoxPort.Text = "6000";
				tableLayoutPanelNet.Controls.Add(lbStationNum, 2, 2);
				tableLayoutPanelNet.Controls.Add(tbStationNum, 3, 2);
				tableLayoutPanelNet.Controls.Add(lbnetNum, 2, 1);
				tableLayoutPanelNet.Controls.Add(tbnetNum, 3, 1);
				tbnetNum.Text = "0";
				tbStationNum.Text = "0";
			}
			else if ("FxSerial".Equals(proctol))
			{
				cbModel.Items.AddRange(new string[] {
					"FX0N",
					"FX1N",
					"FX1S",
					"FX2N",
					"FX3U"
				});
				tableLayoutPanelCOM.Controls.Add(lbModel, 2, 2);
				tableLayoutPanelCOM.Controls.Add(cbModel, 3, 2);
			}
			else if ("Fins".Equals(proctol))
			{
				textBoxPort.Text = "9600";

				lbStationNum.Text = "单元号";
				lbModel.Text = "模式";
				lbnetNum.Text = "本地网络号";
				tbStationNum.Text = "0";
				tbGct.Text = "2";
				tbnetNum.Text = "1";
				tbremotenetNum.Text = "1";

				cbModel.Items.AddRange(new string[] {
					"TCP",
					"UDP"
				});
				cbModel.SelectedIndexChanged += FinsModelSelectedIndexChanged;
				cbModel.SelectedIndex = 0;

				tableLayoutPanelNet.Controls.Add(lbModel, 0, 2);
				tableLayoutPanelNet.Controls.Add(cbModel, 1, 2);


				tableLayoutPanelNet.Controls.Add(lbStationNum, 2, 2);
				tableLayoutPanelNet.Controls.Add(tbStationNum, 3, 2);
			}
		}

		void PLCModelSelectedIndexChanged(object sender, System.EventArgs e)
		{
			System.Windows.Forms.ComboBox combobox = sender as System.Windows.Forms.ComboBox;
			string item = combobox.Text;
			if ("S7-200".Equals(item))
			{
				tableLayoutPanelNet.Controls.Remove(lbConType);
				tableLayoutPanelNet.Controls.Remove(tbConType);
				tableLayoutPanelNet.Controls.Remove(lbRock);
				tableLayoutPanelNet.Controls.Remove(tbRock);
				tableLayoutPanelNet.Controls.Remove(lbSlot);
				tableLayoutPanelNet.Controls.Remove(tbSlot);

				tableLayoutPanelNet.Controls.Add(lbTSAP, 2, 1);
				tableLayoutPanelNet.Controls.Add(tbTSAP, 3, 1);
				tableLayoutPanelNet.Controls.Add(lbDSAP, 2, 2);
				tableLayoutPanelNet.Controls.Add(tbDSAP, 3, 2);
			}
			else if ("S7-1200".Equals(item) || "S7-1500".Equals(item) || "S7-300".Equals(item) || "S7-400".Equals(item))
			{

				tableLayoutPanelNet.Controls.Remove(lbTSAP);
				tableLayoutPanelNet.Controls.Remove(tbTSAP);
				tableLayoutPanelNet.Controls.Remove(lbDSAP);
				tableLayoutPanelNet.Controls.Remove(tbDSAP);

				tableLayoutPanelNet.Controls.Add(lbConType, 4, 1);
				tableLayoutPanelNet.Controls.Add(tbConType, 5, 1);
				tableLayoutPanelNet.Controls.Add(lbRock, 2, 1);
				tableLayoutPanelNet.Controls.Add(tbRock, 3, 1);
				tableLayoutPanelNet.Controls.Add(lbSlot, 2, 2);
				tableLayoutPanelNet.Controls.Add(tbSlot, 3, 2);
			}
			else if ("S7-200 SMART".Equals(item))
			{
				tableLayoutPanelNet.Controls.Remove(lbConType);
				tableLayoutPanelNet.Controls.Remove(tbConType);
				tableLayoutPanelNet.Controls.Remove(lbRock);
				tableLayoutPanelNet.Controls.Remove(tbRock);
				tableLayoutPanelNet.Controls.Remove(lbSlot);
				tableLayoutPanelNet.Controls.Remove(tbSlot);
				tableLayoutPanelNet.Controls.Remove(lbTSAP);
				tableLayoutPanelNet.Controls.Remove(tbTSAP);
				tableLayoutPanelNet.Controls.Remove(lbDSAP);
				tableLayoutPanelNet.Controls.Remove(tbDSAP);
			}
		}

		void FinsModelSelectedIndexChanged(object sender, System.EventArgs e)
		{
			System.Windows.Forms.ComboBox combobox = sender as System.Windows.Forms.ComboBox;
			string item = combobox.Text;
			if ("TCP".Equals(item))
			{
				tableLayoutPanelNet.Controls.Remove(lbGct);
				tableLayoutPanelNet.Controls.Remove(tbGct);
				tableLayoutPanelNet.Controls.Remove(lbremotenetNum);
				tableLayoutPanelNet.Controls.Remove(tbremotenetNum);
				tableLayoutPanelNet.Controls.Remove(lbnetNum);
				tableLayoutPanelNet.Controls.Remove(tbnetNum);
			}
			else if ("UDP".Equals(item))
			{
				tableLayoutPanelNet.Controls.Add(lbnetNum, 4, 1);
				tableLayoutPanelNet.Controls.Add(tbnetNum, 5, 1);
				tableLayoutPanelNet.Controls.Add(lbremotenetNum, 4, 2);
				tableLayoutPanelNet.Controls.Add(tbremotenetNum, 5, 2);

				tableLayoutPanelNet.Controls.Add(lbGct, 4, 0);
				tableLayoutPanelNet.Controls.Add(tbGct, 5, 0);

			}
		}

		void textBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (!(char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar)))
			{
				e.Handled = true;
			}
		}

		private bool inited;
		private string manufacturer;
		private string proctol;
		PLCAddress.PLCAddressInfo plcAddrInfo;
		private System.ComponentModel.IContainer components;

		public string Manufacturer
		{
			get { return manufacturer; }
			set { manufacturer = value; }
		}
		public string Proctol
		{
			get { return proctol; }
			set { proctol = value; }
		}

		public Newtonsoft.Json.Linq.JObject getConfig()
		{
			Newtonsoft.Json.Linq.JObject result = new Newtonsoft.Json.Linq.JObject();
			Newtonsoft.Json.Linq.JObject parameter = new Newtonsoft.Json.Linq.JObject();
			if (plcAddrInfo.communicationModel == PLCAddress.communicationModelNet)
			{
				parameter["ip"] = this.textBoxIp.Text;
				parameter["port"] = this.textBoxPort.Text;
				parameter["communicationTimeout"] = System.Convert.ToString(numericUpDownNetOuttime.Value);
			}
			else
			{
				parameter["baudRate"] = comboBoxBaud.Text;
				parameter["dataBit"] = comboBoxDataBit.Text;
				parameter["parityBit"] = comboBoxParity.Text;
				parameter["communicationTimeout"] = System.Convert.ToString(numericUpDownOuttime.Value);
				parameter["stopBit"] = comboBoxStopBit.Text;
				parameter["rtsEnable"] = "0";
				parameter["collectionInterval"] = "1000";
				parameter["communicationGap"] = "-1";
				parameter["serialport"] = "COM1";
			}
			result["parameter"] = parameter;
			result["modbusPort"] = numericUpDownPort.Value;
			result["protocol"] = proctol;
			result["manufacturer"] = manufacturer;
			result["datas"] = addrMapListView1.getConfig();
			result["extendedParameters"] = getExtParameter();
			return result;
		}

		public void setConfig(Newtonsoft.Json.Linq.JObject json)
		{
			Newtonsoft.Json.Linq.JObject parameter = (Newtonsoft.Json.Linq.JObject)json["parameter"];
			Newtonsoft.Json.Linq.JObject extendedParameters = (Newtonsoft.Json.Linq.JObject)json["extendedParameters"];
			proctol = (string)json["protocol"];
			manufacturer = (string)json["manufacturer"];

			init();
			if (plcAddrInfo.communicationModel == PLCAddress.communicationModelNet)
			{
				textBoxIp.Text = (string)parameter["ip"];
				textBoxPort.Text = (string)parameter["port"];
				try
				{
					numericUpDownNetOuttime.Value = System.Convert.ToInt32(parameter["communicationTimeout"]);
				}
				catch (System.Exception)
				{
				}
			}
			else
			{
				comboBoxBaud.Text = (string)parameter["baudRate"];
				comboBoxDataBit.Text = (string)parameter["dataBit"];
				comboBoxParity.Text = (string)parameter["parityBit"];
				try
				{
					numericUpDownOuttime.Value = System.Convert.ToInt32(parameter["communicationTimeout"]);
				}
				catch (System.Exception)
				{
				}
				comboBoxStopBit.Text = (string)parameter["stopBit"];
			}
			numericUpDownPort.Value = System.Convert.ToInt32(json["modbusPort"]);


			setExtParameter(extendedParameters);
			addrMapListView1.setConfig((Newtonsoft.Json.Linq.JArray)json["datas"]);
		}
		public Newtonsoft.Json.Linq.JObject getExtParameter()
		{
			Newtonsoft.Json.Linq.JObject json = new Newtonsoft.Json.Linq.JObject();
			if ("PPI".Equals(proctol) || "MC-1E".Equals(proctol))
			{
				json["stationNum"] = tbStationNum.Text;
			}
			else if ("S7".Equals(proctol))
			{
				json["model"] = cbModel.Text;
				json["connectionType"] = tbConType.Text;
				json["Rack"] = tbRock.Text;
				json["Slot"] = tbSlot.Text;
				json["LocalTSAP"] = tbTSAP.Text;
				json["DestTSAP"] = tbDSAP.Text;

			}
			else if ("FxSerial".Equals(proctol))
			{
				json["model"] = cbModel.Text;
			}
			else if ("MC-3E".Equals(proctol))
			{
				json["stationNum"] = tbStationNum.Text;
				json["netNum"] = tbnetNum.Text;
			}
			else if ("EtherNet/IP".Equals(proctol))
			{
				if ("AllenBradley".Equals(manufacturer))
				{
					json["router"] = tbRock.Text;
					string eipModel;
					if (PLCAddress.eipModels.TryGetValue(cbModel.Text, out eipModel))
					{
						json["model"] = eipModel;
					}
				}
				else if ("Omron".Equals(manufacturer))
				{
					json["model"] = "omron-nx";
				}
				json["Slot"] = tbSlot.Text;
			}
			else if ("Fins".Equals(proctol))
			{
				json["unitNum"] = tbStationNum.Text;
				json["mode"] = cbModel.Text;
				json["netlayer"] = tbGct.Text;
				json["localnetNum"] = tbnetNum.Text;
				json["deviceIDNum"] = tbremotenetNum.Text;
			}
			return json;
		}

		public void setExtParameter(Newtonsoft.Json.Linq.JObject j)
		{
			if ("PPI".Equals(proctol) || "MC-1E".Equals(proctol))
			{
				tbStationNum.Text = (string)j["stationNum"];
			}
			else if ("S7".Equals(proctol))
			{
				cbModel.Text = (string)j["model"];
				tbConType.Text = (string)j["connectionType"];
				tbRock.Text = (string)j["Rack"];
				tbSlot.Text = (string)j["Slot"];
				tbTSAP.Text = (string)j["LocalTSAP"];
				tbDSAP.Text = (string)j["DestTSAP"];
			}
			else if ("FxSerial".Equals(proctol))
			{
				cbModel.Text = (string)j["model"];
			}
			else if ("MC-3E".Equals(proctol))
			{
				tbStationNum.Text = (string)j["stationNum"];
				tbnetNum.Text = (string)j["netNum"];
			}
			else if ("EtherNet/IP".Equals(proctol))
			{
				if ("AllenBradley".Equals(manufacturer))
				{
					tbRock.Text = (string)j["router"];
					string model = (string)j["model"];
					foreach (System.Collections.Generic.KeyValuePair<string, string> pair in IxsaNor.PLC_DataMap.PLCAddress.eipModels)
					{
						if (pair.Value == model)
						{
							cbModel.SelectedIndex = cbModel.Items.IndexOf(pair.Key);
							break;
						}
					}
				}
				tbSlot.Text = (string)j["Slot"];

			}
			else if ("Fins".Equals(proctol))
			{
				tbStationNum.Text = (string)j["unitNum"];
				cbModel.Text = (string)j["mode"];
				tbGct.Text = (string)j["netlayer"];
				tbnetNum.Text = (string)j["localnetNum"];
				tbremotenetNum.Text = (string)j["deviceIDNum"];
			}
		}
		void buttonAddClick(object sender, System.EventArgs e)
		{
			addrMapListView1.addRaw();
		}
		void buttonClearClick(object sender, System.EventArgs e)
		{
			addrMapListView1.Items.Clear();
		}

		void ValidateIpTextBox(object sender, System.EventArgs e)
		{
			System.Windows.Forms.TextBox textBox = sender as System.Windows.Forms.TextBox;
			if (System.String.IsNullOrEmpty(textBox.Text) || Udp.UdpComm.ValidateIp(textBox.Text))
			{
				textBox.BackColor = System.Drawing.SystemColors.Control;
			}
			else
			{
				textBox.BackColor = System.Drawing.Color.Red;
			}
		}
		void buttonExportClick(object sender, System.EventArgs e)
		{
			EIPAddrMapListView mapListView = this.addrMapListView1 as EIPAddrMapListView;
			if (mapListView == null)
			{
				return;
			}
			using (System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog())
			{
				saveFileDialog.FileName = "example.csv";
				saveFileDialog.DefaultExt = "csv";
				saveFileDialog.Filter = "CSV Files (*.csv)|*.csv";
				saveFileDialog.Title = "保存";
				if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					string fileName = saveFileDialog.FileName;
					mapListView.saveCsv(fileName);
				}
			}
		}
		void buttonImportClick(object sender, System.EventArgs e)
		{
			EIPAddrMapListView mapListView = this.addrMapListView1 as EIPAddrMapListView;
			if (mapListView == null)
			{
				return;
			}
			using (System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog())
			{
				dlg.Filter = "CSV Files (*.csv)|*.csv";
				if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					string fileName = dlg.FileName;
					mapListView.loadCsv(fileName);
				}
			}
		}
		private System.Windows.Forms.Button buttonImport;
		private System.Windows.Forms.Button buttonExport;
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label_manufacturer = new System.Windows.Forms.Label();
			this.comboBoxProtocol = new System.Windows.Forms.ComboBox();
			this.label10 = new System.Windows.Forms.Label();
			this.numericUpDownPort = new System.Windows.Forms.NumericUpDown();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.panelCom = new System.Windows.Forms.Panel();
			this.tableLayoutPanelCOM = new System.Windows.Forms.TableLayoutPanel();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.comboBoxBaud = new System.Windows.Forms.ComboBox();
			this.comboBoxDataBit = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.comboBoxStopBit = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.comboBoxParity = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.numericUpDownOuttime = new System.Windows.Forms.NumericUpDown();
			this.panelNet = new System.Windows.Forms.Panel();
			this.tableLayoutPanelNet = new System.Windows.Forms.TableLayoutPanel();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.textBoxPort = new System.Windows.Forms.TextBox();
			this.textBoxIp = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.numericUpDownNetOuttime = new System.Windows.Forms.NumericUpDown();
			this.panelMap = new System.Windows.Forms.Panel();
			this.addrMapListView1 = new AddrMapListView();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonClear = new System.Windows.Forms.Button();
			this.buttonImport = new System.Windows.Forms.Button();
			this.buttonExport = new System.Windows.Forms.Button();
			this.tableLayoutPanelMain.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownPort)).BeginInit();
			this.tableLayoutPanel3.SuspendLayout();
			this.panelCom.SuspendLayout();
			this.tableLayoutPanelCOM.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownOuttime)).BeginInit();
			this.panelNet.SuspendLayout();
			this.tableLayoutPanelNet.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownNetOuttime)).BeginInit();
			this.panelMap.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanelMain
			// 
			this.tableLayoutPanelMain.ColumnCount = 2;
			this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
			this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanel2, 0, 0);
			this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanel3, 1, 0);
			this.tableLayoutPanelMain.Controls.Add(this.panelMap, 0, 2);
			this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanel1, 0, 1);
			this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
			this.tableLayoutPanelMain.RowCount = 3;
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelMain.Size = new System.Drawing.Size(886, 507);
			this.tableLayoutPanelMain.TabIndex = 0;
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.ColumnCount = 2;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 114F));
			this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.label2, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.label_manufacturer, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.comboBoxProtocol, 1, 1);
			this.tableLayoutPanel2.Controls.Add(this.label10, 0, 2);
			this.tableLayoutPanel2.Controls.Add(this.numericUpDownPort, 1, 2);
			this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 3);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 4;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.Size = new System.Drawing.Size(194, 96);
			this.tableLayoutPanel2.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.label1.Location = new System.Drawing.Point(3, 3);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(74, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "厂商";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			this.label2.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.label2.Location = new System.Drawing.Point(3, 33);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(74, 23);
			this.label2.TabIndex = 1;
			this.label2.Text = "协议";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label_manufacturer
			// 
			this.label_manufacturer.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label_manufacturer.Location = new System.Drawing.Point(83, 3);
			this.label_manufacturer.Name = "label_manufacturer";
			this.label_manufacturer.Size = new System.Drawing.Size(94, 23);
			this.label_manufacturer.TabIndex = 2;
			this.label_manufacturer.Text = "厂商名称";
			this.label_manufacturer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxProtocol
			// 
			this.comboBoxProtocol.Dock = System.Windows.Forms.DockStyle.Fill;
			this.comboBoxProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxProtocol.FormattingEnabled = true;
			this.comboBoxProtocol.Location = new System.Drawing.Point(83, 33);
			this.comboBoxProtocol.Name = "comboBoxProtocol";
			this.comboBoxProtocol.Size = new System.Drawing.Size(108, 20);
			this.comboBoxProtocol.TabIndex = 3;
			// 
			// label10
			// 
			this.label10.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label10.Location = new System.Drawing.Point(3, 63);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(74, 23);
			this.label10.TabIndex = 4;
			this.label10.Text = "Modbus端口";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// numericUpDownPort
			// 
			this.numericUpDownPort.Dock = System.Windows.Forms.DockStyle.Fill;
			this.numericUpDownPort.Location = new System.Drawing.Point(83, 63);
			this.numericUpDownPort.Maximum = new decimal(new int[] {
                65535,
                0,
                0,
                0});
			this.numericUpDownPort.Name = "numericUpDownPort";
			this.numericUpDownPort.Size = new System.Drawing.Size(108, 21);
			this.numericUpDownPort.TabIndex = 5;
			this.numericUpDownPort.Value = new decimal(new int[] {
                502,
                0,
                0,
                0});
			// 
			// tableLayoutPanel3
			// 
			this.tableLayoutPanel3.ColumnCount = 2;
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel3.Controls.Add(this.panelCom, 0, 0);
			this.tableLayoutPanel3.Controls.Add(this.panelNet, 1, 0);
			this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel3.Location = new System.Drawing.Point(203, 3);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			this.tableLayoutPanel3.RowCount = 1;
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel3.Size = new System.Drawing.Size(680, 96);
			this.tableLayoutPanel3.TabIndex = 1;
			// 
			// panelCom
			// 
			this.panelCom.Controls.Add(this.tableLayoutPanelCOM);
			this.panelCom.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelCom.Location = new System.Drawing.Point(3, 3);
			this.panelCom.Name = "panelCom";
			this.panelCom.Size = new System.Drawing.Size(314, 90);
			this.panelCom.TabIndex = 0;
			// 
			// tableLayoutPanelCOM
			// 
			this.tableLayoutPanelCOM.ColumnCount = 5;
			this.tableLayoutPanelCOM.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanelCOM.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
			this.tableLayoutPanelCOM.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanelCOM.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
			this.tableLayoutPanelCOM.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelCOM.Controls.Add(this.label3, 0, 0);
			this.tableLayoutPanelCOM.Controls.Add(this.label4, 0, 1);
			this.tableLayoutPanelCOM.Controls.Add(this.comboBoxBaud, 1, 0);
			this.tableLayoutPanelCOM.Controls.Add(this.comboBoxDataBit, 1, 1);
			this.tableLayoutPanelCOM.Controls.Add(this.label5, 2, 0);
			this.tableLayoutPanelCOM.Controls.Add(this.comboBoxStopBit, 3, 0);
			this.tableLayoutPanelCOM.Controls.Add(this.label6, 2, 1);
			this.tableLayoutPanelCOM.Controls.Add(this.comboBoxParity, 3, 1);
			this.tableLayoutPanelCOM.Controls.Add(this.label7, 0, 2);
			this.tableLayoutPanelCOM.Controls.Add(this.numericUpDownOuttime, 1, 2);
			this.tableLayoutPanelCOM.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelCOM.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanelCOM.Name = "tableLayoutPanelCOM";
			this.tableLayoutPanelCOM.RowCount = 4;
			this.tableLayoutPanelCOM.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanelCOM.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanelCOM.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanelCOM.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelCOM.Size = new System.Drawing.Size(314, 90);
			this.tableLayoutPanelCOM.TabIndex = 0;
			// 
			// label3
			// 
			this.label3.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label3.Location = new System.Drawing.Point(3, 3);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(54, 23);
			this.label3.TabIndex = 0;
			this.label3.Text = "波特率";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label4
			// 
			this.label4.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label4.Location = new System.Drawing.Point(3, 33);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(54, 23);
			this.label4.TabIndex = 1;
			this.label4.Text = "数据位";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBoxBaud
			// 
			this.comboBoxBaud.FormattingEnabled = true;
			this.comboBoxBaud.Items.AddRange(new object[] {
                "115200",
                "57600",
                "38400",
                "19200",
                "9600",
                "4800",
                "2400"});
			this.comboBoxBaud.Location = new System.Drawing.Point(63, 3);
			this.comboBoxBaud.Name = "comboBoxBaud";
			this.comboBoxBaud.Size = new System.Drawing.Size(74, 20);
			this.comboBoxBaud.TabIndex = 4;
			this.comboBoxBaud.Text = "115200";
			// 
			// comboBoxDataBit
			// 
			this.comboBoxDataBit.FormattingEnabled = true;
			this.comboBoxDataBit.Items.AddRange(new object[] {
                "8",
                "7"});
			this.comboBoxDataBit.Location = new System.Drawing.Point(63, 33);
			this.comboBoxDataBit.Name = "comboBoxDataBit";
			this.comboBoxDataBit.Size = new System.Drawing.Size(74, 20);
			this.comboBoxDataBit.TabIndex = 5;
			this.comboBoxDataBit.Text = "8";
			// 
			// label5
			// 
			this.label5.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label5.Location = new System.Drawing.Point(143, 5);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(54, 20);
			this.label5.TabIndex = 2;
			this.label5.Text = "停止位";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBoxStopBit
			// 
			this.comboBoxStopBit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.comboBoxStopBit.FormattingEnabled = true;
			this.comboBoxStopBit.Items.AddRange(new object[] {
                "1",
                "2"});
			this.comboBoxStopBit.Location = new System.Drawing.Point(203, 3);
			this.comboBoxStopBit.Name = "comboBoxStopBit";
			this.comboBoxStopBit.Size = new System.Drawing.Size(74, 20);
			this.comboBoxStopBit.TabIndex = 6;
			this.comboBoxStopBit.Text = "1";
			// 
			// label6
			// 
			this.label6.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
			this.label6.Location = new System.Drawing.Point(143, 35);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(54, 20);
			this.label6.TabIndex = 3;
			this.label6.Text = "校验位";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBoxParity
			// 
			this.comboBoxParity.Dock = System.Windows.Forms.DockStyle.Fill;
			this.comboBoxParity.FormattingEnabled = true;
			this.comboBoxParity.Items.AddRange(new object[] {
                "NONE",
                "ODD",
                "EVEN"});
			this.comboBoxParity.Location = new System.Drawing.Point(203, 33);
			this.comboBoxParity.Name = "comboBoxParity";
			this.comboBoxParity.Size = new System.Drawing.Size(74, 20);
			this.comboBoxParity.TabIndex = 7;
			this.comboBoxParity.Text = "NONE";
			// 
			// label7
			// 
			this.label7.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label7.Location = new System.Drawing.Point(3, 65);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(54, 20);
			this.label7.TabIndex = 8;
			this.label7.Text = "超时时间";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// numericUpDownOuttime
			// 
			this.numericUpDownOuttime.Increment = new decimal(new int[] {
                1000,
                0,
                0,
                0});
			this.numericUpDownOuttime.Location = new System.Drawing.Point(63, 63);
			this.numericUpDownOuttime.Maximum = new decimal(new int[] {
                120000,
                0,
                0,
                0});
			this.numericUpDownOuttime.Minimum = new decimal(new int[] {
                100,
                0,
                0,
                0});
			this.numericUpDownOuttime.Name = "numericUpDownOuttime";
			this.numericUpDownOuttime.Size = new System.Drawing.Size(74, 21);
			this.numericUpDownOuttime.TabIndex = 9;
			this.numericUpDownOuttime.Value = new decimal(new int[] {
                2000,
                0,
                0,
                0});
			// 
			// panelNet
			// 
			this.panelNet.Controls.Add(this.tableLayoutPanelNet);
			this.panelNet.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelNet.Location = new System.Drawing.Point(323, 3);
			this.panelNet.Name = "panelNet";
			this.panelNet.Size = new System.Drawing.Size(354, 90);
			this.panelNet.TabIndex = 1;
			// 
			// tableLayoutPanelNet
			// 
			this.tableLayoutPanelNet.ColumnCount = 7;
			this.tableLayoutPanelNet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
			this.tableLayoutPanelNet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
			this.tableLayoutPanelNet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanelNet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanelNet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
			this.tableLayoutPanelNet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanelNet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelNet.Controls.Add(this.label8, 0, 0);
			this.tableLayoutPanelNet.Controls.Add(this.label9, 2, 0);
			this.tableLayoutPanelNet.Controls.Add(this.textBoxPort, 3, 0);
			this.tableLayoutPanelNet.Controls.Add(this.textBoxIp, 1, 0);
			this.tableLayoutPanelNet.Controls.Add(this.label11, 0, 1);
			this.tableLayoutPanelNet.Controls.Add(this.numericUpDownNetOuttime, 1, 1);
			this.tableLayoutPanelNet.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelNet.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanelNet.Name = "tableLayoutPanelNet";
			this.tableLayoutPanelNet.RowCount = 4;
			this.tableLayoutPanelNet.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanelNet.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanelNet.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanelNet.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelNet.Size = new System.Drawing.Size(354, 90);
			this.tableLayoutPanelNet.TabIndex = 0;
			// 
			// label8
			// 
			this.label8.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label8.Location = new System.Drawing.Point(23, 3);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(54, 23);
			this.label8.TabIndex = 0;
			this.label8.Text = "IP";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label9
			// 
			this.label9.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label9.Location = new System.Drawing.Point(183, 0);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(54, 30);
			this.label9.TabIndex = 1;
			this.label9.Text = "端口";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxPort
			// 
			this.textBoxPort.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxPort.Location = new System.Drawing.Point(243, 3);
			this.textBoxPort.Name = "textBoxPort";
			this.textBoxPort.Size = new System.Drawing.Size(54, 21);
			this.textBoxPort.TabIndex = 3;
			// 
			// textBoxIp
			// 
			this.textBoxIp.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxIp.Location = new System.Drawing.Point(83, 3);
			this.textBoxIp.Name = "textBoxIp";
			this.textBoxIp.Size = new System.Drawing.Size(94, 21);
			this.textBoxIp.TabIndex = 4;
			this.textBoxIp.Text = "192.168.1.2";
			// 
			// label11
			// 
			this.label11.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label11.Location = new System.Drawing.Point(23, 35);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(54, 20);
			this.label11.TabIndex = 9;
			this.label11.Text = "超时时间";
			this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// numericUpDownNetOuttime
			// 
			this.numericUpDownNetOuttime.Increment = new decimal(new int[] {
                1000,
                0,
                0,
                0});
			this.numericUpDownNetOuttime.Location = new System.Drawing.Point(83, 33);
			this.numericUpDownNetOuttime.Maximum = new decimal(new int[] {
                120000,
                0,
                0,
                0});
			this.numericUpDownNetOuttime.Minimum = new decimal(new int[] {
                100,
                0,
                0,
                0});
			this.numericUpDownNetOuttime.Name = "numericUpDownNetOuttime";
			this.numericUpDownNetOuttime.Size = new System.Drawing.Size(94, 21);
			this.numericUpDownNetOuttime.TabIndex = 10;
			this.numericUpDownNetOuttime.Value = new decimal(new int[] {
                2000,
                0,
                0,
                0});
			// 
			// panelMap
			// 
			this.tableLayoutPanelMain.SetColumnSpan(this.panelMap, 2);
			this.panelMap.Controls.Add(this.addrMapListView1);
			this.panelMap.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMap.Location = new System.Drawing.Point(3, 131);
			this.panelMap.Name = "panelMap";
			this.panelMap.Size = new System.Drawing.Size(880, 373);
			this.panelMap.TabIndex = 2;
			// 
			// addrMapListView1
			// 
			this.addrMapListView1.ControlPadding = 4;
			this.addrMapListView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.addrMapListView1.FullRowSelect = true;
			this.addrMapListView1.Location = new System.Drawing.Point(0, 0);
			this.addrMapListView1.MultiSelect = false;
			this.addrMapListView1.Name = "addrMapListView1";
			this.addrMapListView1.OwnerDraw = true;
			this.addrMapListView1.Size = new System.Drawing.Size(880, 373);
			this.addrMapListView1.SortEnable = false;
			this.addrMapListView1.TabIndex = 0;
			this.addrMapListView1.UseCompatibleStateImageBehavior = false;
			this.addrMapListView1.View = System.Windows.Forms.View.Details;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 9;
			this.tableLayoutPanelMain.SetColumnSpan(this.tableLayoutPanel1, 2);
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.Controls.Add(this.buttonAdd, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.buttonClear, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.buttonImport, 2, 0);
			this.tableLayoutPanel1.Controls.Add(this.buttonExport, 3, 0);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 102);
			this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(886, 26);
			this.tableLayoutPanel1.TabIndex = 3;
			// 
			// buttonAdd
			// 
			this.buttonAdd.Location = new System.Drawing.Point(3, 3);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(54, 20);
			this.buttonAdd.TabIndex = 6;
			this.buttonAdd.Text = "添加";
			this.buttonAdd.UseVisualStyleBackColor = true;
			this.buttonAdd.Click += new System.EventHandler(this.buttonAddClick);
			// 
			// buttonClear
			// 
			this.buttonClear.Location = new System.Drawing.Point(63, 3);
			this.buttonClear.Name = "buttonClear";
			this.buttonClear.Size = new System.Drawing.Size(54, 20);
			this.buttonClear.TabIndex = 7;
			this.buttonClear.Text = "清空";
			this.buttonClear.UseVisualStyleBackColor = true;
			this.buttonClear.Click += new System.EventHandler(this.buttonClearClick);
			// 
			// buttonImport
			// 
			this.buttonImport.Location = new System.Drawing.Point(123, 3);
			this.buttonImport.Name = "buttonImport";
			this.buttonImport.Size = new System.Drawing.Size(54, 20);
			this.buttonImport.TabIndex = 9;
			this.buttonImport.Text = "导入";
			this.buttonImport.UseVisualStyleBackColor = true;
			this.buttonImport.Visible = false;
			this.buttonImport.Click += new System.EventHandler(this.buttonImportClick);
			// 
			// buttonExport
			// 
			this.buttonExport.Location = new System.Drawing.Point(183, 3);
			this.buttonExport.Name = "buttonExport";
			this.buttonExport.Size = new System.Drawing.Size(54, 20);
			this.buttonExport.TabIndex = 8;
			this.buttonExport.Text = "导出";
			this.buttonExport.UseVisualStyleBackColor = true;
			this.buttonExport.Visible = false;
			this.buttonExport.Click += new System.EventHandler(this.buttonExportClick);
			// 
			// UserControlParameter
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanelMain);
			this.Name = "UserControlParameter";
			this.Size = new System.Drawing.Size(886, 507);
			this.Load += new System.EventHandler(this.UserControlParameterLoad);
			this.tableLayoutPanelMain.ResumeLayout(false);
			this.tableLayoutPanel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownPort)).EndInit();
			this.tableLayoutPanel3.ResumeLayout(false);
			this.panelCom.ResumeLayout(false);
			this.tableLayoutPanelCOM.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownOuttime)).EndInit();
			this.panelNet.ResumeLayout(false);
			this.tableLayoutPanelNet.ResumeLayout(false);
			this.tableLayoutPanelNet.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownNetOuttime)).EndInit();
			this.panelMap.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
