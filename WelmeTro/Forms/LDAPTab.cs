/*
 * Collects an LDAP server, user and password, previews the directory records in a grid, and passes
 * the records to the main form when the user moves on. Connect builds a new LDAP object from the
 * three text boxes and loads records; success enables Next and sets m_bEnableNext and
 * m_bResetData. Any edit in the three boxes disables Next. Initialize keeps the current state when
 * Next was already enabled, otherwise it reloads saved settings, which start a connect when a host
 * is stored. Validate queries the LDAP object again, stores the results on the main form with LDAP
 * as the data source, marks the records overview tab for reset and saves the settings.
 */
using System;
using System.Windows.Forms;
using System.Data;

namespace WelmeTro.Forms
{
    /// <summary>
    /// LDAP tab class. Implements functionality for the LDAP tab.
    /// </summary>
    public class LDAPTab : iTab
    {
        #region Class Members
        private frmMain m_Form;
        private TabPage m_Tab;
        /// <summary>
        /// Starts false; a successful Connect or ResetData sets it, and nothing in this class
        /// clears it.
        /// </summary>
        private bool m_bResetData = false;
        public bool m_bEnableNext;
        private TextBox txtServer;
        private TextBox txtUser;
        private TextBox txtPassword;
        private Button btnConnect;
        /// <summary>
        /// Created anew by each Connect; Validate uses it, so it expects a Connect to have run
        /// first.
        /// </summary>
        private WelmeTro.Core.Database.LDAP m_objLDAP;
        private DataGridView dgvRecords;
        /// <summary>
        /// Holds only the preview rows; Validate loads a separate table for the main form.
        /// </summary>
        private DataTable m_dtResults;
        #endregion

        #region Construction / Destruction
        public LDAPTab()
        {
            Core.Logger.WriteLine(">> LDAPTab");

            m_Form = (frmMain)Application.OpenForms["frmMain"];
            m_Tab = m_Form.tcContainer.TabPages["tabLDAP"];
            txtServer = (TextBox)m_Tab.Controls["LDAP_txtServer"];
            txtUser = (TextBox)m_Tab.Controls["LDAP_txtUser"];
            txtPassword = (TextBox)m_Tab.Controls["LDAP_txtPassword"];
            btnConnect = (Button)m_Tab.Controls["LDAP_btnConnect"];
            dgvRecords = (DataGridView)m_Tab.Controls["LDAP_dgvRecords"];

            btnConnect.Click += new EventHandler(btnConnect_Click);
            // All three connection boxes share one handler, so any edit forces a new Connect.
            txtServer.TextChanged += new EventHandler(txtConnection_TextChanged);
            txtUser.TextChanged += new EventHandler(txtConnection_TextChanged);
            txtPassword.TextChanged += new EventHandler(txtConnection_TextChanged);

            Core.Logger.WriteLine("<< LDAPTab, result:0");
        }
        #endregion

        #region iTab Members
        public bool BResetData
        {
            get { return m_bResetData; }
        }

        /// <summary>
        /// Initialize the tab.
        /// </summary>
        /// <returns>0 on success, otherwise -1</returns>
        public int Initialize()
        {
            Core.Logger.WriteLine(">> LDAPTab::Initialize");

            // Set the header text.
            m_Form.lblHeaderText.Text = "Enter LDAP Server Details";

            m_Form.tcContainer.SelectedTab = m_Form.tcContainer.TabPages["tabLDAP"];

            // After a successful Connect Next is re-enabled; otherwise saved settings are
            // reloaded.
            if (m_bEnableNext == true)
            {
                m_Form.btnNext.Enabled = true;
            }
            else
            {
                m_Form.btnNext.Enabled = false;
                ReadRegSettings();
            }

            Core.Logger.WriteLine("<< LDAPTab::Initialize, result:0");
            return (0);
        }

        public void ResetData()
        {
            Core.Logger.WriteLine(">> LDAPTab::ResetData");

            m_bResetData = true;

            Core.Logger.WriteLine("<< LDAPTab::ResetData, result:0");
        }

        /// <summary>
        /// Gets the previous page
        /// </summary>
        /// <returns>The tabtype of the previous page.</returns>
        public iTab GetPreviousPage()
        {
            Core.Logger.WriteLine(">> LDAPTab::GetPreviousPage");            
         
            Core.Logger.WriteLine("<< LDAPTab::GetPreviousPage, result:0");
            return WizardTabs.GetTabClass("tabMainDatasource");
        }

        /// <summary>
        /// Gets the next page
        /// </summary>
        /// <returns>The tabtype of the next page.</returns>
        public iTab GetNextPage()
        {
            Core.Logger.WriteLine(">> LDAPTab::GetNextPage");

            Core.Logger.WriteLine("<< LDAPTab::GetNextPage, result:0");
            return WizardTabs.GetTabClass("tabRecordsOverview");
        }

        /// <summary>
        /// Validates the user's input.
        /// </summary>
        public int Validate()
        {
            Core.Logger.WriteLine(">> MainTab::GetNextPage");

            int iRetVal = -1;
            m_Form.btnNext.Enabled = false;
            string strOutError = string.Empty;
            DataTable dtRecords = new DataTable();

            // A fresh query on the existing connection object; on failure the error is shown and
            // Next stays disabled.
            if ((iRetVal = m_objLDAP.GetRecords(ref strOutError, ref dtRecords)) != 0)
            {
                MessageBox.Show(Core.SMSBulkErrors.GetErrorMessage(iRetVal, strOutError),
                                m_Form.Text,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
            else
            {
                //return records referenced later.
                m_Form.m_dtRecords = dtRecords;
                m_Form.m_strCurrDatasource = Core.DataSources.LDAP;

                WizardTabs.ResetDataTab("tabRecordsOverview");

                // Settings are saved only after a successful load.
                SaveRegSettings();
                iRetVal = 0;
            }

            Core.Logger.WriteLine(String.Format("<< MainTab::GetNextPage, result:{0}", iRetVal));

            return iRetVal;
        }
        #endregion

        private void btnConnect_Click(object sender, EventArgs e)
        {
            Core.Logger.WriteLine(">> LDAPTab::btnConnect_Click");

            Cursor.Current = Cursors.WaitCursor;

            int iRetVal = -1;
            string strError = String.Empty;

            // The constructor reports its status through iRetVal and its error text through
            // strError; the object is assigned even when that status is nonzero.
            m_objLDAP = new Core.Database.LDAP(ref strError, 
                                               txtServer.Text, 
                                               txtUser.Text, 
                                               txtPassword.Text,
                                               ref iRetVal);

            if (iRetVal == 0)
            {
                m_dtResults = new DataTable();

                if ((iRetVal = m_objLDAP.GetRecords(ref strError, ref m_dtResults)) == 0)
                {
                    // Clearing the source first drops the old binding before the new table is
                    // bound.
                    dgvRecords.DataSource = null;
                    dgvRecords.DataSource = m_dtResults;
                    iRetVal = 0;
                }//if                    
            }//if

            Cursor.Current = Cursors.Default;

            if (iRetVal != 0)
            {
                MessageBox.Show(Core.SMSBulkErrors.GetErrorMessage(iRetVal, strError),
                                m_Form.Text,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);

                //Disable next button..
                m_Form.btnNext.Enabled = false;
                m_bEnableNext = false;
            }
            else
            {
                m_Form.btnNext.Enabled = true;
                m_bEnableNext = true;
                // A successful connect also raises the reset flag.
                m_bResetData = true;
            }

            Core.Logger.WriteLine(String.Format("<< LDAPTab::btnConnect_Click, result:{0}", iRetVal));
        }

        /// <summary>
        /// Edited connection values must be connected again before Next uses them.
        /// </summary>
        private void txtConnection_TextChanged(object sender, EventArgs e)
        {
            m_Form.btnNext.Enabled = false;
            m_bEnableNext = false;
        }

        /// <summary>
        /// Save ldap settings to registry.
        /// </summary>
        private void SaveRegSettings()
        {
            // The hash covers only the server, so changing the user or password keeps the same
            // value.
            m_Form.m_strDatasourceHash = WelmeTro.Core.MD5Hasher.CreateMD5Hash(txtServer.Text);

            WelmeTro.Core.RegistryEditer.SetKeyFolder(Core.RegistryKeys.LDAP.LDAPTab);
            WelmeTro.Core.RegistryEditer.Write(Core.RegistryKeys.LDAP.Host, txtServer.Text);
            WelmeTro.Core.RegistryEditer.Write(Core.RegistryKeys.LDAP.Login, txtUser.Text);
            // The password is written with WriteProtected and read back with ReadProtected; the
            // two calls must stay paired.
            WelmeTro.Core.RegistryEditer.WriteProtected(Core.RegistryKeys.LDAP.Password, txtPassword.Text);
        }

        /// <summary>
        /// Read ldap settings from registry.
        /// </summary>
        private void ReadRegSettings()
        {
            // Login and password are read first and the host last, so both are filled in before
            // the host triggers a connect.
            WelmeTro.Core.RegistryEditer.SetKeyFolder(Core.RegistryKeys.LDAP.LDAPTab);
            string strValue = String.Empty;
        
            WelmeTro.Core.RegistryEditer.Read(Core.RegistryKeys.LDAP.Login, ref strValue);
            txtUser.Text = strValue;

            WelmeTro.Core.RegistryEditer.ReadProtected(Core.RegistryKeys.LDAP.Password, ref strValue);
            txtPassword.Text = strValue;

            WelmeTro.Core.RegistryEditer.Read(Core.RegistryKeys.LDAP.Host, ref strValue);
           
            // Connect runs automatically only when a host was stored. Setting the server text
            // fires TextChanged, which disables Next until the click succeeds.
            if (strValue != String.Empty)
            {
                //Setting the server and running btnconnect click
                txtServer.Text = strValue;

                // Lets the form repaint before a possibly slow connect.
                System.Windows.Forms.Application.DoEvents();

                btnConnect.PerformClick();
            }
            
        }
    }//class
}//namespace
