/*
 * Runs the wizard step where the user picks a Microsoft SQL Server source: first a server and
 * login, then a database, then a table. The constructor binds to controls already placed on the
 * main form's tab and restores saved settings. Restoring replays the connect, database and table
 * events, so the lists refill themselves. Connecting fills the database list, choosing a database
 * fills the table list, and choosing a table enables Next. Validate then loads the chosen table's
 * records, hands them to the main form and saves the choices for the next run.
 */
using System;
using System.Data;
using System.Windows.Forms;

using WelmeTro.Core;

namespace WelmeTro.Forms
{
    public class MSSQLTab : iTab
    {
        #region Members
        /// <summary>
        /// Main form found by name in the constructor. The header label, Next button, tab container
        /// and the shared records and hash fields all belong to it.
        /// </summary>
        private frmMain m_Form;
        private TabPage m_Tab;
        /// <summary>
        /// Set by ResetData and exposed through BResetData; nothing in this class clears it.
        /// </summary>
        private Boolean m_bResetData = false;
        /// <summary>
        /// Replaced with a fresh table at the start of each Validate and filled by reference, so
        /// rows from an earlier load are not carried into a new attempt.
        /// </summary>
        private System.Data.DataTable       m_dtRecords         = new DataTable();
        /// <summary>
        /// One helper instance serves all three lookups: databases, tables and records.
        /// </summary>
        private WelmeTro.Core.SQLServer     m_objSQL            = new WelmeTro.Core.SQLServer();

        /// <summary>
        /// These control fields are not created here; the constructor looks each one up by name on
        /// the tab.
        /// </summary>
        private TextBox                     txtServer;
        private TextBox                     txtUser;
        private TextBox                     txtPassword;
        private RadioButton                 rbWindows;
        private RadioButton                 rbSQL;
        private Button                      btnConnect;
        private ComboBox                    cmbDatabase;
        private ComboBox                    cmbTable;
        private Label                       lblDatabase;
        private Label                       lblTable;

        /// <summary>
        /// Mirrors whether Next should be enabled, so Initialize can restore the shared button when
        /// the page is shown again. The connect, database and table handlers keep it in step.
        /// </summary>
        public Boolean                      m_bEnableNext       = false;



        #endregion

        public MSSQLTab()
        {
            WelmeTro.Core.Logger.WriteLine(">> MSSQLTab");

            #region GetControls

            // Requires the main form to be open under the name frmMain and to hold a tab named
            // tabMSSQL with these named controls. A missing control leaves its field null, and the
            // handler wiring below then throws.
            m_Form = ((WelmeTro.Forms.frmMain)(Application.OpenForms["frmMain"]));
            m_Tab = m_Form.tcContainer.TabPages["tabMSSQL"];

            txtServer               = (TextBox)(this.m_Tab.Controls["MSSQL_txtServer"]);
            txtUser                 = (TextBox)(this.m_Tab.Controls["MSSQL_txtUser"]);
            txtPassword             = (TextBox)(this.m_Tab.Controls["MSSQL_txtPassword"]);
            rbWindows               = (RadioButton)(this.m_Tab.Controls["MSSQL_rbWindows"]);
            rbSQL                   = (RadioButton)(this.m_Tab.Controls["MSSQL_rbSQL"]);
            btnConnect              = (Button)(this.m_Tab.Controls["MSSQL_btnConnect"]);
            cmbDatabase             = (ComboBox)(this.m_Tab.Controls["MSSQL_cmbDatabase"]);
            cmbTable                = (ComboBox)(this.m_Tab.Controls["MSSQL_cmbTable"]);
            lblDatabase             = (Label)(this.m_Tab.Controls["MSSQL_lblDatabase"]);
            lblTable                = (Label)(this.m_Tab.Controls["MSSQL_lblTable"]);

            // Handlers are wired before ReadRegSettings because restoring depends on them: the
            // replayed connect click fills the databases, and selecting a database fills the
            // tables.
            rbWindows.CheckedChanged            += new System.EventHandler(this.rbWindows_CheckedChanged);
            btnConnect.Click                    += new System.EventHandler(this.btnConnect_Click);
            cmbDatabase.SelectedIndexChanged    += new System.EventHandler(this.cmbDatabase_SelectedIndexChanged);
            cmbTable.SelectedIndexChanged       += new System.EventHandler(this.cmbTable_SelectedIndexChanged);

            ReadRegSettings();

            #endregion

            WelmeTro.Core.Logger.WriteLine("<< MSSQLTab, result:0");
        }

        #region Implementins iTab

        public Boolean BResetData
        {
            get
            {
                return m_bResetData;
            }
        }

        public int Initialize()
        {
            WelmeTro.Core.Logger.WriteLine(">> MSSQLTab::Initialize");

            m_Form.lblHeaderText.Text = "Enter MS SQL Server Details";

            m_Form.tcContainer.SelectedTab = m_Form.tcContainer.TabPages["tabMSSQL"];

            // Restores Next from the remembered flag, since the button is shared with other pages;
            // the reassignments leave the flag unchanged.
            if (m_bEnableNext)
            {
                m_Form.btnNext.Enabled = true;
                m_bEnableNext = true;
            }
            else
            {
                m_Form.btnNext.Enabled = false;
                m_bEnableNext = false;
            }

            // Re-reading on every show overwrites the server box with the saved value and
            // reconnects when it is not empty, so both lists are rebuilt and the saved database
            // and table are selected again.
            ReadRegSettings();

            WelmeTro.Core.Logger.WriteLine("<< MSSQLTab::Initialize, result:0");
            return 0;
        }

        public void ResetData()
        {
            WelmeTro.Core.Logger.WriteLine(">> MSSQLTab::ResetData");

            // Only raises the flag; callers read it through BResetData.
            m_bResetData = true;

            WelmeTro.Core.Logger.WriteLine("<< MSSQLTab::ResetData, result:0");
        }

        public iTab GetPreviousPage()
        {
            WelmeTro.Core.Logger.WriteLine(">> MSSQLTab::GetPreviousPage");

            WelmeTro.Core.Logger.WriteLine("<< MSSQLTab::GetPreviousPage, result:0");
            // Page order is fixed: back always leads to the engine selection page, whatever the
            // state.
            return WizardTabs.GetTabClass("tabDbEngineSelect");
        }

        public iTab GetNextPage()
        {
            WelmeTro.Core.Logger.WriteLine(">> MSSQLTab::GetNextPage");

            WelmeTro.Core.Logger.WriteLine("<< MSSQLTab::GetNextPage, result:0");
            return WizardTabs.GetTabClass("tabRecordsOverview");
        }

        public int Validate()
        {
            WelmeTro.Core.Logger.WriteLine(">> MSSQLTab::Validate");

            int iResult = -1;

            // Next is disabled here on both outcomes, and nothing in this method enables it again
            // after a successful load.
            m_Form.btnNext.Enabled = false;
            m_dtRecords = new System.Data.DataTable();
            String strErrorArgument = string.Empty;

            // Index 0 is the placeholder entry. With it selected no query runs, iResult becomes 0,
            // and the empty table just created is what reaches the main form.
            if (cmbTable.SelectedIndex != 0)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                // Windows authentication is passed as a flag; the user and password texts are sent
                // either way.
                iResult = m_objSQL.GetRecordsTableSQL(txtServer.Text,
                                                      txtUser.Text,
                                                      txtPassword.Text,
                                                      cmbDatabase.SelectedItem.ToString(),
                                                      cmbTable.SelectedItem.ToString(),
                                                      ref m_dtRecords,
                                                      ref strErrorArgument,
                                                      rbWindows.Checked);
            }
            else
            {
                iResult = 0;
            }

            if (iResult == 0)
            {
                // On success the records and the source kind are published and the overview page's
                // data reset is requested. Settings are saved after that, and SaveRegSettings also
                // refreshes the main form's datasource hash.
                m_Form.m_dtRecords = m_dtRecords;
                m_Form.m_strCurrDatasource = DataSources.MSSQL;
                WizardTabs.ResetDataTab("tabRecordsOverview");
                SaveRegSettings();
                iResult = 0;
            }

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

            WelmeTro.Core.Logger.WriteLine(string.Format("<< MSSQLTab::Validate, result:{0}", iResult));
            return iResult;
        }

        #endregion

        #region MS SQL Controls Events

        private void cmbTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            WelmeTro.Core.Logger.WriteLine(">> frmMSSQL::cmbTable_SelectedIndexChanged");

            // Any index other than 0 counts as a chosen table and enables Next; the placeholder at
            // 0 disables it.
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

            WelmeTro.Core.Logger.WriteLine("<< frmMSSQL::cmbTable_SelectedIndexChanged, result:0");
        }

        private void cmbDatabase_SelectedIndexChanged(object sender, EventArgs e)
        {
            WelmeTro.Core.Logger.WriteLine(">> frmMSSQL::cmbDatabase_SelectedIndexChanged");

            int iResult = -1;
            string strError = string.Empty;

            // Index 0 is the "Select Database" placeholder, so only a real database triggers a
            // table lookup.
            if (cmbDatabase.SelectedIndex != 0)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                System.Data.DataTable dtTables = new System.Data.DataTable();
                if ((iResult = m_objSQL.GetTablesDatabaseSQL(txtServer.Text,
                                                             txtUser.Text,
                                                             txtPassword.Text,
                                                             cmbDatabase.SelectedItem.ToString(),
                                                             ref dtTables,
                                                             ref strError,
                                                             rbWindows.Checked)) == 0)
                {

                    // The list is rebuilt with the placeholder first, so table names start at
                    // index 1 and the index 0 checks in Validate and the table handler keep
                    // meaning nothing chosen.
                    cmbTable.Items.Clear();
                    cmbTable.Items.Add("Select Table");
                    // Every row returned by the query, the first included, becomes an entry.
                    for (int iRow = 0; iRow < dtTables.Rows.Count; iRow++)
                    {
                        // Only the first column of each returned row is used as the table name.
                        cmbTable.Items.Add(dtTables.Rows[iRow].ItemArray[0].ToString());
                    }

                    // Selecting the placeholder raises cmbTable_SelectedIndexChanged, which
                    // disables Next until a table is picked.
                    cmbTable.SelectedIndex = 0;
                    cmbTable.Visible = true;
                    lblTable.Visible = true;
                }

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                
            }
            else
            {
                // Choosing the placeholder clears the later step: Next goes off and the table list
                // is hidden. Setting iResult to 0 skips the error box below.
                m_Form.btnNext.Enabled = false;
                m_bEnableNext = false;
                cmbTable.Visible = false;
                lblTable.Visible = false;
                iResult = 0;
            }


            // A failed lookup hides the table list and shows the message for the returned code,
            // together with the text the helper passed back.
            if (iResult != 0)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                cmbTable.Visible = false;
                lblTable.Visible = false;
                System.Windows.Forms.MessageBox.Show(SMSBulkErrors.GetErrorMessage(iResult, strError), this.m_Form.Text,
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            WelmeTro.Core.Logger.WriteLine(string.Format("<< frmMSSQL::cmbDatabase_SelectedIndexChanged, result:{0}", iResult));
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            WelmeTro.Core.Logger.WriteLine(">> MSSQLTab::btnTestConn_Click");

            int iResult = -1;
            string strError = string.Empty;

            if (txtServer.Text != string.Empty)
            {
                // Reconnecting drops any earlier table choice, so Next is disabled and the table
                // list hidden before the query runs.
                m_Form.btnNext.Enabled = false;
                m_bEnableNext = false;
                cmbTable.Visible = false;
                lblTable.Visible = false;

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                System.Data.DataTable dtDatabases = new System.Data.DataTable();
                if ((iResult = m_objSQL.GetDatabasesSQL(txtServer.Text, 
                                                        txtUser.Text, 
                                                        txtPassword.Text, 
                                                        ref dtDatabases, 
                                                        ref strError,
                                                        rbWindows.Checked)) == 0)
                {
                    cmbDatabase.Items.Clear();
                    cmbDatabase.Items.Add("Select Database");
                    // Every row returned by the query, the first included, becomes a database entry.
                    for (int iRow = 0; iRow < dtDatabases.Rows.Count; iRow++)
                    {
                        cmbDatabase.Items.Add(dtDatabases.Rows[iRow].ItemArray[0].ToString());
                    }

                    // When this changes the index, the database handler runs its placeholder
                    // branch, which hides the table list and keeps Next disabled.
                    cmbDatabase.SelectedIndex = 0;
                    cmbDatabase.Visible = true;
                    lblDatabase.Visible = true;
                } 
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(SMSBulkErrors.GetErrorMessage(SMSBulkErrors.SMSbulk_FILL_IN_ALL_REQUIRED_FIELDS, string.Empty), this.m_Form.Text,
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                // Set to 0 only so the general error block below does not show a second message.
                iResult = 0;
            }

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

            if (iResult != 0)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                // A failed connect hides the database list, so the restore steps in
                // ReadRegSettings skip their database and table selection.
                cmbDatabase.Visible = false;
                lblDatabase.Visible = false;
                System.Windows.Forms.MessageBox.Show(SMSBulkErrors.GetErrorMessage(iResult, strError), this.m_Form.Text,
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            WelmeTro.Core.Logger.WriteLine(string.Format("<< MSSQLTab::btnTestConn_Click, result:{0}", iResult));
        }

        #endregion

        #region Settings

        private void SaveRegSettings()
        {
            // The hash input is the server name concatenated with the database and table names.
            m_Form.m_strDatasourceHash = WelmeTro.Core.MD5Hasher.CreateMD5Hash(txtServer.Text + cmbDatabase.Text + cmbTable.Text);

            // ReadRegSettings selects the same folder before reading, so the values written here
            // are the ones read back later.
            WelmeTro.Core.RegistryEditer.SetKeyFolder(WelmeTro.Core.RegistryKeys.MSSQL.MSSQLTab);


            WelmeTro.Core.RegistryEditer.Write(WelmeTro.Core.RegistryKeys.MSSQL.Host,
                txtServer.Text);

            // Login and password are stored only for SQL authentication. The password uses the
            // protected write, and ReadRegSettings reads it back with ReadProtected.
            if (rbWindows.Checked)
            {
                WelmeTro.Core.RegistryEditer.Write(WelmeTro.Core.RegistryKeys.MSSQL.AuthMethod,
                    "Windows");
            }
            else
            {
                WelmeTro.Core.RegistryEditer.Write(WelmeTro.Core.RegistryKeys.MSSQL.AuthMethod,
                    "Sql");

                WelmeTro.Core.RegistryEditer.Write(WelmeTro.Core.RegistryKeys.MSSQL.Login,
                    txtUser.Text);

                WelmeTro.Core.RegistryEditer.WriteProtected(WelmeTro.Core.RegistryKeys.MSSQL.Password,
                    txtPassword.Text);
            }

            // The combo boxes' Text holds the displayed entry, which is the selected name after a
            // normal choice.
            WelmeTro.Core.RegistryEditer.Write(WelmeTro.Core.RegistryKeys.MSSQL.Database,
                cmbDatabase.Text);

            WelmeTro.Core.RegistryEditer.Write(WelmeTro.Core.RegistryKeys.MSSQL.Table,
                cmbTable.Text);
        }

        private void ReadRegSettings()
        {
            Application.DoEvents();

            WelmeTro.Core.RegistryEditer.SetKeyFolder(WelmeTro.Core.RegistryKeys.MSSQL.MSSQLTab);

            string strValue = string.Empty;
            // One string is reused for every read that follows.
            WelmeTro.Core.RegistryEditer.Read(WelmeTro.Core.RegistryKeys.MSSQL.Host, ref strValue);
            txtServer.Text = strValue;

            WelmeTro.Core.RegistryEditer.Read(WelmeTro.Core.RegistryKeys.MSSQL.AuthMethod, ref strValue);

            // Only the exact stored words Windows and Sql select a method. Any other value leaves
            // both radio buttons as they were, and login details are loaded only for Sql.
            if (strValue == "Windows")
            {
                rbWindows.Checked = true;
            }
            else if (strValue == "Sql")
            {
                rbSQL.Checked = true;

                WelmeTro.Core.RegistryEditer.Read(WelmeTro.Core.RegistryKeys.MSSQL.Login, ref strValue);

                // An empty saved login leaves the box's current text in place, while the password
                // is assigned even when empty.
                if (strValue != string.Empty)
                {
                    txtUser.Text = strValue;
                }

                WelmeTro.Core.RegistryEditer.ReadProtected(WelmeTro.Core.RegistryKeys.MSSQL.Password, ref strValue);
                txtPassword.Text = strValue;

            }

            if (txtServer.Text != string.Empty)
            {
                // Replays the connect click. On success it shows the database list, which the
                // visibility checks below depend on.
                btnConnect.PerformClick();
            }

            int iIndex;

            // Example: saved database Sales and table Orders. The connect fills the databases and
            // FindStringExact returns the index of Sales, say 3. Selecting it runs the database
            // handler, which loads and shows the tables. The table block then selects Orders, and
            // its handler enables Next. A name no longer listed gives -1, and the placeholder
            // stays selected.
            if (cmbDatabase.Visible)
            {
                WelmeTro.Core.RegistryEditer.Read(WelmeTro.Core.RegistryKeys.MSSQL.Database, ref strValue);
                // Exact matches, so a saved name does not select a longer one that begins with it.
                iIndex = cmbDatabase.FindStringExact(strValue);
                if (iIndex != -1)
                    cmbDatabase.SelectedIndex = iIndex;
            }

            if (cmbTable.Visible)
            {
                WelmeTro.Core.RegistryEditer.Read(WelmeTro.Core.RegistryKeys.MSSQL.Table, ref strValue);
                iIndex = cmbTable.FindStringExact(strValue);
                if (iIndex != -1)
                    cmbTable.SelectedIndex = iIndex;
            }

        }

        #endregion

        /// <summary>
        /// Runs whenever rbWindows is checked or unchecked, so choosing rbSQL also reaches it
        /// through the paired radio button.
        /// </summary>
        private void rbWindows_CheckedChanged(object sender, EventArgs e)
        {

            WelmeTro.Core.Logger.WriteLine(">> MSSQLTab::rbWindows_CheckedChanged");

            if (rbSQL.Checked)
            {
                this.txtUser.ReadOnly = false;
                this.txtPassword.ReadOnly = false;
            }

            // Windows authentication locks the credential boxes and hides both lists, so the user
            // must connect again before picking a database.
            if (rbWindows.Checked)
            {
                this.txtPassword.ReadOnly = true;
                this.txtUser.ReadOnly = true;
                cmbDatabase.Visible = false;
                cmbTable.Visible = false;
                lblDatabase.Visible = false;
                lblTable.Visible = false;
            }

            WelmeTro.Core.Logger.WriteLine("<< MSSQLTab::rbWindows_CheckedChanged, result:0");
        }
    }
}
