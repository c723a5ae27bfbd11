/*
 * Checks that the mode combo for channel 4 group 6 on a shown CANET_410 form enables exactly the
 * text boxes that mode uses, for each of its three modes.
 */
using System.Windows.Forms;
using IxsaNor;
using Xunit;

namespace GatewayTools.Tests
{
    public class Canet410Tests
    {
        [Fact]
        public void EachModeEnablesTheFieldsItUses()
        {
            Ui.Run(() =>
            {
                var form = new CANET_410();
                form.Show();
                ComboBox mode = Ui.Find<ComboBox>(form, "comboBox_CANET410Chan4Group6Type");
                string[] names = { "StartIP", "StopIP", "Port", "sPort" };
                // 客户端、TCP服务器、UDP 各自启用的字段
                bool[][] expected =
                {
                    new[] { false, false, false, false },
                    new[] { true, true, true, false },
                    new[] { true, false, true, true },
                };
                Assert.Equal(3, mode.Items.Count);
                for (int m = 0; m < 3; m++)
                {
                    // Setting SelectedIndex from code raises the combo's change event, so each row
                    // of the table is checked after the form has reacted. Row 0 expects every box
                    // disabled.
                    mode.SelectedIndex = m;
                    for (int i = 0; i < names.Length; i++)
                        Assert.Equal(expected[m][i], Ui.Find<TextBox>(form, "textBox_CANET410Chan4Group6" + names[i]).Enabled);
                }
                form.Close();
            });
        }
    }
}
