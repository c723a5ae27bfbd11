/*
 * Lets the user try the report and write conversion scripts on sample data before keeping them.
 * The caller fills reportJS, writeJS, Config and Connector before showing the form. On load the
 * scripts go into editors, and a sample object is built from the connector's group points; the
 * write sample holds only that object's first property. Each run button passes its editor text to
 * runScript, which executes it in a fresh Jint engine, calls the named entry function with the
 * sample and shows the result or the error text. Only OK copies the edited scripts back into the
 * two public fields; Cancel leaves them unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Jint;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxsaNor.BACnetMqttGateway.Config;
using IxsaNor.BACnetMqttGateway.Model;

namespace IxsaNor.BACnetMqttGateway
{
    /// <summary>
    /// 脚本测试：用连接器数据组里的点生成样例值，运行 reportJS 的 useJsConvertToJson0(obj)
    /// 与 writeJS 的 useJsConvertJson(str)，显示结果或脚本错误；确定时带回编辑后的脚本。
    /// </summary>
    public class JavaScriptTestForm : Form
    {
        /// <summary>
        /// Read when the form loads and overwritten only by OK, so after Cancel the caller still
        /// holds its own scripts.
        /// </summary>
        public string reportJS;
        public string writeJS;
        /// <summary>
        /// A null Connector or null Groups gives an empty sample object; a null Config makes every
        /// sample value an integer.
        /// </summary>
        public GatewayConfig Config { get; set; }
        public MqttConnector Connector { get; set; }

        private IContainer components;
        private TableLayoutPanel tableMain;
        private Label labelReportJs;
        private TextBox textBoxReportJs;
        private Label labelReportInput;
        private TextBox textBoxReportInput;
        private Button buttonRunReport;
        private TextBox textBoxReportOutput;
        private Label labelWriteJs;
        private TextBox textBoxWriteJs;
        private Label labelWriteInput;
        private TextBox textBoxWriteInput;
        private Button buttonRunWrite;
        private TextBox textBoxWriteOutput;
        private FlowLayoutPanel panelBottom;
        private Button buttonOk;
        private Button buttonCancel;

        public JavaScriptTestForm()
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
        }

        private void JavaScriptTestForm_Load(object sender, EventArgs e)
        {
            textBoxReportJs.Text = reportJS ?? "";
            textBoxWriteJs.Text = writeJS ?? "";
            JObject sample = sampleValues();
            textBoxReportInput.Text = sample.ToString(Formatting.Indented);
            // The sample write string sets the first point to its sample value.
            JObject write = new JObject();
            foreach (JProperty p in sample.Properties()) { write.Add(p.Name, p.Value); break; }
            textBoxWriteInput.Text = write.ToString(Formatting.None);
        }

        /// <summary>数据组各点的样例值：属性名按运行时规则（别名 > 点名 > BACnet 对象名 > 路径末段），值按源类型给出</summary>
        private JObject sampleValues()
        {
            JObject obj = new JObject();
            // With nothing to read, the report sample is "{}" and the write sample is also "{}".
            if (Connector == null || Connector.Groups == null) return obj;
            int n = 0;
            foreach (MqttGroupConfig g in Connector.Groups)
            {
                if (g == null || g.Points == null) continue;
                foreach (MqttPointConfig p in g.Points)
                {
                    if (p == null || string.IsNullOrEmpty(p.Src)) continue;
                    string name = ConfigValidator.ResolveExternalName(Config, Connector, g, p);
                    string type = Config != null ? PathResolver.ResolveType(Config, p.Src) : null;
                    // n counts only points that have a source, across all groups and starting at
                    // 1, so each value is distinct: for a bool, a float32 and an int point in that
                    // order the values are true, 2.5 and 3.
                    n++;
                    // The indexer replaces an existing property, so when two points resolve to the
                    // same name the later point's value is kept.
                    if (type == "bool") obj[name] = n % 2 == 1;
                    else if (type == "float32" || type == "float64") obj[name] = n + 0.5;
                    else obj[name] = n;
                }
            }
            return obj;
        }

        /// <summary>运行脚本里的入口函数；返回结果文本，脚本出错时返回错误说明</summary>
        private static string runScript(string script, string entry, Func<Engine, object> argument)
        {
            try
            {
                // A new engine on every run keeps functions and globals from one run out of the
                // next; the 5-second timeout stops a script that never returns.
                Engine engine = new Engine(o => o.TimeoutInterval(TimeSpan.FromSeconds(5)));
                // The script must run first so the entry function is defined before Invoke, and so
                // the report argument is built in the same engine.
                engine.Execute(script ?? "");
                object arg = argument(engine);
                var result = engine.Invoke(entry, arg);
                // A string result is shown as it is, undefined as "undefined", and any other value
                // as its JSON.stringify text.
                if (result.IsString()) return result.AsString();
                if (result.IsUndefined()) return "undefined";
                return engine.Invoke(engine.Evaluate("JSON.stringify"), result).ToString();
            }
            catch (Exception ex)
            {
                // Any exception while parsing, running or invoking, the timeout included, comes
                // back as text instead of leaving the handler.
                return "脚本错误: " + ex.Message;
            }
        }

        private void buttonRunReport_Click(object sender, EventArgs e)
        {
            string input = textBoxReportInput.Text;
            textBoxReportOutput.Text = runScript(textBoxReportJs.Text, "useJsConvertToJson0",
                engine => engine.Evaluate("(" + input + ")"));
        }

        private void buttonRunWrite_Click(object sender, EventArgs e)
        {
            string input = textBoxWriteInput.Text;
            // The write entry function receives the raw text as a JS string and has to parse it
            // itself.
            textBoxWriteOutput.Text = runScript(textBoxWriteJs.Text, "useJsConvertJson", engine => input);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            reportJS = textBoxReportJs.Text;
            writeJS = textBoxWriteJs.Text;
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

        private static TextBox scriptBox(string name, bool readOnly)
        {
            TextBox t = new TextBox();
            // Without AcceptsReturn, Enter in a script box would press the form's AcceptButton
            // (OK) instead of starting a new line.
            t.AcceptsReturn = true;
            t.Dock = DockStyle.Fill;
            t.Multiline = true;
            t.Name = name;
            t.ReadOnly = readOnly;
            t.ScrollBars = ScrollBars.Vertical;
            return t;
        }

        private static Label caption(string name, string text)
        {
            Label l = new Label();
            l.AutoSize = true;
            l.Dock = DockStyle.Fill;
            l.Name = name;
            l.Text = text;
            l.TextAlign = ContentAlignment.MiddleLeft;
            return l;
        }

        /// <summary>
        /// Two 50% columns: the left one holds the scripts and the run buttons, the right one the
        /// inputs and the read-only outputs. Rows 0–2 are for reportJS, rows 3–5 for writeJS.
        /// </summary>
        private void InitializeComponent()
        {
            tableMain = new TableLayoutPanel();
            labelReportJs = caption("labelReportJs", "reportJS（入口 useJsConvertToJson0(obj)）:");
            textBoxReportJs = scriptBox("textBoxReportJs", false);
            labelReportInput = caption("labelReportInput", "样例 obj（取自数据组的点）:");
            textBoxReportInput = scriptBox("textBoxReportInput", false);
            buttonRunReport = new Button();
            textBoxReportOutput = scriptBox("textBoxReportOutput", true);
            labelWriteJs = caption("labelWriteJs", "writeJS（入口 useJsConvertJson(str)）:");
            textBoxWriteJs = scriptBox("textBoxWriteJs", false);
            labelWriteInput = caption("labelWriteInput", "样例写入字符串 str:");
            textBoxWriteInput = scriptBox("textBoxWriteInput", false);
            buttonRunWrite = new Button();
            textBoxWriteOutput = scriptBox("textBoxWriteOutput", true);
            panelBottom = new FlowLayoutPanel();
            buttonOk = new Button();
            buttonCancel = new Button();
            tableMain.SuspendLayout();
            panelBottom.SuspendLayout();
            SuspendLayout();
            // tableMain
            tableMain.ColumnCount = 2;
            tableMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            tableMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            tableMain.Controls.Add(labelReportJs, 0, 0);
            tableMain.Controls.Add(labelReportInput, 1, 0);
            tableMain.Controls.Add(textBoxReportJs, 0, 1);
            tableMain.Controls.Add(textBoxReportInput, 1, 1);
            tableMain.Controls.Add(buttonRunReport, 0, 2);
            tableMain.Controls.Add(textBoxReportOutput, 1, 2);
            tableMain.Controls.Add(labelWriteJs, 0, 3);
            tableMain.Controls.Add(labelWriteInput, 1, 3);
            tableMain.Controls.Add(textBoxWriteJs, 0, 4);
            tableMain.Controls.Add(textBoxWriteInput, 1, 4);
            tableMain.Controls.Add(buttonRunWrite, 0, 5);
            tableMain.Controls.Add(textBoxWriteOutput, 1, 5);
            tableMain.Dock = DockStyle.Fill;
            tableMain.Name = "tableMain";
            tableMain.RowCount = 6;
            tableMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 28f));
            tableMain.RowStyles.Add(new RowStyle(SizeType.Percent, 35f));
            tableMain.RowStyles.Add(new RowStyle(SizeType.Percent, 15f));
            tableMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 28f));
            tableMain.RowStyles.Add(new RowStyle(SizeType.Percent, 35f));
            tableMain.RowStyles.Add(new RowStyle(SizeType.Percent, 15f));
            tableMain.TabIndex = 0;
            // buttonRunReport
            buttonRunReport.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonRunReport.AutoSize = true;
            buttonRunReport.Name = "buttonRunReport";
            buttonRunReport.Size = new Size(160, 30);
            buttonRunReport.Text = "运行 reportJS →";
            buttonRunReport.UseVisualStyleBackColor = true;
            buttonRunReport.Click += buttonRunReport_Click;
            // buttonRunWrite
            buttonRunWrite.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonRunWrite.AutoSize = true;
            buttonRunWrite.Name = "buttonRunWrite";
            buttonRunWrite.Size = new Size(160, 30);
            buttonRunWrite.Text = "运行 writeJS →";
            buttonRunWrite.UseVisualStyleBackColor = true;
            buttonRunWrite.Click += buttonRunWrite_Click;
            // panelBottom
            panelBottom.Controls.Add(buttonOk);
            panelBottom.Controls.Add(buttonCancel);
            panelBottom.Dock = DockStyle.Bottom;
            panelBottom.FlowDirection = FlowDirection.RightToLeft;
            panelBottom.Name = "panelBottom";
            panelBottom.Size = new Size(900, 35);
            panelBottom.TabIndex = 1;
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
            // JavaScriptTestForm
            AcceptButton = buttonOk;
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(900, 600);
            Controls.Add(tableMain);
            Controls.Add(panelBottom);
            Font = new Font("宋体", 12F);
            Name = "JavaScriptTestForm";
            Text = "脚本测试";
            Load += JavaScriptTestForm_Load;
            tableMain.ResumeLayout(false);
            tableMain.PerformLayout();
            panelBottom.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
