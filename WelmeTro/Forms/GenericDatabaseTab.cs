/*
 * Takes a connection string and a table name, previews every row of that table in a grid, and
 * hands the rows to the main form when the user moves on. Connect opens the connection and fills
 * the preview; success enables Next and sets m_bEnableNext, which Initialize uses to choose
 * between keeping the current state and reloading saved settings from the registry. Editing either
 * text box disables Next until Connect succeeds again. Validate reads the table captured at the
 * last Connect once more, stores the rows and the data source kind on the main form, marks the
 * records overview tab for reset and saves the settings.
 */
using System;
using System.Windows.Forms;
using System.Data;

namespace WelmeTro.Forms
{
    /// <summary>
    /// GenericDatabase tab class. Implements functionality for the GenericDatabase tab.
    /// </summary>
    public class GenericDatabaseTab : iTab
    {
        private frmMain m_Form = null;
        private TabPage m_Tab = null;
        /// <summary>
        /// True only while the last Connect succeeded and neither text box has changed since;
        /// Initialize restores the Next button from it.
        /// </summary>
        public bool m_bEnableNext = false;
        /// <summary>
        /// Replaced with a new table on every Connect and every Validate.
        /// </summary>
        private DataTable m_dtRecords = new DataTable();
        /// <summary>
        /// Table name captured at Connect time; Validate reads this value rather than the text box.
        /// </summary>
        private string m_strTable = string.Empty;

        private TextBox txtConnectionstring;
        private TextBox txtTable;
        private Button btnConnect;
        private DataGridView dgvPreview;

        private WelmeTro.Core.GenericDatabase m_objGenericDatabase = new WelmeTro.Core.GenericDatabase();
        private bool m_bResetData = true;

        public GenericDatabaseTab()
        {
            Core.Logger.WriteLine(">> GenericDatabaseTab");

            m_Form = (frmMain)Application.OpenForms["frmMain"];
            m_Tab = m_Form.tcContainer.TabPages["tabGenericDatabase"];
            txtConnectionstring = (TextBox)m_Tab.Controls["GenericDatabase_txtConnectionString"];
            txtTable = (TextBox)m_Tab.Controls["GenericDatabase_txtTable"];
            btnConnect = (Button)m_Tab.Controls["GenericDatabase_btnConnect"];
            dgvPreview = (DataGridView)m_Tab.Controls["GenericDatabase_dgvPreview"];
          
            // Both text boxes share CheckTextBoxes, so either edit disables Next and re-evaluates
            // the Connect button.
            txtTable.TextChanged += new EventHandler(txtTable_TextChanged);
            txtConnectionstring.TextChanged += new EventHandler(txtConnectionstring_TextChanged);
            btnConnect.Click += new EventHandler(btnConnect_Click);


            Core.Logger.WriteLine("<< GenericDatabaseTab, result:0");
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            Core.Logger.WriteLine("<< GenericDatabaseTab::btnConnect_Click, result:0");
            
            int iRetVal = -1;
        
            Cursor.Current = Cursors.WaitCursor;

            string strError = String.Empty;
            // A fresh table and a cleared grid before the attempt mean a failed connect leaves no
            // stale preview.
            m_dtRecords = new DataTable();
            m_strTable = txtTable.Text;
            dgvPreview.DataSource = null;

            // The connect and the record load are chained; iRetVal keeps the first nonzero code,
            // and strError carries that step's text to GetErrorMessage.
            if ((iRetVal = m_objGenericDatabase.InitGenericDatabaseConnection(ref strError, txtConnectionstring.Text)) == 0)
            {
                if ((iRetVal = m_objGenericDatabase.GetAllRecords(ref strError, ref m_dtRecords, m_strTable)) == 0)
                {
                    dgvPreview.DataSource = m_dtRecords;
                    iRetVal = 0;                
                }
            }

            Cursor.Current = Cursors.Default;
            
            // On failure Next stays disabled until a later Connect succeeds.
            if (iRetVal != 0)
            {
                m_Form.btnNext.Enabled = false;
                m_bEnableNext = false;
                MessageBox.Show(Core.SMSBulkErrors.GetErrorMessage(iRetVal, strError),
                                m_Form.Text,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
            else
            {
                m_Form.btnNext.Enabled = true;
                m_bEnableNext = true;

            }
            Core.Logger.WriteLine(String.Format(">> GenericDatabaseTab::btnConnect_Click, result:{0}", iRetVal));
        }

        private void txtConnectionstring_TextChanged(object sender, EventArgs e)
        {
            CheckTextBoxes();
        }

        private void txtTable_TextChanged(object sender, EventArgs e)
        {
            CheckTextBoxes();
        }

        /// <summary>
        /// Connect is enabled only when both boxes are non-empty; a table name with an empty
        /// connection string leaves it disabled. Next is always disabled here.
        /// </summary>
        private void CheckTextBoxes()
        {
            // Edited values must be connected again before Next uses them.
            m_Form.btnNext.Enabled = false;
            m_bEnableNext = false;
            if (txtConnectionstring.Text != String.Empty &&
                txtTable.Text != String.Empty)
            {
                btnConnect.Enabled = true;
                return;
            }

            btnConnect.Enabled = false;
        }

        #region iTab Members
        public bool BResetData
        {
            get { return m_bResetData;}
        }

        public int Initialize()
        {
            Core.Logger.WriteLine(">> GenericDatabaseTab::Initialize");

           m_Form.lblHeaderText.Text = "Enter Database Server Details";
           m_Form.tcContainer.SelectedTab = m_Form.tcContainer.TabPages["tabGenericDatabase"];

           // After a successful Connect the preview is kept and Next is re-enabled; otherwise
           // saved settings are reloaded, which may connect automatically.
           if (m_bEnableNext == true)
           {
               m_Form.btnNext.Enabled = true;
               m_bEnableNext = true;
           }
           else
           {
               m_Form.btnNext.Enabled = false;
               m_bEnableNext = false;
               ReadRegSettings();
           }

            Core.Logger.WriteLine("<< GenericDatabaseTab::Initialize, result:0");
            return (0);
        }

        public void ResetData()
        {
            Core.Logger.WriteLine(">> GenericDatabaseTab::ResetData");

            m_bResetData = true;

            Core.Logger.WriteLine("<< GenericDatabaseTab::ResetData, result:0");
        }

        /// <summary>
        /// Gets the previous page
        /// </summary>
        /// <returns>The tabtype of the previous page.</returns>
       public iTab GetPreviousPage()
        {
            Core.Logger.WriteLine(">> GenericDatabaseTab::GetPreviousPage");
 
            Core.Logger.WriteLine("<< GenericDatabaseTab::GetPreviousPage, result:0");
            return WizardTabs.GetTabClass("tabDbEngineSelect");
        }

        /// <summary>
        /// Gets the next page
        /// </summary>
        /// <returns>The tabtype of the next page.</returns>
        public iTab GetNextPage()
        {
            Core.Logger.WriteLine(">> GenericDatabaseTab::GetNextPage");
  
            Core.Logger.WriteLine("<< GenericDatabaseTab::GetNextPage, result:0");
            return WizardTabs.GetTabClass("tabRecordsOverview");
        }

        /// <summary>
        /// Validates the user's input.
        /// </summary>
        public int Validate()
        {
            Core.Logger.WriteLine(">> GenericDatabaseTab::Validate");

            int iRetVal = -1;
            // Next is disabled while rows load; on failure it stays disabled and no message is
            // shown here. The connection from the last Connect is reused, not reopened.
            m_Form.btnNext.Enabled = false;

            m_dtRecords = new DataTable();
            string strError = String.Empty;

            Cursor.Current = Cursors.WaitCursor;

            if ((iRetVal = m_objGenericDatabase.GetAllRecords(ref strError, ref m_dtRecords, m_strTable)) == 0)
            {

                // The rows go to the main form, and the records overview tab is told to rebind
                // them.
                m_Form.m_dtRecords = m_dtRecords;
                m_Form.m_strCurrDatasource = WelmeTro.Core.DataSources.GENERIC;
                WizardTabs.ResetDataTab("tabRecordsOverview");

                // Settings are saved only after a successful load.
                SaveRegSettings();
                iRetVal = 0;
            }

            Cursor.Current = Cursors.Default;

            Core.Logger.WriteLine(String.Format("<< GenericDatabaseTab::Validate, result:{0}", iRetVal));

            return iRetVal;
        }
        #endregion

        


        /// <summary>
        /// Save GenericDatabase settings to registry.
        /// </summary>
        private void SaveRegSettings()
        {
            // The hash covers the connection string followed by the table name, so changing either
            // gives a different value.
            m_Form.m_strDatasourceHash = WelmeTro.Core.MD5Hasher.CreateMD5Hash(txtConnectionstring.Text + txtTable.Text);

            // Sets the registry folder that the following Write calls use.
            WelmeTro.Core.RegistryEditer.SetKeyFolder(Core.RegistryKeys.GenericDatabase.GenericDatabaseTab);
            WelmeTro.Core.RegistryEditer.Write(Core.RegistryKeys.GenericDatabase.ConnectionString, txtConnectionstring.Text);
            WelmeTro.Core.RegistryEditer.Write(Core.RegistryKeys.GenericDatabase.Table, txtTable.Text);
        }

        /// <summary>
        /// Read GenericDatabase settings from registry.
        /// </summary>
        private void ReadRegSettings()
        {
            // Lets the tab repaint before a possibly slow automatic connect.
            Application.DoEvents();

            WelmeTro.Core.RegistryEditer.SetKeyFolder(Core.RegistryKeys.GenericDatabase.GenericDatabaseTab);
            string strValue = String.Empty;

            WelmeTro.Core.RegistryEditer.Read(Core.RegistryKeys.GenericDatabase.ConnectionString, ref strValue);
            txtConnectionstring.Text = strValue;

            WelmeTro.Core.RegistryEditer.Read(Core.RegistryKeys.GenericDatabase.Table, ref strValue);
            txtTable.Text = strValue;

            // Setting both texts above already ran CheckTextBoxes and enabled Connect, so
            // PerformClick goes on to run btnConnect_Click.
            if (txtTable.Text != String.Empty && txtConnectionstring.Text != String.Empty)
            {
                btnConnect.PerformClick();
            }
        }
    }//class
}//namespace
