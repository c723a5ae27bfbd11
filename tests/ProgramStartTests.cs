/*
 * Tests the gateway program's start-up. The first test runs the assembly's entry point with
 * --validate on a temporary JSON config and checks the exit codes and the printed point counts.
 * The second picks a model in the start dialog and checks that the main window's tree and title
 * follow that choice.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IxsaNor.BACnetMqttGateway;
using Xunit;

namespace GatewayTools.Tests
{
    public class ProgramStartTests
    {
        /// <summary>
        /// Calls the gateway assembly's entry point by reflection, as a command line would, and
        /// returns its result as the exit code.
        /// </summary>
        static int main(params string[] args)
        {
            return (int)typeof(MainForm).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        [Fact]
        public void ValidateCountsThePointsOfAConfigFile()
        {
            string path = Path.Combine(Path.GetTempPath(), "validate_" + Guid.NewGuid().ToString("N") + ".json");
            // One coil, two holding registers and one virtual point, matching the counts asserted
            // below.
            File.WriteAllText(path, @"{
  ""modbus"": { ""serial_ports"": [ { ""port"": ""COM1"", ""mode"": ""master"", ""masters"": [ { ""slaves"": [ { ""slave_id"": 1,
    ""registers"": { ""coils"": { ""tags"": [ { ""name"": ""c1"", ""type"": ""bool"", ""address"": 0 } ] },
                     ""holding_registers"": { ""tags"": [ { ""name"": ""h1"", ""type"": ""int16"", ""address"": 0 },
                                                          { ""name"": ""h2"", ""type"": ""int16"", ""address"": 1 } ] } } } ] } ] } ] },
  ""virtual"": [ { ""name"": ""v1"", ""type"": ""float32"", ""formula"": ""1"" } ]
}");
            // Redirects the console so main's printout can be inspected; the finally block
            // restores it even when an assertion fails.
            var old = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Assert.Equal(0, main("--validate", path));
                // Reuses the same path with broken JSON, so the second run returns 1 and prints
                // JSON ERROR.
                File.WriteAllText(path, "{ not json");
                Assert.Equal(1, main("--validate", path));
            }
            finally
            {
                Console.SetOut(old);
                File.Delete(path);
            }
            string text = output.ToString();
            Assert.Contains("coils(DO):        1", text);
            Assert.Contains("holding_registers(AO): 2", text);
            Assert.Contains("virtual: 1", text);
            Assert.Contains("JSON ERROR", text);
        }

        [Fact]
        public void ModelPickerChoosesTheModelWhoseSectionsTheTreeShows()
        {
            Ui.Run(() =>
            {
                var form = new MainForm();
                // Registered before form.Show so the handler is already polling when the modal
                // model dialog opens.
                Ui.OnDialog<SelectModelForm>(dlg =>
                {
                    ListBox list = Ui.Find<ListBox>(dlg, "listBoxModels");
                    // Selects the model by its text, not by a fixed index.
                    list.SelectedIndex = list.Items.Cast<object>().ToList().FindIndex(m => m.ToString() == "MB-MQTT");
                    Ui.Find<Button>(dlg, "buttonOk").PerformClick();
                });
                form.Show();
                TreeView tree = Ui.Get<TreeView>(form, "treeView");
                var top = tree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToList();
                Assert.Contains("MQTT", top);
                Assert.DoesNotContain("BACnet", top);
                Assert.EndsWith("MB-MQTT", form.Text);
                form.Close();
            });
        }
    }
}
