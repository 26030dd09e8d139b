/*
 * Lets the user pick an Access database file and one of its tables as the wizard's data source,
 * then loads that table into the main form. The constructor finds its controls by name on the
 * tabAccess page of the open frmMain and wires up the browse button and the table combo. Connect
 * runs from browsing, or from Initialize when m_bEnableNext is set. It opens the file through
 * m_objAccess, prompting for a password while the password failure code comes back, and FillTables
 * then lists the tables. Validate queries the chosen table, hands the rows and the data source to
 * the form, resets the records overview tab, and saves the file, password and table to the
 * registry so that ReadRegSettings can restore them.
 */
using System;
using System.Data;
using System.Windows.Forms;
using WelmeTro.Forms;
using WelmeTro.Core;

namespace WelmeTro.Forms
{
    public class AccessTab : iTab
    {
        /// <summary>
        /// Public, so other code can set it. Initialize uses it to decide whether Next starts
        /// enabled and whether the saved registry settings are reloaded, and the table combo keeps
        /// it in step with Next.
        /// </summary>
        public bool m_bEnableNext;
        private frmMain m_Form;
        private TabPage m_Tab;
        /// <summary>
        /// Set by ResetData and exposed through BResetData; nothing in this class clears it.
        /// </summary>
        private bool m_bResetData = false;
        private TextBox txtDatabase;
        private Button btnBrowse;
        private ComboBox cmbTable;
        private Label lblTable;
        /// <summary>
        /// Holds the connection state, including m_strPassword, across Connect, Validate and
        /// SaveRegSettings.
        /// </summary>
        private Access m_objAccess = new Access();

        public AccessTab()
        {
            Logger.WriteLine(">> AccessTab");

            // Requires frmMain to be open already, with this tab page and the named controls
            // below; a missing control makes the event wiring throw.
            this.m_Form = (frmMain)Application.OpenForms["frmMain"];
            this.m_Tab = this.m_Form.tcContainer.TabPages["tabAccess"];

            this.txtDatabase = (TextBox)m_Tab.Controls["Access_txtDatabase"];
            this.btnBrowse = (Button)m_Tab.Controls["Access_btnBrowse"];
            this.cmbTable = (ComboBox)m_Tab.Controls["Access_cmbTable"];
            this.lblTable = (Label)m_Tab.Controls["Access_lblTable"];

            btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            this.cmbTable.SelectedIndexChanged += new EventHandler(this.cmbTable_SelectedIndexChanged);

            Logger.WriteLine("<< AccessTab, result:0");
        }
        public bool BResetData
        {
            get
            {
                return m_bResetData;
            }
        }

        #region tab SELECT_DATA_SOURCE interface methods

        /// <summary>
        /// Shows the Access page. When a table was picked before (m_bEnableNext true), Next is
        /// enabled and the last file, password and table are reloaded from the registry, which
        /// reconnects and may show dialogs. Returns 0 on both paths.
        /// </summary>
        public int Initialize()
        {
            Logger.WriteLine(">> AccessTab::Initialize");

            m_Form.lblHeaderText.Text = "Select an Access Database";

            m_Form.tcContainer.SelectedTab = this.m_Form.tcContainer.TabPages["tabAccess"];

            if (m_bEnableNext == true)
            {
                m_Form.btnNext.Enabled = true;

                ReadRegSettings();
            }
            else
            {
                m_Form.btnNext.Enabled = false;
            }
            
            Logger.WriteLine("<< AccessTab::Initialize, result:0");

            return 0;
        }

        public void ResetData()
        {
            Logger.WriteLine(">> AccessTab::ResetData");

            this.m_bResetData = true;

            Logger.WriteLine("<< AccessTab::ResetData, result:0");
        }

        /// <summary>
        /// The Access page sits between the engine selection tab and the records overview tab.
        /// </summary>
        public iTab GetPreviousPage()
        {
            Logger.WriteLine(">> AccessTab::GetPreviousPage");

            Logger.WriteLine("<< AccessTab::GetPreviousPage, result:0");

            return WizardTabs.GetTabClass("tabDbEngineSelect");
        }

        public iTab GetNextPage()
        {
            Logger.WriteLine(">> AccessTab::GetNextPage");

            Logger.WriteLine("<< AccessTab::GetNextPage, result:0");

            return WizardTabs.GetTabClass("tabRecordsOverview");
        }

        /// <summary>
        /// Returns 0 only when both a file and a table name are present and the query on that table
        /// succeeds. Otherwise it returns the error code, and Next stays disabled because it is
        /// switched off first.
        /// </summary>
        public int Validate()
        {
            Logger.WriteLine(">> AccessTab::Validate");

            int iReturnValue = -1;

            this.m_Form.btnNext.Enabled = false;

            string strExceptionMessage = string.Empty;
            DataTable dtRecords = new DataTable();

            if ((txtDatabase.Text != string.Empty) && (cmbTable.Text != string.Empty))
            {
                // A nonzero query result skips handing over the data and saving the settings.
                if ((iReturnValue = this.m_objAccess.ExecuteAccessQuery(ref strExceptionMessage, ref dtRecords, cmbTable.Text)) != 0)
                    goto Exit_Path;
            }
            else
            {
                iReturnValue = SMSBulkErrors.SMSbulk_FILL_IN_ALL_REQUIRED_FIELDS;
                goto Exit_Path;
            }

            // Replacing the records and resetting the overview tab makes that tab rebuild its grid
            // from these rows on its next Initialize.
            this.m_Form.m_dtRecords = dtRecords;
            this.m_Form.m_strCurrDatasource = DataSources.MSAccess;

            WizardTabs.ResetDataTab("tabRecordsOverview");

            // Reached only after a successful query, so the registry holds a file and table that
            // last worked.
            SaveRegSettings();

            iReturnValue = 0;
        Exit_Path:
            Logger.WriteLine(string.Format("<< AccessTab::Validate, result:{0}", iReturnValue));
            return iReturnValue;
        }
        #endregion tab SELECT_DATA_SOURCE interface methods

        private void cmbTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            Logger.WriteLine(string.Format(">> AccessTab::cmbTable_SelectedIndexChanged"));

            // Index 0 is the "Select table" placeholder added by FillTables, so only a real table
            // enables Next. For example, choosing index 1 of [placeholder, Orders] enables Next,
            // and going back to index 0 disables it.
            if (cmbTable.SelectedIndex != 0)
            {
                m_Form.btnNext.Enabled = true;
                this.m_bEnableNext = true;
            }
            else
            {
                m_Form.btnNext.Enabled = false;
                this.m_bEnableNext = false;
            }
            Logger.WriteLine(string.Format("<< AccessTab::cmbTable_SelectedIndexChanged, result:0"));
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            Logger.WriteLine(">> AccessTab::btnBrowse_Click");

            OpenFileDialog openFileDialog = new OpenFileDialog();
            int iReturnValue = -1;
            string strExceptionMessage = string.Empty;

            openFileDialog.Filter = string.Format("Access Database|*{0};*{1}", ".mdb", ".accdb");

            // Cancelling the dialog leaves the path and the table list untouched, and -1 is
            // logged.
            if (openFileDialog.ShowDialog() == DialogResult.OK)
                iReturnValue = this.Connect(openFileDialog.FileName, ref strExceptionMessage);
                                
            Logger.WriteLine(string.Format("<< AccessTab::btnBrowse_Click, result:{0}", iReturnValue));
        }

        /// <summary>
        /// Returns 0 when the file opened and its tables were listed, or when the user cancels the
        /// password prompt, which also clears the path. Any other result is an error code that has
        /// already been shown in a message box. The table controls are hidden and Next is disabled
        /// first, so a failed connect leaves no stale table list.
        /// </summary>
        private int Connect(string strFileName, ref string strExceptionMessage)
        {
            int iReturnValue = -1;

            cmbTable.Visible = false;
            lblTable.Visible = false;

            this.cmbTable.Items.Clear();

            m_Form.btnNext.Enabled = false;
            this.m_bEnableNext = false;

            this.txtDatabase.Text = strFileName;

            DataTable dtResult = new DataTable();

            // The password failure code starts a loop that repeats until the connection succeeds,
            // another error comes back, or the prompt is cancelled.
            if ((iReturnValue = this.m_objAccess.InitAccessConnection(ref strExceptionMessage, txtDatabase.Text)) == SMSBulkErrors.SMSbulk_FAILED_ACCESS_PASSWORD)   //no user name or password transmitted
            {
                while (iReturnValue == SMSBulkErrors.SMSbulk_FAILED_ACCESS_PASSWORD)
                {
                    // A password already held by m_objAccess is tried once and then cleared, so a
                    // wrong held password falls through to the prompt on the next pass.
                    if (m_objAccess.m_strPassword != string.Empty)
                    {
                        this.m_objAccess.ChangePassword(this.m_objAccess.m_strPassword, txtDatabase.Text);
                        m_objAccess.m_strPassword = string.Empty;

                        if ((iReturnValue = this.m_objAccess.CheckConnection(ref strExceptionMessage)) == 0)
                            this.FillTables(dtResult);
                        else
                            MessageBox.Show(SMSBulkErrors.GetErrorMessage(iReturnValue, strExceptionMessage), m_Form.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        dlgPassword dlgPassword = new dlgPassword();
                        dlgPassword.ShowDialog();
                        dlgPassword.Dispose();

                        // A null Tag, meaning the dialog gave no password, is handled as a cancel.
                        if (dlgPassword.Tag != null)
                        {
                            this.m_objAccess.ChangePassword(dlgPassword.Tag.ToString(), txtDatabase.Text);

                            if ((iReturnValue = this.m_objAccess.CheckConnection(ref strExceptionMessage)) == 0)
                                this.FillTables(dtResult);
                            else
                                MessageBox.Show(SMSBulkErrors.GetErrorMessage(iReturnValue, strExceptionMessage), m_Form.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            // Returning 0 here keeps ReadRegSettings from showing an error for a
                            // cancelled prompt.
                            iReturnValue = 0;
                            txtDatabase.Text = string.Empty;
                            return iReturnValue;
                        }
                    }
                }
            }
            else if ((iReturnValue = this.m_objAccess.InitAccessConnection(ref strExceptionMessage, txtDatabase.Text)) != 0)
            {
                MessageBox.Show(SMSBulkErrors.GetErrorMessage(iReturnValue, strExceptionMessage), m_Form.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Reached with 0 after a plain successful open or after the password loop succeeded;
            // the tables are then read and the list is filled.
            if (iReturnValue == 0)
            {
                if ((iReturnValue = m_objAccess.GetTablesAccess(ref strExceptionMessage, ref dtResult)) == 0)
                    this.FillTables(dtResult);
                else
                    MessageBox.Show(SMSBulkErrors.GetErrorMessage(iReturnValue, strExceptionMessage), m_Form.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return iReturnValue;
        }

        /// <summary>
        /// Rebuilds the combo with the placeholder first and then one entry per row of dtResult. It
        /// then selects the placeholder, which fires SelectedIndexChanged and so disables Next.
        /// </summary>
        private void FillTables(DataTable dtResult)
        {
            Logger.WriteLine(string.Format(">> AccessTab::FillTables"));

            cmbTable.Items.Clear();
            cmbTable.Items.Add("Select table");

            for (int i = 0; i < dtResult.Rows.Count; i++)
            {
                // Column index 2 of each row supplies the listed name.
                cmbTable.Items.Add(dtResult.Rows[i].ItemArray[2].ToString());
            }
            cmbTable.SelectedIndex = 0;

            cmbTable.Visible = true;
            lblTable.Visible = true;

            Logger.WriteLine(string.Format("<< AccessTab::FillTables, result:0"));
        }

        private void SaveRegSettings()
        {
            // The hash of path plus table name identifies this source choice to the form; for
            // example, a different table in the same file gives a different hash.
            this.m_Form.m_strDatasourceHash = MD5Hasher.CreateMD5Hash(this.txtDatabase.Text + this.cmbTable.Text);

            RegistryEditer.SetKeyFolder(RegistryKeys.Access.AccessTab);

            RegistryEditer.Write(RegistryKeys.Access.DatabaseFile, this.txtDatabase.Text);
            // The password goes through WriteProtected, unlike the plain Write used for the path
            // and the table.
            RegistryEditer.WriteProtected(RegistryKeys.Access.Password, this.m_objAccess.m_strPassword);
            RegistryEditer.Write(RegistryKeys.Access.Table, this.cmbTable.Text);
        }
        /// <summary>
        /// Reloads the saved file and password, reconnects through Connect, and then reselects the
        /// saved table if the list is shown. DoEvents first lets pending UI work, such as the tab
        /// switch in Initialize, finish before dialogs can appear.
        /// </summary>
        private void ReadRegSettings()
        {
            Application.DoEvents();

            RegistryEditer.SetKeyFolder(RegistryKeys.Access.AccessTab);

            string strValue = string.Empty;

            RegistryEditer.Read(RegistryKeys.Access.DatabaseFile, ref strValue);
            this.txtDatabase.Text = strValue;

            RegistryEditer.ReadProtected(RegistryKeys.Access.Password, ref strValue);

            // A non-empty stored password is handed to m_objAccess before connecting; an empty one
            // leaves it unchanged.
            if (strValue != string.Empty)
                this.m_objAccess.ChangePassword(strValue, txtDatabase.Text);

            string strExceptionMessage = string.Empty;
            int iReturnValue = -1;

            if ((iReturnValue = this.Connect(txtDatabase.Text, ref strExceptionMessage)) != 0)
                MessageBox.Show(SMSBulkErrors.GetErrorMessage(iReturnValue, strExceptionMessage));

            // The combo is visible only after FillTables ran, that is, when the reconnect listed
            // the tables.
            if (cmbTable.Visible == true)
            {
                RegistryEditer.Read(RegistryKeys.Access.Table, ref strValue);

                // An exact match. A table that no longer exists leaves the placeholder selected.
                int iIndex = cmbTable.FindStringExact(strValue);

                if (iIndex != -1)
                    this.cmbTable.SelectedIndex = iIndex;
            }
        }
    }
}
