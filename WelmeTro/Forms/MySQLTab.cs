/*
 * A wizard page collects MySQL connection details and lets the user pick a database and table from
 * a live server. Connect lists the server's databases into one combo box, picking a database lists
 * its tables into a second, and picking a table enables Next. Validate reads the chosen table's
 * rows and hands them to the main form, then saves the settings to the registry. Initialize
 * reloads those settings and replays the connect and the two picks. The flag m_bEnableNext, shared
 * between the table handler and Initialize, decides whether that replay runs.
 */
using System;
using System.Windows.Forms;
using System.Data;
using WelmeTro.Core;

namespace WelmeTro.Forms
{
    public class MySQLTab : WelmeTro.Forms.iTab
    {
        #region Data members

        /// <summary>
        /// True only while a table other than the placeholder at index 0 is selected. Initialize
        /// checks it to keep the current entries instead of reloading from the registry.
        /// </summary>
        public bool m_bEnableNext;
        private frmMain m_Form;
        private TabPage m_Tab;
        /// <summary>
        /// Set by ResetData and exposed through BResetData. Nothing in this class reads it or
        /// clears it.
        /// </summary>
        private bool m_bResetData;
        /// <summary>
        /// Replaced with a new table on each Validate, and the same instance is handed to the main
        /// form.
        /// </summary>
        private DataTable m_dtRecords = new DataTable();

        /// <summary>
        /// Each query method returns 0 on success and fills the error text passed by ref, which
        /// SMSBulkErrors.GetErrorMessage turns into the shown message.
        /// </summary>
        private MySQL m_objMySQL = new MySQL();

        /// <summary>
        /// These stay null until the constructor looks them up on the tab by key.
        /// </summary>
        TextBox txtServer = null;
        TextBox txtPort = null;
        TextBox txtUser = null;
        TextBox txtPassword = null;
        Button btnConnect = null;
        ComboBox cmbDatabase = null;
        ComboBox cmbTable = null;
        Label lblDatabase = null;
        Label lblTable = null;

        #endregion

        #region Properties

        public bool BResetData
        {
            get
            {
                return m_bResetData;
            }
        }

        #endregion

        #region Constructor

        public MySQLTab()
        {
            Logger.WriteLine(">> MySQLTab");

            // Requires an open form named "frmMain" whose tab control holds "tabMySQL". If either
            // is missing, the null result fails on the next member access.
            m_Form = (frmMain)System.Windows.Forms.Application.OpenForms["frmMain"];
            m_Tab = m_Form.tcContainer.TabPages["tabMySQL"];

            // If a "MySQL_" key is not found the lookup yields null, and the event subscriptions
            // below then throw.
            txtServer = (TextBox)m_Tab.Controls["MySQL_txtServer"];
            txtPort = (TextBox)m_Tab.Controls["MySQL_txtPort"];
            txtUser = (TextBox)m_Tab.Controls["MySQL_txtUser"];
            txtPassword = (TextBox)m_Tab.Controls["MySQL_txtPassword"];
            btnConnect = (Button)m_Tab.Controls["MySQL_btnConnect"];
            cmbDatabase = (ComboBox)m_Tab.Controls["MySQL_cmbDatabase"];
            cmbTable = (ComboBox)m_Tab.Controls["MySQL_cmbTable"];
            lblDatabase = (Label)m_Tab.Controls["MySQL_lblDatabase"];
            lblTable = (Label)m_Tab.Controls["MySQL_lblTable"];

            btnConnect.Click += new EventHandler(btnConnect_Click);
            cmbDatabase.SelectedIndexChanged += new EventHandler(cmbDatabase_SelectedIndexChanged);
            cmbTable.SelectedIndexChanged += new EventHandler(cmbTable_SelectedIndexChanged);

            Logger.WriteLine("<< MySQLTab, result:0");
        }

        #endregion

        #region iTab Methods

        /// <summary>
        /// Called everytime tab becomes activated.
        /// </summary> 
        public int Initialize()
        {
            Logger.WriteLine(">> MySQLTab::Initialize");

            m_Form.lblHeaderText.Text = "Enter MySQL Details";

            m_Form.tcContainer.SelectedTab = m_Form.tcContainer.TabPages["tabMySQL"];

            // When a table is already chosen the entered values are kept as they are. Otherwise
            // Next is disabled and the registry values are reloaded, which can reconnect and
            // reselect, and may enable Next again through the table handler.
            if (m_bEnableNext)
            {
                m_Form.btnNext.Enabled = true;
            }
            else
            {
                m_Form.btnNext.Enabled = false;
                ReadRegSettings();
            }

            Logger.WriteLine("<< MySQLTab::Initialize, result:0");
            return 0;
        }

        /// <summary>
        /// Marks the tab data for reset.
        /// </summary>
        public void ResetData()
        {
            Logger.WriteLine(">> MySQLTab::ResetData");
            m_bResetData = true;
            Logger.WriteLine("<< MySQLTab::ResetData, result:0");
        }

        /// <summary>
        /// Return the previous wizard tab.
        /// </summary>
        public iTab GetPreviousPage()
        {
            Logger.WriteLine(">> MySQLTab::GetPreviousPage");
            Logger.WriteLine("<< MySQLTab::GetPreviousPage, result:0");
            return WizardTabs.GetTabClass("tabDbEngineSelect");
        }

        /// <summary>
        /// Return the next wizard tab.
        /// </summary>
        public iTab GetNextPage()
        {
            Logger.WriteLine(">> MySQLTab::GetNextPage");
            Logger.WriteLine("<< MySQLTab::GetNextPage, result:0");
            return WizardTabs.GetTabClass("tabRecordsOverview");
        }

        /// <summary>
        /// Validate tab before moving to next.
        /// </summary>
        public int Validate()
        {
            Logger.WriteLine(">> MySQLTab::GetNextPage");

            int iRetCode = -1;
            // Next stays disabled when the query fails, so the user must re-pick a table to enable
            // it again.
            m_Form.btnNext.Enabled = false;

            m_dtRecords = new System.Data.DataTable();

            string strErrorMsg = string.Empty;

            // Index 0 is the "Select Table" placeholder. In that case no query runs and an empty
            // new DataTable is handed on with result 0.
            if (cmbTable.SelectedIndex != 0)
            {
                Cursor.Current = Cursors.WaitCursor;
                // Get records based on table name passed
                iRetCode = m_objMySQL.GetRecordsTableSQL(ref strErrorMsg, txtServer.Text, txtUser.Text, txtPassword.Text, cmbDatabase.SelectedItem.ToString(), cmbTable.SelectedItem.ToString(), ref m_dtRecords, txtPort.Text);
                // The error code is returned to the caller without showing a message here.
                if (iRetCode != 0)
                {
                    Logger.WriteLine(string.Format("<< MySQLTab::GetNextPage, result:{0}", iRetCode));
                    return iRetCode;
                }
            }

            // Publishes the source and the rows, then resets the records overview tab so it uses
            // the new data.
            m_Form.m_strCurrDatasource = DataSources.MySQL;
            m_Form.m_dtRecords = m_dtRecords;
            WizardTabs.ResetDataTab("tabRecordsOverview");

            iRetCode = 0;
            m_Form.m_strCurrDatasource = DataSources.MySQL;
            m_Form.m_dtRecords = m_dtRecords;

            // Settings are saved only after the records were fetched or the query was skipped.
            SaveRegSettings();

            Logger.WriteLine(string.Format("<< MySQLTab::GetNextPage, result:{0}", iRetCode));
            return iRetCode;
        }

        #endregion

        #region Event Handlers

        private void cmbTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            Logger.WriteLine(">> MySQLTab::cmbTable_SelectedIndexChanged");

            // Index 0 is the placeholder, so only a real table enables Next.
            if (cmbTable.SelectedIndex != 0)
            {
                m_Form.btnNext.Enabled = true;
                m_bEnableNext = true;
            }
            else
            {
                m_Form.btnNext.Enabled = false;
                m_bEnableNext = false;
            }

            Logger.WriteLine("<< MySQLTab::cmbTable_SelectedIndexChanged, result:0");
        }

        private void cmbDatabase_SelectedIndexChanged(object sender, EventArgs e)
        {
            Logger.WriteLine(">> MySQLTab::cmbDatabase_SelectedIndexChanged");

            int iRetCode = -1;
            string strErrorMessage = string.Empty;

            // Choosing the placeholder hides the table list and disables Next.
            if (cmbDatabase.SelectedIndex != 0)
            {
                Cursor.Current = Cursors.WaitCursor;
                DataTable dtTablesList = new DataTable();

                iRetCode = m_objMySQL.GetTablesDatabaseSQL(ref strErrorMessage, txtServer.Text, txtUser.Text, txtPassword.Text, cmbDatabase.SelectedItem.ToString(), ref dtTablesList, txtPort.Text);
                // On failure the earlier table list and its visibility are left unchanged.
                if (iRetCode != 0)
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show(WelmeTro.Core.SMSBulkErrors.GetErrorMessage(iRetCode, strErrorMessage),
                        m_Form.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Logger.WriteLine(string.Format("<< MySQLTab::cmbDatabase_SelectedIndexChanged, result:{0}", iRetCode));
                    return;
                }

                // The placeholder goes first, so table names start at index 1. For example, tables
                // "a" and "b" give the items "Select Table", "a", "b".
                cmbTable.Items.Clear();
                cmbTable.Items.Add("Select Table");

                // Update drop-down list with table list.
                for (int i = 0; i < dtTablesList.Rows.Count; i++)
                {
                    // Only the first column of each returned row is used as the name.
                    cmbTable.Items.Add(dtTablesList.Rows[i].ItemArray[0].ToString());
                }

                // After Clear the index is -1, so setting 0 raises the table handler, which
                // disables Next.
                cmbTable.SelectedIndex = 0;
                cmbTable.Visible = true;
                lblTable.Visible = true;
                Cursor.Current = Cursors.Default;
            }
            else
            {
                cmbTable.Visible = false;
                lblTable.Visible = false;
                m_Form.btnNext.Enabled = false;
            }

            iRetCode = 0;

            Logger.WriteLine(string.Format("<< MySQLTab::cmbDatabase_SelectedIndexChanged, result:{0}", iRetCode));
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            Logger.WriteLine(">> MySQLTab::btnConnect_Click");
            int iRetCode = -1;
            string strErrorMessage = string.Empty;

            // All four fields must be non-empty, including the password.
            if (txtPassword.Text != string.Empty && txtServer.Text != string.Empty
                && txtPort.Text != string.Empty && txtUser.Text != string.Empty)
            {
                // The old table choice is hidden and Next disabled before the query, so a failed
                // connect cannot leave a stale selection usable.
                m_Form.btnNext.Enabled = false;
                m_bEnableNext = false;
                cmbTable.Visible = false;
                lblTable.Visible = false;

                Cursor.Current = Cursors.WaitCursor;
                DataTable dtDatabaseList = new DataTable();

                iRetCode = m_objMySQL.GetDatabasesSQL(ref strErrorMessage, txtServer.Text, txtUser.Text, txtPassword.Text, ref dtDatabaseList, txtPort.Text);
                if (iRetCode == 0)
                {
                    // ADD OR remove DATABASES
                    cmbDatabase.Items.Clear();
                    // The placeholder keeps database names at index 1 and up.
                    cmbDatabase.Items.Add("Select Database");

                    // Update drop-down list with database list.
                    for (int i = 0; i < dtDatabaseList.Rows.Count; i++)
                    {
                        cmbDatabase.Items.Add(dtDatabaseList.Rows[i].ItemArray[0].ToString());
                    }

                    // Moving from -1 to 0 runs the database handler, which hides the table list.
                    cmbDatabase.SelectedIndex = 0;
                    cmbDatabase.Visible = true;
                    lblDatabase.Visible = true;
                    Cursor.Current = Cursors.Default;
                }
            }
            else
            {
                iRetCode = SMSBulkErrors.SMSbulk_FILL_IN_ALL_REQUIRED_FIELDS;
            }

            // Both failure paths, empty fields and a failed query, hide the database list and show
            // the message built from the code and the server's error text.
            if (iRetCode != 0)
            {
                cmbDatabase.Visible = false;
                lblDatabase.Visible = false;
                MessageBox.Show(WelmeTro.Core.SMSBulkErrors.GetErrorMessage(iRetCode, strErrorMessage), m_Form.Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            Logger.WriteLine(string.Format("<< MySQLTab::btnConnect_Click, failed, result:{0}", iRetCode));
            Cursor.Current = Cursors.Default;
        }

        #endregion

        #region Helper Methods


        private void SaveRegSettings()
        {
            // The hash is built from the server, port, database and table text only, so changing
            // the user or password leaves it unchanged.
            m_Form.m_strDatasourceHash = MD5Hasher.CreateMD5Hash(txtServer.Text + txtPort.Text + cmbDatabase.Text + cmbTable.Text);

            // The folder must be set before the writes, because each Write goes into it.
            RegistryEditer.SetKeyFolder(RegistryKeys.MySQL.MySQLTab);
            RegistryEditer.Write(RegistryKeys.MySQL.Server, txtServer.Text);
            RegistryEditer.Write(RegistryKeys.MySQL.Port, txtPort.Text);
            RegistryEditer.Write(RegistryKeys.MySQL.User, txtUser.Text);
            // Only the password uses the protected write; the other values are written with plain
            // Write.
            RegistryEditer.WriteProtected(RegistryKeys.MySQL.Password, txtPassword.Text);
            RegistryEditer.Write(RegistryKeys.MySQL.Database, cmbDatabase.Text);
            RegistryEditer.Write(RegistryKeys.MySQL.Table, cmbTable.Text);
        }

        private void ReadRegSettings()
        {
            // Pending window messages are processed before the registry reads and the connect
            // below.
            Application.DoEvents();

            // Read settings
            RegistryEditer.SetKeyFolder(RegistryKeys.MySQL.MySQLTab);
            // One buffer is reused for every read.
            string strValue = string.Empty;

            RegistryEditer.Read(RegistryKeys.MySQL.Server, ref strValue);
            txtServer.Text = strValue;

            RegistryEditer.Read(RegistryKeys.MySQL.Port, ref strValue);
            // Port and user replace the current text only when a value was stored. Server and
            // password are always replaced, even with an empty value.
            if (strValue != string.Empty)
                txtPort.Text = strValue;

            RegistryEditer.Read(RegistryKeys.MySQL.User, ref strValue);
            if (strValue != string.Empty)
                txtUser.Text = strValue;

            RegistryEditer.ReadProtected(RegistryKeys.MySQL.Password, ref strValue);
            txtPassword.Text = strValue;

            if (txtServer.Text != string.Empty)
            {
                // Runs the connect handler. If the connect succeeds, the database list is filled
                // and made visible; if a field is empty, the required-fields message is shown
                // instead.
                btnConnect.PerformClick();
            }

            int itemIndex = 0;
            // Visibility of the database list is how a successful connect is detected here.
            if (cmbDatabase.Visible)
            {
                RegistryEditer.Read(RegistryKeys.MySQL.Database, ref strValue);
                // FindString returns the first item that starts with the stored text, or -1 if
                // none does. For example, "sales" selects whichever of "sales" or "sales_archive"
                // is listed first.
                itemIndex = cmbDatabase.FindString(strValue);
                if (itemIndex != -1)
                    cmbDatabase.SelectedIndex = itemIndex;
            }

            if (cmbTable.Visible)
            {
                RegistryEditer.Read(RegistryKeys.MySQL.Table, ref strValue);
                // A match at a real table index runs the table handler, which enables Next and
                // sets m_bEnableNext.
                itemIndex = cmbTable.FindString(strValue);
                if (itemIndex != -1)
                    cmbTable.SelectedIndex = itemIndex;
            }
        }

        #endregion
    }
}
