/*
 * Backs the Excel page of a wizard hosted on frmMain. The constructor finds the page's controls by
 * name on the tab "tabExcel" and wires three handlers. Initialize shows the page and, while Next
 * is still disabled, restores the last file, options and sheet from the registry. Loading a file
 * goes through FillExcelSheets, which replaces the shared m_objExcel reader and lists the sheets;
 * selecting the first sheet lets the sheet handler fill the preview grid before the connection is
 * closed. Validate later reopens that same reader to load the whole sheet, hands the table to the
 * main form and saves the choices, so a file must be loaded before Next is pressed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace WelmeTro.Forms
{
    /// <summary>
    /// Wizard page that opens an Excel file, lists its sheets, previews rows and on Next loads the
    /// chosen sheet into the main form.
    /// </summary>
    public class ExcelTab : iTab
    {
        /// <summary>
        /// Created by FillExcelSheets. Validate and the sheet handler call it without a null check,
        /// so a file must have been loaded first.
        /// </summary>
        WelmeTro.Core.Excel                     m_objExcel;

        #region Members

        /// <summary>
        /// Taken from the application's open forms in the constructor; every page update, the Next
        /// button and the records handed over at the end go through it.
        /// </summary>
        private frmMain             m_Form;
        private TabPage             m_Tab;
        private TextBox             txtExcelFile;
        private Button              btnBrowse;
        private ComboBox            cbbxSheets;
        private CheckBox            cbxFirstRowHeader;
        private CheckBox            cbxRemoveDuplicateRecords;
        private DataGridView        dgvPreview;
        /// <summary>
        /// Starts true, and ResetData sets it to true again; BResetData only reports it.
        /// </summary>
        private Boolean             m_bResetData = true;
        /// <summary>
        /// Replaced with an empty table at the start of each Validate, and given to the main form
        /// only when the load succeeds.
        /// </summary>
        private System.Data.DataTable m_dtRecords = new System.Data.DataTable();
        /// <summary>
        /// Set to true once a sheet list has been loaded; Initialize then re-enables Next and skips
        /// rereading the registry.
        /// </summary>
        public Boolean              m_bEnableNext = false;
        #endregion

        public ExcelTab()
        {
            WelmeTro.Core.Logger.WriteLine(">> ExcelTab");

            #region GetControls

            
            // The main form must be open under the name "frmMain"; the lookups below all go
            // through its tab page "tabExcel".
            m_Form                      = ((WelmeTro.Forms.frmMain)(Application.OpenForms["frmMain"]));
            m_Tab                       = m_Form.tcContainer.TabPages["tabExcel"];

            // The keys must match the designer names. A missing control casts to null, and wiring
            // its handler below would then throw.
            txtExcelFile                = (TextBox)this.m_Tab.Controls["Excel_txtExcelFile"];
            btnBrowse                   = (Button)this.m_Tab.Controls["Excel_btnBrowse"];
            cbbxSheets                  = (ComboBox)this.m_Tab.Controls["Excel_cbbxSheets"];
            cbxFirstRowHeader           = (CheckBox)this.m_Tab.Controls["Excel_cbxFirstRowHeader"];
            cbxRemoveDuplicateRecords   = (CheckBox)this.m_Tab.Controls["Excel_cbxRemoveDuplicateRecords"];
            dgvPreview                  = (DataGridView)this.m_Tab.Controls["Excel_dgvPreview"];

            // The duplicate check box gets no handler; its state is only read when Validate loads
            // the records and when the settings are saved.
            btnBrowse.Click             += new System.EventHandler(this.      btnBrowse_Click);
            cbbxSheets.SelectedIndexChanged += new System.EventHandler(this.cbbxSheets_SelectedIndexChanged);
            cbxFirstRowHeader.CheckedChanged += new System.EventHandler(this.cbxFirstRowHeader_CheckedChanged);

            #endregion

            WelmeTro.Core.Logger.WriteLine("<< ExcelTab, result:0");
        }

        #region iTab implementation

        public Boolean BResetData
        {
            get
            {
                return m_bResetData;
            }
            
        }

        public int Initialize()
        {
            WelmeTro.Core.Logger.WriteLine(">> ExcelTab::Initialize");

            #region set the header text

            m_Form.lblHeaderText.Text = "Select an Excel File and Sheet";
            #endregion

            #region select the tab, enable or disable the next button
            m_Form.tcContainer.SelectedTab = m_Form.tcContainer.TabPages["tabExcel"];

            // A page that already listed sheets keeps its state when revisited, so Next can be
            // re-enabled without rebuilding anything.
            if (m_bEnableNext)
            {
                m_Form.btnNext.Enabled = true;
            }
            else
            {
                m_Form.btnNext.Enabled = false;
                // Settings are read only while Next is disabled, so a page that was already
                // completed keeps its current selection.
                ReadRegSettings();
            }


            #endregion

            WelmeTro.Core.Logger.WriteLine("<< ExcelTab::Initialize, result:0");
            // Always reports success; errors on this page are shown by the handlers themselves.
            return 0;
        }

        public void ResetData()
        {
            WelmeTro.Core.Logger.WriteLine(">> ExcelTab::ResetData");
            m_bResetData = true;
            WelmeTro.Core.Logger.WriteLine("<< ExcelTab::ResetData, result:0");
        }

        public iTab GetPreviousPage()
        {
            WelmeTro.Core.Logger.WriteLine(">> ExcelTab::GetPreviousPage");

            WelmeTro.Core.Logger.WriteLine("<< ExcelTab::GetPreviousPage, result:0");
            // Back always leads to the main data source page, whatever was loaded here.
            return WizardTabs.GetTabClass("tabMainDatasource");
        }

        public iTab GetNextPage()
        {
            WelmeTro.Core.Logger.WriteLine(">> ExcelTab::GetNextPage");

            WelmeTro.Core.Logger.WriteLine("<< ExcelTab::GetNextPage, result:0");

            return WizardTabs.GetTabClass("tabRecordsOverview");
        }

        /// <summary>
        /// Reopens the workbook, loads the selected sheet with the duplicate option, then passes
        /// the records to the main form. The connection is always closed, even on failure.
        /// </summary>
        public int Validate()
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            WelmeTro.Core.Logger.WriteLine(string.Format(">> ExcelTab::btnNext_Click"));

            int iResult = -1;

            // Next is disabled at the start, and this method does not enable it again on any path.
            m_Form.btnNext.Enabled = false;
            m_dtRecords = new System.Data.DataTable();
            String strErrorArgument = string.Empty;

            if ((iResult = m_objExcel.OpenExcelConnection(ref strErrorArgument)) == 0)
            {
                // The sheet name is taken from the selected combo item, and the duplicate option
                // from the check box at the time Next is pressed.
                if ((iResult = m_objExcel.GetRecordsFromExcel(ref m_dtRecords, 
                                                              cbbxSheets.Items[cbbxSheets.SelectedIndex].ToString(), 
                                                              cbxRemoveDuplicateRecords.Checked, 
                                                              ref strErrorArgument)) == 0)
                {
                    // The form's records, the data source marker, the overview page reset and the
                    // registry are updated only after both open and load succeed.
                    m_Form.m_dtRecords = m_dtRecords;
                    m_Form.m_strCurrDatasource = WelmeTro.Core.DataSources.Excel;
                    WizardTabs.ResetDataTab("tabRecordsOverview");
                    SaveRegSettings();
                    iResult = 0;
                }
            }

            m_objExcel.CloseExcelConnection();

            WelmeTro.Core.Logger.WriteLine(string.Format("<< ExcelTab::btnNext_Click, result:{0}", iResult));

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            // Returns 0, or the first failing code from opening the connection or loading the
            // records.
            return iResult;
        }

        #endregion

        #region Control Events

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            WelmeTro.Core.Logger.WriteLine(">> ExcelTab::btnBrowse_Click");


            int iResult = -1;



            System.Windows.Forms.OpenFileDialog dlgOpenFile = new System.Windows.Forms.OpenFileDialog();
            // Builds one filter entry, "Excel Files", that matches both .xls and .xlsx files.
            dlgOpenFile.Filter = string.Format("Excel Files|*{0};*{1}", ".xls", ".xlsx");
            if (dlgOpenFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                // The path is set before FillExcelSheets because the reader is built from this
                // text box.
                txtExcelFile.Text = dlgOpenFile.FileName;

                // Any failure below clears the file, the sheet list and the preview, so no
                // half-loaded state remains.
                iResult = FillExcelSheets(false);
               
            }
            else
            {
                // A cancelled dialog counts as success, so the file and sheets already loaded stay
                // in place.
                iResult = 0;
            }

            // No message is shown here, because FillExcelSheets already reported the error.
            if (iResult != 0)
            {
                txtExcelFile.Text = string.Empty;
                cbbxSheets.Items.Clear();
                cbbxSheets.Enabled = false;
                dgvPreview.DataSource = null;
                m_Form.btnNext.Enabled = false;
            }

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            
            WelmeTro.Core.Logger.WriteLine(string.Format("<< ExcelTab::btnBrowse_Click, result{0}", iResult));
        }

        /// <summary>
        /// With bRefreshOnlyData false, rebuilds the sheet list; selecting the first sheet loads
        /// its preview. With true, only the preview is reloaded, for example after the header
        /// option changes.
        /// </summary>
        public int FillExcelSheets(bool bRefreshOnlyData)
        {
            WelmeTro.Core.Logger.WriteLine(string.Format(">> ExcelTab::FillExcelSheets"));
            int iResult = -1;
            String strErrorArgument = string.Empty;

            // A new reader is built for each call because the file and the header option are
            // passed to the constructor.
            m_objExcel = new WelmeTro.Core.Excel(txtExcelFile.Text, cbxFirstRowHeader.Checked, ref iResult, ref strErrorArgument);
            // The constructor reports its own failure through iResult. In that case nothing is
            // opened and only the message below is shown.
            if (iResult == 0)
            {
                if ((iResult = m_objExcel.OpenExcelConnection(ref strErrorArgument)) == 0)
                {
                    Boolean bCloseConnection = true;

                    if (!bRefreshOnlyData)
                    {
                        List<String> lsSheets = new List<String>();
                        // The list is cleared before the sheets are fetched, so a failed listing
                        // leaves it empty and no sheet gets selected below.
                        cbbxSheets.Items.Clear();
                        if ((iResult = m_objExcel.GetExcelSheets(ref lsSheets, ref strErrorArgument)) == 0)
                        {
                            foreach (string strSheet in lsSheets)
                            {
                                cbbxSheets.Items.Add(strSheet);
                            }

                            // Next is enabled here, but the preview raised by the selection below
                            // disables it again if that sheet cannot be read.
                            cbbxSheets.Enabled = true;
                            m_Form.btnNext.Enabled = true;
                            m_bEnableNext = true;
                        }

                        // Setting SelectedIndex raises cbbxSheets_SelectedIndexChanged, which
                        // loads the preview through m_objExcel while its connection is still open.
                        if (cbbxSheets.Items.Count >= 1)
                        {
                            // Clearing the items reset the selection to none, so setting index 0
                            // always counts as a change and raises the handler.
                            cbbxSheets.SelectedIndex = 0;
                        }
                        
                    }
                    else
                    {
                        // A refresh keeps the current sheet list and reloads the preview of the
                        // sheet shown in the combo box, using the reader just built with the new
                        // header option.
                        if (cbbxSheets.Items.Count >= 1)
                        {
                            System.Data.DataTable dt = new System.Data.DataTable();
                            
                            if ((iResult = m_objExcel.GetTop5RecordsFromExcel(ref dt, ref strErrorArgument, cbbxSheets.Text)) != 0)
                            {
                                // After a failed preview load the connection is closed too.
                                bCloseConnection = true;
                            }
                            else
                            {
                                dgvPreview.DataSource = dt;
                            }

                        }

                    }

                    if(bCloseConnection && !Equals(m_objExcel, null))
                    {
                        m_objExcel.CloseExcelConnection();
                    }
                                          
                }
            }

            // Covers failures of the constructor, the connection, the sheet listing or the refresh
            // preview. A preview failure raised through the sheet handler shows its own message.
            if (iResult != 0)
            {
                System.Windows.Forms.MessageBox.Show(WelmeTro.Core.SMSBulkErrors.GetErrorMessage(iResult, strErrorArgument), m_Form.Text,
                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            WelmeTro.Core.Logger.WriteLine(string.Format("<< ExcelTab::FillExcelSheets, result:{0}", iResult));
            return iResult;
        }

        /// <summary>
        /// Shows the top rows of the chosen sheet. Next stays disabled if the preview cannot be
        /// loaded.
        /// </summary>
        private void cbbxSheets_SelectedIndexChanged(object sender, EventArgs e)
        {
            WelmeTro.Core.Logger.WriteLine(string.Format(">> ExcelTab::cbbxSheets_SelectedIndexChanged"));

            // Next stays disabled while the preview loads and is enabled again only when the
            // preview succeeds.
            m_Form.btnNext.Enabled = false;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            int iResult = -1;
            String strErrorArgument = string.Empty;

            System.Data.DataTable dt = new System.Data.DataTable();
            // Reads through the current m_objExcel, which FillExcelSheets created.
            if ((iResult = m_objExcel.GetTop5RecordsFromExcel(ref dt, ref strErrorArgument, cbbxSheets.Text))== 0)
            {

                dgvPreview.DataSource = dt;
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                iResult = 0;
            }

            if (iResult != 0)
            {
                System.Windows.Forms.MessageBox.Show(WelmeTro.Core.SMSBulkErrors.GetErrorMessage(iResult, strErrorArgument), m_Form.Text,
                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            else
            {
                m_Form.btnNext.Enabled = true;
            }

            WelmeTro.Core.Logger.WriteLine(string.Format("<< ExcelTab::cbbxSheets_SelectedIndexChanged, result:{0}", iResult));
        }

        private void cbxFirstRowHeader_CheckedChanged(object sender, EventArgs e)
        {
            WelmeTro.Core.Logger.WriteLine(string.Format(">> ExcelTab::cbxFirstRowHeader_CheckedChanged"));

            int iResult = 0;

            //refresh the records list -->check if an excel file has already been chosen
            if (txtExcelFile.Text != string.Empty)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                // Passing true rebuilds the reader with the new header option but keeps the sheet
                // list and its selection.
                iResult = FillExcelSheets(true);
            }

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            WelmeTro.Core.Logger.WriteLine(string.Format("<< ExcelTab::cbxFirstRowHeader_CheckedChanged, result:{0}", iResult));
        }


        #endregion

        #region Settings
        /// <summary>
        /// The hash combines the file path, the sheet name and the header flag ("True" or "False").
        /// A change to any of them marks a different data source.
        /// </summary>
        private void SaveRegSettings()
        {
            // For example, a path "C:\a.xlsx", a sheet "Sheet1" and a checked header box give the
            // input "C:\a.xlsxSheet1True". The duplicate option is not part of it, so toggling
            // that alone keeps the same hash.
            m_Form.m_strDatasourceHash = WelmeTro.Core.MD5Hasher.CreateMD5Hash(txtExcelFile.Text + cbbxSheets.Text + cbxFirstRowHeader.Checked);

            // The folder must be set first, because each Write below goes to the folder set last.
            WelmeTro.Core.RegistryEditer.SetKeyFolder(WelmeTro.Core.RegistryKeys.Excel.ExcelTab);
            WelmeTro.Core.RegistryEditer.Write(WelmeTro.Core.RegistryKeys.Excel.File, 
                txtExcelFile.Text);

            WelmeTro.Core.RegistryEditer.Write(WelmeTro.Core.RegistryKeys.Excel.Sheet, 
                cbbxSheets.Text);

            // Both flags are stored as "1" or "0", the two values ReadRegSettings recognizes.
            if (cbxFirstRowHeader.Checked)
            {
                WelmeTro.Core.RegistryEditer.Write(WelmeTro.Core.RegistryKeys.Excel.FirstRowHeader,
                    "1");
            }
            else
            {
                WelmeTro.Core.RegistryEditer.Write(WelmeTro.Core.RegistryKeys.Excel.FirstRowHeader,
                    "0");
            }

            if (cbxRemoveDuplicateRecords.Checked)
            {
                WelmeTro.Core.RegistryEditer.Write(WelmeTro.Core.RegistryKeys.Excel.SkipDuplicates,
                    "1");
            }
            else
            {
                WelmeTro.Core.RegistryEditer.Write(WelmeTro.Core.RegistryKeys.Excel.SkipDuplicates,
                    "0");
            }

        }

        private void ReadRegSettings()
        {
            // Pumps pending window messages before the controls are filled from the registry.
            Application.DoEvents();

            WelmeTro.Core.RegistryEditer.SetKeyFolder(WelmeTro.Core.RegistryKeys.Excel.ExcelTab);
    
            string strValue = string.Empty;

            WelmeTro.Core.RegistryEditer.Read(WelmeTro.Core.RegistryKeys.Excel.File, ref strValue);
            txtExcelFile.Text = strValue;

            // The path is already in the text box at this point. Changing this box therefore
            // raises cbxFirstRowHeader_CheckedChanged, which refreshes the preview before the
            // sheet list is rebuilt below.
            WelmeTro.Core.RegistryEditer.Read(WelmeTro.Core.RegistryKeys.Excel.FirstRowHeader, ref strValue);
            // Only "1" or "0" change the check boxes; any other value keeps their current state.
            if (strValue == "1")
            {
                cbxFirstRowHeader.Checked = true;
            }
            else if(strValue == "0")
            {
                cbxFirstRowHeader.Checked = false;
            }

            WelmeTro.Core.RegistryEditer.Read(WelmeTro.Core.RegistryKeys.Excel.SkipDuplicates, ref strValue);
            if (strValue == "1")
            {
                cbxRemoveDuplicateRecords.Checked = true;
            }
            else if(strValue == "0")
            {
                cbxRemoveDuplicateRecords.Checked = false;
            }

            // The sheet list must be filled before the saved sheet can be selected below.
            if (txtExcelFile.Text != string.Empty)
            {
                // Its result is not checked. A failure has already shown its message and cleared
                // the sheet list, so the saved sheet below finds no match.
                FillExcelSheets(false);
            }

            WelmeTro.Core.RegistryEditer.Read(WelmeTro.Core.RegistryKeys.Excel.Sheet, ref strValue);
            if (strValue != string.Empty)
            {
                // An exact match. A saved name that no longer exists leaves the first sheet
                // selected.
                int iIndex = cbbxSheets.FindStringExact(strValue);
                // Choosing a sheet other than the first raises the sheet handler again, which
                // replaces the preview with that sheet's rows.
                if (iIndex != -1)
                    cbbxSheets.SelectedIndex = iIndex;
            }


        }

        #endregion
    }
}
