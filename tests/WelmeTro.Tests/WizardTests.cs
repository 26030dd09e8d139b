/*
 * Runs each Bulk Message Wizard scenario in a child process through WizardHost.Run, then checks
 * the messages it left in the store. NewStore adds a trace log path to options.ini and writes a
 * recipients CSV into the store folder. NewHome gives the run a HOME of its own, so settings saved
 * by the wizard start empty. Facts that run two scenarios on the same home depend on the first
 * run's saved settings being shown by the second. Scenario methods run inside the child, where
 * AXMMCFG_DATA names the store folder.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AXMMCFGLib;
using WelmeTro.Core;
using WelmeTro.Forms;
using Xunit;

namespace WelmeTro.Tests
{
    /// <summary>
    /// The Bulk Message Wizard's jobs, each driven through Program.Main's window in a
    /// process of its own (WizardHost). The static methods with a WizardDriver argument run in that
    /// process; the facts start them and check what they left in the message database.
    /// </summary>
    public class WizardTests
    {
        /// <summary>
        /// Four enabled channels: one outgoing and one incoming mail channel, and two SMS channels.
        /// </summary>
        private const string Channels = "SMTP;1001;Office mail server;1\nPOP3;2001;Office mailbox;1\nGSMMODEM;3001;GSM modem;1\nSMPP;3002;SMPP provider;1\n";

        /// <summary>
        /// Read in the child process, where WizardHost.Run has set AXMMCFG_DATA to the store
        /// folder.
        /// </summary>
        private static string Csv
        {
            get { return Path.Combine(Environment.GetEnvironmentVariable("AXMMCFG_DATA"), "recipients.csv"); }
        }

        private static TestStore NewStore(string strChannels = Channels)
        {
            var store = new TestStore("StandaloneProcessing=1\n", strChannels);
            // Sends the wizard's trace log into the store folder, where the start-page fact reads
            // it.
            File.AppendAllText(Path.Combine(store.Folder, "options.ini"), "BulkWizardLogFile=" + Path.Combine(store.Folder, "BulkWizard.log") + "\n");
            // A header and six rows. Rows 2 and 3 are identical, for the duplicate option. Row 4's
            // note is 170 characters, making its SMS the only too-long one. Row 6 has an empty
            // Email, so no mail is made for it.
            File.WriteAllText(Path.Combine(store.Folder, "recipients.csv"),
                "Name,PhoneWork,Phone,EmailWork,Email,Note\n" +
                "Ann,+31701111111,+31611111111,ann@work.example.org,ann@example.org,hi\n" +
                "Bob,+31702222222,+31622222222,bob@work.example.org,bob@example.org,yo\n" +
                "Bob,+31702222222,+31622222222,bob@work.example.org,bob@example.org,yo\n" +
                "Cees,+31703333333,+31633333333,cees@work.example.org,cees@example.org,\"" + new string('x', 170) + "\"\n" +
                "Dirk,+31704444444,+31644444444,dirk@work.example.org,dirk@example.org,ok\n" +
                "Eva,+31705555555,+31655555555,eva@work.example.org,,ok\n");
            return store;
        }

        private static string NewHome()
        {
            // A unique folder for each call, so runs never share settings unless a fact reuses the
            // home.
            string strHome = Path.Combine(Path.GetTempPath(), "wizard-home-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strHome);
            return strHome;
        }

        // Start page and trace log ////////////////////////////////////////////

        [Fact]
        public void StartPageListsTheEnabledChannelsOfEachKindAndWritesTheTraceLog()
        {
            // The mail server's flag is 0, so the wizard finds no enabled outgoing mail channel.
            using (var store = NewStore("SMTP;1001;Office mail server;0\nGSMMODEM;3001;GSM modem;1\nSMPP;3002;SMPP provider;1\n"))
            {
                WizardHost.Run(store, NewHome(), nameof(ChannelLists));

                // The trace log indents nested calls: the page's Initialize appears one level
                // below the window's Load.
                string[] log = File.ReadAllLines(Path.Combine(store.Folder, "BulkWizard.log"));
                Assert.Contains(log, l => l.EndsWith("] >> frmMain::frmMain_Load"));
                Assert.Contains(log, l => l.EndsWith("]   >> MainTab::Initialize"));
            }
        }

        /// <summary>
        /// Runs in the child. It checks the start page's channel list for SMS, then for mail.
        /// </summary>
        public static void ChannelLists(WizardDriver wizard)
        {
            Assert.Equal("tabMain", wizard.CurrentPage);
            var cbbxChannels = wizard.Control<ComboBox>("Main_cbbxChannels");
            Assert.True(wizard.Ui(() => wizard.Control<RadioButton>("Main_rbSMS").Checked));
            // The "0000" entry comes first, followed by each enabled SMS channel. The first real
            // channel is preselected.
            Assert.Equal(new[] { "0000 - Any available channel", "3001 - GSM modem", "3002 - SMPP provider" }, wizard.Ui(() => cbbxChannels.Items.Cast<string>().ToArray()));
            Assert.Equal("3001 - GSM modem", wizard.Ui(() => cbbxChannels.Text));
            Assert.True(wizard.NextEnabled);

            // A reset start page loads its channels again, each once.
            wizard.Ui(() => WizardTabs.ResetDataTab("tabMain"));
            // Leaving and returning runs the reset page's Initialize again, and the list must not
            // double.
            wizard.Next();
            wizard.Back();
            Assert.Equal(new[] { "0000 - Any available channel", "3001 - GSM modem", "3002 - SMPP provider" }, wizard.Ui(() => cbbxChannels.Items.Cast<string>().ToArray()));

            // With the only outgoing mail channel disabled, the list holds just the placeholder,
            // and Next is off.
            wizard.Check("Main_rbEmail", true);
            Assert.Equal(new[] { "(No outgoing E-Mail channels enabled)" }, wizard.Ui(() => cbbxChannels.Items.Cast<string>().ToArray()));
            Assert.False(wizard.NextEnabled);
        }

        // SMS from a CSV file, then the restored settings ///////////////////

        private static readonly XConstants C = new XConstants();

        [Fact]
        public void CsvRecipientsBecomeOneOutgoingSmsPerSelectedRowAndTheSettingsComeBack()
        {
            using (var store = NewStore())
            {
                string strHome = NewHome();
                // Runs SmsFromCsv, which keeps rows 1, 3 and 5 of the five deduplicated rows,
                // taking each Phone column.
                WizardHost.Run(store, strHome, nameof(SmsFromCsv));

                XMessage[] messages = store.Messages();
                Assert.Equal(new[] { "+31611111111", "+31633333333", "+31655555555" }, messages.Select(m => m.ToAddress));
                Assert.Equal("Hi Ann \u2713 hi", messages[0].Body);
                Assert.All(messages, m =>
                {
                    // Modifier is the flash flag ORed with the validity in days, shifted left by
                    // 16 bits: 5 << 16 = 327680.
                    Assert.Equal(new[] { C.MESSAGETYPE_SMS, C.MESSAGEDIRECTION_OUT, C.MESSAGESTATUS_PENDING, 3002, C.MESSAGEPRIORITY_HIGH, C.MESSAGEBODYFORMAT_SMS_TEXT, C.MESSAGECHARSET_UNICODE, C.MESSAGEMODIFIER_SMS_FLASH | (5 << 16) },
                                 new[] { m.TypeID, m.DirectionID, m.StatusID, m.ChannelID, m.Priority, m.BodyFormatID, m.CharsetID, m.Modifier });
                });

                // A second run on the same registry finds every page as it was left, and sends data.
                WizardHost.Run(store, strHome, nameof(SmsSettingsRestored));
                // The first three rows are the first run's. Skip(3) relies on Messages returning
                // them in insertion order.
                XMessage[] data = store.Messages().Skip(3).ToArray();
                Assert.Equal(3, data.Length);
                Assert.All(data, m => Assert.Equal(new[] { C.MESSAGEBODYFORMAT_SMS_DATA, C.MESSAGEMODIFIER_SMS_FLASH | C.MESSAGEMODIFIER_SMS_UDH | (5 << 16) }, new[] { m.BodyFormatID, m.Modifier }));
                // A data body is stored as the hex text was typed, spaces included.
                Assert.Equal("48 65 6C", data[0].Body);
            }
        }

        /// <summary>
        /// The DataTable behind a grid. Reading it on the window's thread through Ui keeps all
        /// access there.
        /// </summary>
        private static DataTable Grid(WizardDriver wizard, string strGrid)
        {
            return wizard.Ui(() => (DataTable)wizard.Control<DataGridView>(strGrid).DataSource);
        }

        /// <summary>Highlights these rows of the records page and clicks Unselect.</summary>
        private static void UnselectRows(WizardDriver wizard, params int[] rows)
        {
            // The Unselect button acts on the highlighted rows, so the old highlight is cleared
            // first.
            var dgv = wizard.Control<DataGridView>("RecordsOverview_dgvRecords");
            wizard.Ui(() => { dgv.ClearSelection(); foreach (int i in rows) dgv.Rows[i].Selected = true; });
            wizard.Click("RecordsOverview_btnUnselect");
        }

        /// <summary>
        /// From the last page before sending: Next shows the confirmation question with the count 3
        /// filled in, and it is answered Yes. The method then waits for the sending page's header
        /// and for the page's Validate to return the exit code.
        /// </summary>
        private static void Send(WizardDriver wizard, int iQuestion, string strHeader)
        {
            wizard.Next();
            Assert.Equal(string.Format(SMSBulkErrors.GetQuestionMessage(iQuestion), 3), wizard.Answer(DialogResult.Yes));
            WizardDriver.WaitFor(() => wizard.CurrentPage == "tabSendSMSMessages" ? "" : null, "the sending page");
            WizardDriver.WaitFor(() => wizard.Ui(() => wizard.Control<Label>("SendSMSMessages_lblHeader").Text) == strHeader ? "" : null, strHeader);
            Assert.True(wizard.NextEnabled);
            // The sending thread sets the page's result (-101) after its last label update.
            WizardDriver.WaitFor(() => wizard.Ui(() => WizardTabs.GetTabClass("tabSendSMSMessages").Validate()) == SMSBulkErrors.SMSBulk_EXIT_APPLICATION ? "" : null, "the sending ended");
            // Close ends the program, so nothing waits on its window after the click.
            wizard.Form.BeginInvoke(new Action(() => wizard.Form.btnNext.PerformClick()));
            wizard.Ended();
        }

        /// <summary>
        /// After each Answer, Next is pressed again to check that the page now accepts.
        /// </summary>
        public static void SmsFromCsv(WizardDriver wizard)
        {
            wizard.Select("Main_cbbxChannels", "3002 - SMPP provider");
            wizard.Next();
            wizard.Check("MainDatasource_rbCsv", true);
            wizard.Next();

            // Data source: an emptied delimiter, then the file; then the preview and its options.
            Assert.Equal("tabCSV", wizard.CurrentPage);
            // An empty delimiter makes loading the file fail with 50023, and Next stays off.
            wizard.SetText("CSV_cbbxDelimiters", "");
            wizard.Click("CSV_btnBrowse");
            wizard.ChooseFile(Csv);
            Assert.Equal(SMSBulkErrors.GetErrorMessage(50023, string.Empty), wizard.Answer(DialogResult.OK));
            Assert.False(wizard.NextEnabled);
            wizard.Select("CSV_cbbxDelimiters", ";");
            wizard.Select("CSV_cbbxDelimiters", ",");
            // Only five of the six data rows are shown, the first five, with the duplicate still
            // in.
            Assert.Equal(new[] { "Ann", "Bob", "Bob", "Cees", "Dirk" }, Grid(wizard, "CSV_dgvPreview").Rows.Cast<DataRow>().Select(r => r["Name"].ToString()));
            // An emptied qualifier builds no reader, so Next waits for one.
            wizard.SetText("CSV_cbbxTextQualifier", "");
            Assert.False(wizard.NextEnabled);
            // A filled qualifier builds a reader again. The double quote is restored next, since
            // row 4's long note is quoted with it.
            wizard.Select("CSV_cbbxTextQualifier", "'");
            Assert.True(wizard.NextEnabled);
            wizard.Select("CSV_cbbxTextQualifier", "\"");
            wizard.Check("CSV_cbxFirstRowHeader", false);
            // Without the header option, the header line becomes the first data row.
            Assert.Equal("Name", Grid(wizard, "CSV_dgvPreview").Rows[0][0]);
            wizard.Check("CSV_cbxFirstRowHeader", true);
            wizard.Check("CSV_cbxRemoveDuplicateRecords", true);
            // With duplicates removed, the five rows are the distinct ones, now including the last
            // row.
            Assert.Equal(new[] { "Ann", "Bob", "Cees", "Dirk", "Eva" }, Grid(wizard, "CSV_dgvPreview").Rows.Cast<DataRow>().Select(r => r["Name"].ToString()));
            wizard.Next();

            // Records: every row loaded; none selected is refused, then Bob and Dirk are left out.
            Assert.Equal("tabRecordsOverview", wizard.CurrentPage);
            // The records page loads all five deduplicated rows.
            Assert.Equal(5, wizard.Ui(() => wizard.Form.m_dtRecords.Rows.Count));
            UnselectRows(wizard, 0, 1, 2, 3, 4);
            wizard.Next();
            Assert.Equal(SMSBulkErrors.GetErrorMessage(50026, string.Empty), wizard.Answer(DialogResult.OK));
            Assert.Equal("tabRecordsOverview", wizard.CurrentPage);
            // Every row is still highlighted from the Unselect above, so Select checks all of them
            // again before rows 1 and 3 are left out.
            wizard.Click("RecordsOverview_btnSelect");
            UnselectRows(wizard, 1, 3);
            wizard.Next();

            // Back on the records page, every box cleared in the grid itself is refused too.
            wizard.Back();
            var dgv = wizard.Control<DataGridView>("RecordsOverview_dgvRecords");
            // Clears the check column (cell 0) directly, without the Unselect button.
            wizard.Ui(() => { foreach (DataGridViewRow row in dgv.Rows) row.Cells[0].Value = false; });
            wizard.Next();
            Assert.Equal(SMSBulkErrors.GetErrorMessage(50026, string.Empty), wizard.Answer(DialogResult.OK));
            // Everything is highlighted so that Select checks every row again.
            wizard.Ui(() => dgv.SelectAll());
            wizard.Click("RecordsOverview_btnSelect");
            UnselectRows(wizard, 1, 3);
            wizard.Next();

            // Format: data must be hex; a Unicode character asks first; then the message settings.
            Assert.Equal("tabFormatSMSMessage", wizard.CurrentPage);
            wizard.Select("FormatSMS_cbbxToField", "Phone");
            wizard.Select("FormatSMS_cbbxFormat", "Data");
            wizard.SetText("FormatSMS_txtMessageFormat", "Hi %Name% \u2713 %Note%");
            wizard.Next();
            // Text that is not hex is refused under the Data format with 50032.
            Assert.Equal(SMSBulkErrors.GetErrorMessage(50032, string.Empty), wizard.Answer(DialogResult.OK));
            wizard.Select("FormatSMS_cbbxFormat", "Text");
            wizard.Next();
            // The check mark needs a Unicode character set. Answering No keeps the wizard on this
            // page.
            Assert.Equal(SMSBulkErrors.GetErrorMessage(50024, string.Empty), wizard.Answer(DialogResult.No));
            Assert.Equal("tabFormatSMSMessage", wizard.CurrentPage);
            wizard.Select("FormatSMS_cbbxCharacterSet", "Unicode");
            wizard.Select("FormatSMS_cbbxPriority", "High");
            wizard.Check("FormatSMS_cbFlash", true);
            wizard.SetText("FormatSMS_txtValidity", "5 days");
            wizard.Next();
            // A validity that is not a plain number is refused with 50027. "5" is accepted and
            // shows no box.
            Assert.Equal(SMSBulkErrors.GetErrorMessage(50027, string.Empty), wizard.Answer(DialogResult.OK));
            wizard.SetText("FormatSMS_txtValidity", "5");
            wizard.Next();
            wizard.NoMessageBox();

            // Preview: the preview lists each message; the too-long filter only Cees's.
            Assert.Equal("tabSMSMessagesOverview", wizard.CurrentPage);
            var lsbMessages = wizard.Control<ListBox>("SMSMessagesOverview_lsbMessages");
            Assert.Equal(3, wizard.Ui(() => lsbMessages.Items.Count));
            // Picks the filter's second entry, which leaves only the row with the 170-character
            // note.
            wizard.Select("SMSMessagesOverview_cbbxMessagesToLong", wizard.Ui(() => wizard.Control<ComboBox>("SMSMessagesOverview_cbbxMessagesToLong").Items[1].ToString()));
            Assert.Equal(new[] { "+31633333333" }, wizard.Ui(() => lsbMessages.Items.Cast<SMSMessage>().Select(m => m.PhoneNumber).ToArray()));

            // Create the messages.
            Send(wizard, 50100, "3 SMS Message(s) were successfully created.");
        }

        public static void SmsSettingsRestored(WizardDriver wizard)
        {
            Assert.Equal("3002 - SMPP provider", wizard.Ui(() => wizard.Control<ComboBox>("Main_cbbxChannels").Text));
            wizard.Next();
            Assert.True(wizard.Ui(() => wizard.Control<RadioButton>("MainDatasource_rbCsv").Checked));
            wizard.Next();
            // The CSV path, the delimiter and the duplicate option come back from the first run.
            Assert.Equal(new[] { Csv, ",", "True" }, wizard.Ui(() => new[] { wizard.Control<TextBox>("CSV_txtCSVFile").Text, wizard.Control<ComboBox>("CSV_cbbxDelimiters").Text, wizard.Control<CheckBox>("CSV_cbxRemoveDuplicateRecords").Checked.ToString() }));
            wizard.Next();
            // The records are unselected again in this run, leaving the same three rows.
            UnselectRows(wizard, 1, 3);
            wizard.Next();
            Assert.Equal(new[] { "Phone", "Text", "Unicode", "High", "True", "Hi %Name% \u2713 %Note%" }, wizard.Ui(() => new[] { "FormatSMS_cbbxToField", "FormatSMS_cbbxFormat", "FormatSMS_cbbxCharacterSet", "FormatSMS_cbbxPriority", "FormatSMS_cbFlash", "FormatSMS_txtMessageFormat" }
                .Select(n => wizard.Control<Control>(n) is CheckBox ? wizard.Control<CheckBox>(n).Checked.ToString() : wizard.Control<Control>(n).Text).ToArray()));
            // Switches to data with UDH. The message gains the UDH flag, and the hex text is
            // stored as typed.
            wizard.Select("FormatSMS_cbbxFormat", "Data");
            wizard.Check("FormatSMS_cbUDH", true);
            wizard.SetText("FormatSMS_txtValidity", "5");
            wizard.SetText("FormatSMS_txtMessageFormat", "48 65 6C");
            wizard.Next();
            Send(wizard, 50100, "3 SMS Message(s) were successfully created.");
        }

        [Fact]
        public void SendingWithoutTheMessageStoreShowsItsErrorAndCreatesNothing()
        {
            using (var store = NewStore())
            {
                // SmsWithoutStore moves the data folder away before sending, so no message may be
                // stored.
                WizardHost.Run(store, NewHome(), nameof(SmsWithoutStore));
                Assert.Empty(store.Messages());
            }
        }

        /// <summary>
        /// Uses the defaults: the preselected channel, the CSV's default delimiter and every
        /// record.
        /// </summary>
        public static void SmsWithoutStore(WizardDriver wizard)
        {
            wizard.Next();
            wizard.Check("MainDatasource_rbCsv", true);
            wizard.Next();
            wizard.Click("CSV_btnBrowse");
            wizard.ChooseFile(Csv);
            wizard.Next();
            wizard.Next();
            wizard.Select("FormatSMS_cbbxToField", "Phone");
            wizard.SetText("FormatSMS_txtMessageFormat", "Hi %Name%");
            wizard.Next();

            // The message store's folder is gone by the time the messages are saved.
            Environment.SetEnvironmentVariable("AXMMCFG_DATA", Path.Combine(Path.GetTempPath(), "no-such-folder-" + Guid.NewGuid().ToString("N")));
            wizard.Next();
            wizard.Answer(DialogResult.Yes);
            WizardDriver.WaitFor(() => wizard.Ui(() => WizardTabs.GetTabClass("tabSendSMSMessages").Validate()) == SMSBulkErrors.SMSBulk_EXIT_APPLICATION ? "" : null, "the sending ended");
            // The sending page shows the store's error and reports zero messages.
            Assert.Equal(new[] { "True", "The data folder named by AXMMCFG_DATA does not exist.", "0 SMS Message(s) were successfully created." },
                         wizard.Ui(() => new[] { wizard.Control<Label>("SendSMSMessages_lblError").Visible.ToString(), wizard.Control<Label>("SendSMSMessages_lblError").Text, wizard.Control<Label>("SendSMSMessages_lblHeader").Text }));
        }

        // Database sources, then their restored settings ////////////////////

        [Fact]
        public void DatabaseSourcesListEveryDatabaseAndTableAndKeepTheirPasswordsEncrypted()
        {
            using (var store = NewStore())
            {
                string strHome = NewHome();
                WizardHost.Run(store, strHome, nameof(DatabaseSources));
                WizardHost.Run(store, strHome, nameof(DatabaseSourcesRestored));
            }
        }

        private static string[] Items(WizardDriver wizard, string strComboBox)
        {
            return wizard.Ui(() => wizard.Control<ComboBox>(strComboBox).Items.Cast<object>().Select(o => o.ToString()).ToArray());
        }

        /// <summary>
        /// SetKeyFolder chooses the page's registry folder, and Read then fills the value from it.
        /// The two run in that order on the window's thread.
        /// </summary>
        private static string SavedPassword(WizardDriver wizard, object objTab, object objKey)
        {
            return wizard.Ui(() => { string strValue = string.Empty; RegistryEditer.SetKeyFolder(objTab); RegistryEditer.Read(objKey, ref strValue); return strValue; });
        }

        public static void DatabaseSources(WizardDriver wizard)
        {
            wizard.Next();
            wizard.Check("MainDatasource_rbDatabase", true);
            wizard.Next();
            wizard.Check("Engine_rbMSSQL", true);
            wizard.Next();

            // MS SQL Server: every database and every table is listed, the first ones included.
            Assert.Equal("tabMSSQL", wizard.CurrentPage);
            // The SQL Server form takes the port after a comma.
            wizard.SetText("MSSQL_txtServer", "127.0.0.1,14330");
            wizard.Check("MSSQL_rbSQL", true);
            wizard.SetText("MSSQL_txtUser", "wizard");
            wizard.SetText("MSSQL_txtPassword", "wizard");
            wizard.Click("MSSQL_btnConnect");
            // System databases are listed as well as the user's.
            Assert.Contains("bulkwizard", Items(wizard, "MSSQL_cmbDatabase"));
            Assert.Contains("information_schema", Items(wizard, "MSSQL_cmbDatabase"));
            wizard.Select("MSSQL_cmbDatabase", "bulkwizard");
            // The table list starts with the "Select Table" placeholder.
            Assert.Equal(new[] { "Select Table", "recipients" }, Items(wizard, "MSSQL_cmbTable"));
            wizard.Select("MSSQL_cmbTable", "recipients");
            wizard.Next();
            Assert.Equal(3, wizard.Ui(() => wizard.Form.m_dtRecords.Rows.Count));

            // MySQL, the same way.
            wizard.Back();
            wizard.Back();
            wizard.Check("Engine_rbMySQL", true);
            wizard.Next();
            Assert.Equal("tabMySQL", wizard.CurrentPage);
            wizard.SetText("MySQL_txtServer", "127.0.0.1");
            wizard.SetText("MySQL_txtPort", "3306");
            wizard.SetText("MySQL_txtUser", "wizard");
            wizard.SetText("MySQL_txtPassword", "wizard");
            wizard.Click("MySQL_btnConnect");
            wizard.Select("MySQL_cmbDatabase", "bulkwizard");
            Assert.Equal(new[] { "Select Table", "recipients" }, Items(wizard, "MySQL_cmbTable"));
            wizard.Select("MySQL_cmbTable", "recipients");
            wizard.Next();
            Assert.Equal(3, wizard.Ui(() => wizard.Form.m_dtRecords.Rows.Count));

            // Neither password is in the registry as it was typed.
            Assert.DoesNotContain(SavedPassword(wizard, RegistryKeys.MySQL.MySQLTab, RegistryKeys.MySQL.Password), new[] { "", "wizard" });
            Assert.DoesNotContain(SavedPassword(wizard, RegistryKeys.MSSQL.MSSQLTab, RegistryKeys.MSSQL.Password), new[] { "", "wizard" });
        }

        public static void DatabaseSourcesRestored(WizardDriver wizard)
        {
            // The first run ended on MySQL, so three Nexts reach the MySQL page with its saved
            // settings.
            wizard.Next();
            wizard.Next();
            wizard.Next();
            // The restored password connects again and the saved table is chosen.
            Assert.Equal(new[] { "tabMySQL", "wizard", "recipients" }, new[] { wizard.CurrentPage, wizard.Ui(() => wizard.Control<TextBox>("MySQL_txtPassword").Text), wizard.Ui(() => wizard.Control<ComboBox>("MySQL_cmbTable").Text) });
            wizard.Next();
            Assert.Equal(3, wizard.Ui(() => wizard.Form.m_dtRecords.Rows.Count));
        }

        // E-mail ///////////////////////////////////////////////////////////

        [Fact]
        public void CsvRecipientsBecomeOneEmailPerCheckedRowWithCcAndBcc()
        {
            using (var store = NewStore())
            {
                string strHome = NewHome();
                // EmailFromCsv leaves out rows 2 and 3. Row 6 has no Email, so three mails remain.
                WizardHost.Run(store, strHome, nameof(EmailFromCsv));

                XMessage[] messages = store.Messages();
                Assert.Equal(new[] { "ann@example.org", "cees@example.org", "dirk@example.org" }, messages.Select(m => m.ToAddress));
                // The subject and body templates filled from the first row.
                Assert.Equal(new[] { "Hello Ann", "Dear Ann, hi" }, new[] { messages[0].Subject, messages[0].Body });
                Assert.All(messages, m =>
                {
                    Assert.Equal(new[] { "boss@example.org", "archive@example.org" }, new[] { m.CcAddress, m.BccAddress });
                    Assert.Equal(new[] { C.MESSAGETYPE_EMAIL, C.MESSAGEDIRECTION_OUT, 1001, C.MESSAGEBODYFORMAT_EMAIL_HTML, C.MESSAGEPRIORITY_LOW },
                                 new[] { m.TypeID, m.DirectionID, m.ChannelID, m.BodyFormatID, m.Priority });
                });

                // The recipient column comes back as it was chosen.
                WizardHost.Run(store, strHome, nameof(EmailSettingsRestored));
            }
        }

        public static void EmailSettingsRestored(WizardDriver wizard)
        {
            Assert.True(wizard.Ui(() => wizard.Control<RadioButton>("Main_rbEmail").Checked));
            wizard.Next();
            wizard.Next();
            wizard.Next();
            // Leaves out the same rows, then checks that the recipient column and subject come
            // back.
            UnselectRows(wizard, 1, 2);
            wizard.Next();
            Assert.Equal(new[] { "Email", "Hello %Name%" }, wizard.Ui(() => new[] { wizard.Control<ComboBox>("FormatEmail_cbbxTo").Text, wizard.Control<TextBox>("FormatEmail_txtSubject").Text }));
        }

        public static void EmailFromCsv(WizardDriver wizard)
        {
            wizard.Check("Main_rbEmail", true);
            // No "any channel" entry is offered for mail, only the enabled outgoing mail channel.
            Assert.Equal(new[] { "1001 - Office mail server" }, wizard.Ui(() => wizard.Control<ComboBox>("Main_cbbxChannels").Items.Cast<string>().ToArray()));
            wizard.Next();
            wizard.Check("MainDatasource_rbCsv", true);
            wizard.Next();
            wizard.Click("CSV_btnBrowse");
            wizard.ChooseFile(Csv);
            // The default delimiter and qualifier load the file without a message box.
            wizard.NoMessageBox();
            wizard.Next();

            // The two Bobs are unchecked on the records page; Eva has no address.
            UnselectRows(wizard, 1, 2);
            wizard.Next();

            Assert.Equal("tabFormatEmailMessage", wizard.CurrentPage);
            wizard.Select("FormatEmail_cbbxTo", "Email");
            wizard.SetText("FormatEmail_txtSubject", "Hello %Name%");
            wizard.SetText("FormatEmail_txtEmailMessage", "Dear %Name%, %Note%");
            wizard.SetText("FormatEmail_txtCc", "boss@example.org");
            wizard.SetText("FormatEmail_txtBcc", "archive@example.org");
            wizard.Select("FormatEmail_cbbxFormat", "HTML");
            wizard.Select("FormatEmail_cbbxPriority", "Low");
            wizard.Next();

            Assert.Equal("tabEmailMessagesOverview", wizard.CurrentPage);
            // Three of the four checked rows are listed; the row without an Email is left out.
            Assert.Equal(3, wizard.Ui(() => wizard.Control<ListBox>("EMailMessagesOverview_lsbEmails").Items.Count));

            // Dirk left out on the records page: the preview lists two; taken back in, three.
            wizard.Back();
            wizard.Back();
            // Row 5 is unchecked, so the preview drops to two messages.
            UnselectRows(wizard, 4);
            wizard.Next();
            wizard.Next();
            Assert.Equal(2, wizard.Ui(() => wizard.Control<ListBox>("EMailMessagesOverview_lsbEmails").Items.Count));
            wizard.Back();
            wizard.Back();
            // Row 5 is still highlighted, so Select checks only it again, and the preview is back
            // to three.
            wizard.Click("RecordsOverview_btnSelect");
            wizard.Next();
            wizard.Next();
            Assert.Equal(3, wizard.Ui(() => wizard.Control<ListBox>("EMailMessagesOverview_lsbEmails").Items.Count));
            // 50101 is the mail confirmation question.
            Send(wizard, 50101, "3 E-Mail Message(s) were successfully created.");
        }
    }
}
