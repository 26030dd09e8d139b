/*
 * Shows the records loaded by a data source tab in a grid, lets the user tick which rows to use,
 * and then routes the wizard to the SMS or e-mail formatting tab. Initialize rebuilds the grid
 * only while m_bResetData is set (initially and after ResetData), adding a Boolean Select column
 * at position 0 of the form's m_dtRecords. The select buttons and grid edits set
 * m_bRecreateDataTable. When that flag is set, Validate requires at least one ticked row and tells
 * both formatting tabs to rebuild their messages. GetPreviousPage picks the source tab from the
 * form's current data source.
 */
using System;
using System.Data;
using System.Windows.Forms;
using WelmeTro.Forms;
using WelmeTro.Core;

namespace WelmeTro.Forms
{
    public class RecordsOverviewTab : iTab
    {
        private frmMain m_Form;
        private TabPage m_Tab;
        private DataGridView dgvRecords;
        private Button btnSelect;
        private Button btnUnSelect;
        /// <summary>
        /// Starts true so that the first Initialize builds the grid.
        /// </summary>
        private bool m_bResetData = true;
        /// <summary>
        /// Set whenever the ticked rows may have changed; Validate clears it once it has checked
        /// the selection and flagged the formatting tabs.
        /// </summary>
        private bool m_bRecreateDataTable = true;

        public RecordsOverviewTab()
        {
            Logger.WriteLine(">> RecordsOverviewTab");

            this.m_Form = (frmMain)Application.OpenForms["frmMain"];
            this.m_Tab = this.m_Form.tcContainer.TabPages["tabRecordsOverview"];

            this.dgvRecords = (DataGridView)m_Tab.Controls["RecordsOverview_dgvRecords"];
            this.btnSelect = (Button)m_Tab.Controls["RecordsOverview_btnSelect"];
            this.btnUnSelect = (Button)m_Tab.Controls["RecordsOverview_btnUnselect"];

            btnSelect.Click += new EventHandler(btnSelect_Click);
            btnUnSelect.Click += new EventHandler(btnUnSelect_Click);
            dgvRecords.CellValueChanged += new DataGridViewCellEventHandler(dgvRecords_CellValueChanged);

            Logger.WriteLine("<< RecordsOverviewTab, result:0");
        }

        public bool BResetData
        {
            get
            {
                return m_bResetData;
            }
        }

        #region tab RECORDS_OVERVIEW interface methods

        public int Initialize()
        {
            Logger.WriteLine(">> RecordsOverviewTab::Initialize");

            this.m_Form.lblHeaderText.Text = "Data Selection";
            this.m_Form.tcContainer.SelectedTab = m_Form.tcContainer.TabPages["tabRecordsOverview"];

            int iReturnValue = -1;

            // A rebuild also resets the SMS and e-mail formatting tabs, whose content depends on
            // these records.
            if (this.m_bResetData == true)
            {
                WizardTabs.ResetDataTab("tabFormatSMSMessage");
                WizardTabs.ResetDataTab("tabFormatEmailMessage");

                // Lets the tab switch paint before the grid is filled.
                Application.DoEvents();

                this.FilldgvRecords();

                this.m_bResetData = false;
                this.m_bRecreateDataTable = true;
            }
            else
            {
                // Without a rebuild the existing grid is reused; an empty grid disables Next,
                // shows an error and returns the no-records code.
                if (this.dgvRecords.Rows.Count == 0)
                {
                    m_Form.btnNext.Enabled = false;

                    iReturnValue = SMSBulkErrors.SMSbulk_NO_RECORDS_FOUND_IN_DATASOURCE;
                    MessageBox.Show(SMSBulkErrors.GetErrorMessage(iReturnValue, string.Empty), m_Form.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    goto Exit_Path;
                }

                this.m_Form.btnNext.Enabled = true;
            }

            iReturnValue = 0;
        Exit_Path:
            Logger.WriteLine("<< RecordsOverviewTab::Initialize, result:0");

            return iReturnValue;
        }

        public void ResetData()
        {
            Logger.WriteLine(">> RecordsOverviewTab::ResetData");

            m_bResetData = true;

            Logger.WriteLine("<< RecordsOverviewTab::ResetData, result:0");
        }

        public iTab GetPreviousPage()
        {
            Logger.WriteLine(">> RecordsOverviewTab::GetPreviousPage");

            Logger.WriteLine("<< RecordsOverviewTab::GetPreviousPage, result:0");

            // Maps the current data source back to its tab; an unrecognised or unset value falls
            // back to tabMainDatasource.
            string strCurDs = this.m_Form.m_strCurrDatasource;

            if (strCurDs == DataSources.CSV)
                return WizardTabs.GetTabClass("tabCSV");
            if (strCurDs == DataSources.Excel)
                return WizardTabs.GetTabClass("tabExcel");
            if (strCurDs == DataSources.LDAP)
                return WizardTabs.GetTabClass("tabLDAP");
            if (strCurDs == DataSources.MSAccess)
                return WizardTabs.GetTabClass("tabAccess");
            if (strCurDs == DataSources.MSSQL)
                return WizardTabs.GetTabClass("tabMSSQL");
            if (strCurDs == DataSources.MySQL)
                return WizardTabs.GetTabClass("tabMySQL");
            if (strCurDs == DataSources.GENERIC)
                return WizardTabs.GetTabClass("tabGenericDatabase");

            return WizardTabs.GetTabClass("tabMainDatasource");
        }

        public iTab GetNextPage()
        {
            Logger.WriteLine(">> RecordsOverviewTab::GetNextPage");

            Logger.WriteLine("<< RecordsOverviewTab::GetNextPage, result:0");

            // Any type other than e-mail goes to the SMS formatting tab.
            if (this.m_Form.IMessageType == this.m_Form.m_objConstants.MESSAGETYPE_EMAIL)
                return WizardTabs.GetTabClass("tabFormatEmailMessage");
            else
                return WizardTabs.GetTabClass("tabFormatSMSMessage");
        }

        public int Validate()
        {
            Logger.WriteLine(">> RecordsOverviewTab::Validate");

            int iReturnValue = -1;

            // With the flag clear, the selection has not changed since the last successful check,
            // so Validate passes at once.
            if (this.m_bRecreateDataTable == true)
            {
                bool bSelected = false;

                foreach (DataRow dr in this.m_Form.m_dtRecords.Rows)
                {
                    // Column 0 is the Select column added by FilldgvRecords, and a ticked Boolean
                    // prints as "True"; for example, rows False, True stop the scan at the second
                    // row.
                    if (dr[0].ToString() == "True")
                    {
                        bSelected = true;
                        break;
                    }
                }

                if (bSelected == false)
                {
                    iReturnValue = SMSBulkErrors.SMSbulk_NO_RECORDS_SELECTED;
                    goto Exit_Path;
                }

                // Cleared only after a successful check, so a failed Validate checks again next
                // time.
                this.m_bRecreateDataTable = false;

                // Both formatting tabs are flagged, whichever message type is active.
                FormatSMSMessageTab formatSMSTab = (FormatSMSMessageTab)WizardTabs.GetTabClass("tabFormatSMSMessage");
                formatSMSTab.m_bRecreateMessages = true;

                FormatEmailMessageTab formatEmailTab = (FormatEmailMessageTab)WizardTabs.GetTabClass("tabFormatEmailMessage");
                formatEmailTab.m_bRecreateMessages = true;
            }

            iReturnValue = 0;
        Exit_Path:
            Logger.WriteLine(string.Format("<< RecordsOverviewTab::Validate, result:{0}", iReturnValue));
            return iReturnValue;
        }
        #endregion tab RECORDS_OVERVIEW interface methods

        /// <summary>
        /// Adds the Select column, binds the grid to m_dtRecords and enables Next when there are
        /// rows. With zero rows it shows the no-records error and leaves Next as it was.
        /// </summary>
        private void FilldgvRecords()
        {
            Logger.WriteLine(">> RecordsOverviewTab::FilldgvRecords");

            Cursor.Current = Cursors.WaitCursor;

            this.dgvRecords.Columns.Clear();

            // A default of true makes every existing row start ticked.
            DataColumn dcRowSelect = new DataColumn("Select");
            dcRowSelect.DataType = System.Type.GetType("System.Boolean");
            dcRowSelect.DefaultValue = true;

            // Columns.Add throws DuplicateNameException if a Select column already exists, so each
            // rebuild relies on m_dtRecords having been replaced since the last one.
            this.m_Form.m_dtRecords.Columns.Add(dcRowSelect);
            // Moving the column to ordinal 0 lets Validate and the buttons address it as column 0.
            this.m_Form.m_dtRecords.Columns["Select"].SetOrdinal(0);

            int iReturnValue = -1;

            this.dgvRecords.DataSource = m_Form.m_dtRecords;

            if (m_Form.m_dtRecords.Rows.Count > 0)
            {
                m_Form.btnNext.Enabled = true;
            }
            else
            {
                iReturnValue = SMSBulkErrors.SMSbulk_NO_RECORDS_FOUND_IN_DATASOURCE;
                goto Exit_Path;
            }

            iReturnValue = 0;
        Exit_Path:
            if (iReturnValue != 0)
                MessageBox.Show(SMSBulkErrors.GetErrorMessage(iReturnValue, string.Empty), m_Form.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);

            Cursor.Current = Cursors.Default;

            Logger.WriteLine(string.Format("<< RecordsOverviewTab::FilldgvRecords, result:{0}", iReturnValue));
        }
      
        private void btnUnSelect_Click(object sender, EventArgs e)
        {
            Logger.WriteLine(">> frmRecordsOverview::btnUnSelect_Click");

            // Only rows highlighted in the grid change, and cell 0 is their Select box; setting
            // the flag makes Validate check the selection again.
            if (dgvRecords.SelectedRows.Count > 0)
            {
                foreach (DataGridViewRow dgvRow in dgvRecords.SelectedRows)
                {
                    dgvRow.Cells[0].Value = "false";
                }
                this.m_bRecreateDataTable = true;
            }

            Logger.WriteLine("<< frmRecordsOverview::btnUnSelect_Click, result:0");
        }

        /// <summary>
        /// A Select box ticked or cleared in the grid itself changes the selection like the
        /// buttons do.
        /// </summary>
        private void dgvRecords_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Any cell edit counts, not just an edit in the Select column.
            this.m_bRecreateDataTable = true;
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            Logger.WriteLine(">> frmRecordsOverview::btnSelect_Click");

            // Mirrors the unselect handler, ticking the Select box of each highlighted row.
            if (dgvRecords.SelectedRows.Count > 0)
            {
                foreach (DataGridViewRow dgvRow in dgvRecords.SelectedRows)
                {
                    dgvRow.Cells[0].Value = "true";
                }
                this.m_bRecreateDataTable = true;
            }

            Logger.WriteLine("<< frmRecordsOverview::btnSelect_Click, result:0");
        }
    }
}
