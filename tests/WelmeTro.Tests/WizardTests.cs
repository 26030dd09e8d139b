using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WelmeTro.Tests
{
    /// <summary>
    /// The Bulk Message Wizard's jobs (W1-W10), each driven through Program.Main's window in a
    /// process of its own (WizardHost). The static methods with a WizardDriver argument run in that
    /// process; the facts start them and check what they left in the message database.
    /// </summary>
    public class WizardTests
    {
        private const string Channels = "SMTP;1001;Office mail server;1\nPOP3;2001;Office mailbox;1\nGSMMODEM;3001;GSM modem;1\nSMPP;3002;SMPP provider;1\n";

        private static string Csv
        {
            get { return Path.Combine(Environment.GetEnvironmentVariable("AXMMCFG_DATA"), "recipients.csv"); }
        }

        private static TestStore NewStore(string strChannels = Channels)
        {
            var store = new TestStore("StandaloneProcessing=1\n", strChannels);
            File.AppendAllText(Path.Combine(store.Folder, "options.ini"), "BulkWizardLogFile=" + Path.Combine(store.Folder, "BulkWizard.log") + "\n");
            File.WriteAllText(Path.Combine(store.Folder, "recipients.csv"),
                "Name,Phone,Email,Note\n" +
                "Ann,+31611111111,ann@example.org,hi\n" +
                "Bob,+31622222222,bob@example.org,yo\n" +
                "Bob,+31622222222,bob@example.org,yo\n" +
                "Cees,+31633333333,cees@example.org,\"" + new string('x', 170) + "\"\n" +
                "Dirk,+31644444444,dirk@example.org,ok\n" +
                "Eva,+31655555555,,ok\n");
            return store;
        }

        private static string NewHome()
        {
            string strHome = Path.Combine(Path.GetTempPath(), "wizard-home-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strHome);
            return strHome;
        }

        // W1 and W10 //////////////////////////////////////////////////////////

        [Fact]
        public void StartPageListsTheEnabledChannelsOfEachKindAndWritesTheTraceLog()
        {
            using (var store = NewStore("SMTP;1001;Office mail server;0\nGSMMODEM;3001;GSM modem;1\nSMPP;3002;SMPP provider;1\n"))
            {
                WizardHost.Run(store, NewHome(), nameof(ChannelLists));

                string[] log = File.ReadAllLines(Path.Combine(store.Folder, "BulkWizard.log"));
                Assert.Contains(log, l => l.EndsWith("] >> frmMain::frmMain_Load"));
                Assert.Contains(log, l => l.EndsWith("]   >> MainTab::Initialize"));
            }
        }

        public static void ChannelLists(WizardDriver wizard)
        {
            Assert.Equal("tabMain", wizard.CurrentPage);
            var cbbxChannels = wizard.Control<ComboBox>("Main_cbbxChannels");
            Assert.True(wizard.Ui(() => wizard.Control<RadioButton>("Main_rbSMS").Checked));
            Assert.Equal(new[] { "0000 - Any available channel", "3001 - GSM modem", "3002 - SMPP provider" }, wizard.Ui(() => cbbxChannels.Items.Cast<string>().ToArray()));
            Assert.Equal("3001 - GSM modem", wizard.Ui(() => cbbxChannels.Text));
            Assert.True(wizard.NextEnabled);

            wizard.Check("Main_rbEmail", true);
            Assert.Equal(new[] { "(No outgoing E-Mail channels enabled)" }, wizard.Ui(() => cbbxChannels.Items.Cast<string>().ToArray()));
            Assert.False(wizard.NextEnabled);
        }
    }
}
