/*
 * Runs the CSV step of a wizard hosted in frmMain. It finds its controls by name on the tabCSV
 * page, shows a preview of the chosen file in a grid, and on Validate loads the full record set
 * into the main form. Any change to the file, delimiter, text qualifier or checkbox options
 * rebuilds the CSV reader through RefreshCSV, and RefreshCSV also decides whether Next is enabled.
 * The m_AllowControlChangedEvents flag keeps the change handlers silent until ReadRegSettings has
 * restored the saved options. The m_bEnableNext flag carries the Next state from one visit to the
 * next, and settings are written to the registry only after a successful Validate.
 */
namespace WelmeTro.Forms
{
    using System;
    using System.Data;
    using System.Windows.Forms;

    using WelmeTro.Core;

    public class CSVTab : iTab
    {
        #region private members...
        /// <summary>
        /// Reader rebuilt by each RefreshCSV call from the file, delimiter, qualifier and header
        /// option current at that moment. Validate reads through whichever reader was built last,
        /// so the full load uses the options from the most recent preview.
        /// </summary>
        private CSV m_objCSV;
        /// <summary>
        /// Holds the full record set that Validate fills and hands to the main form. It is replaced
        /// with a new table on every Validate.
        /// </summary>
        private DataTable m_dtRecords = new DataTable();
        private frmMain m_Form;
        private TabPage m_Tab;
        /// <summary>
        /// Raised by ResetData and only read through BResetData.
        /// </summary>
        private bool m_bResetData = false;
        /// <summary>
        /// Starts false, so none of the change handlers do anything until the first ReadRegSettings
        /// has finished. While ReadRegSettings is filling the controls it is false again, so
        /// restoring each saved value does not trigger a separate preview.
        /// </summary>
        private bool m_AllowControlChangedEvents = false;
        /// <summary>
        /// Mirrors whether the last preview left Next enabled. Initialize uses it to tell a return
        /// visit from a first one.
        /// </summary>
        private bool m_bEnableNext = false;
        private TextBox txtCSVFile;
        private ComboBox cbbxDelimiters;
        private ComboBox cbbxTextQualifier;
        private CheckBox cbxFirstRowHeader;
        private CheckBox cbxRemoveDuplicateRecords;
        private Button btnBrowse;
        private DataGridView dgvPreview;
        #endregion

        #region construction...
        /// <summary>
        /// Requires frmMain to be open and to contain a tabCSV page holding controls with exactly
        /// these names. A name that is not found leaves its field null.
        /// </summary>
        public CSVTab()
        {
            Logger.WriteLine(">> " + this.GetType().Name);

            m_Form = Application.OpenForms[@"frmMain"] as frmMain;
            m_Tab = m_Form.tcContainer.TabPages[@"tabCSV"];

            txtCSVFile = m_Tab.Controls[@"CSV_txtCSVFile"] as TextBox;
            cbbxDelimiters = m_Tab.Controls[@"CSV_cbbxDelimiters"] as ComboBox;
            cbbxTextQualifier = m_Tab.Controls[@"CSV_cbbxTextQualifier"] as ComboBox;
            cbxFirstRowHeader = m_Tab.Controls[@"CSV_cbxFirstRowHeader"] as CheckBox;
            cbxRemoveDuplicateRecords = m_Tab.Controls[@"CSV_cbxRemoveDuplicateRecords"] as CheckBox;
            btnBrowse = m_Tab.Controls[@"CSV_btnBrowse"] as Button;
            dgvPreview = m_Tab.Controls[@"CSV_dgvPreview"] as DataGridView;

            // Both combo boxes default to their first entry. The TextChanged handlers are attached
            // only after this and the events flag is still false, so these assignments start no
            // preview.
            cbbxDelimiters.SelectedIndex = 0;
            cbbxTextQualifier.SelectedIndex = 0;

            btnBrowse.Click += new EventHandler(btnBrowse_Click);

            cbbxDelimiters.TextChanged += new EventHandler(cbbxDelimiters_TextChanged);
            cbbxTextQualifier.TextChanged += new EventHandler(cbbxTextQualifier_TextChanged);
            cbxFirstRowHeader.CheckedChanged += new EventHandler(cbxFirstRowHeader_CheckedChanged);
            cbxRemoveDuplicateRecords.CheckedChanged += new EventHandler(cbxRemoveDuplicateRecords_CheckedChanged);

            Logger.WriteLine("<< " + this.GetType().Name + string.Format(", result:{0}", 0));
        } // end constructor
        #endregion

        #region member properties...
        /// <summary>
        /// Reports whether ResetData has been called on this tab.
        /// </summary>
        public bool BResetData
        {
            get
            {
                return m_bResetData;
            }
        }
        #endregion

        #region iTab implementations...
        /// <summary>
        /// Shows the tab and sets the header text. When m_bEnableNext is true, an earlier preview
        /// succeeded, so Next is enabled and the current control values are kept. Otherwise Next
        /// starts off and the saved settings are loaded; if the restored file previews
        /// successfully, RefreshCSV turns Next back on. Returns 0 in both cases.
        /// </summary>
        public int Initialize()
        {
            Logger.WriteLine(">> CSVTab::Initialize");
            // setup the control state...

            // update the header panel...
            m_Form.lblHeaderText.Text = "Select a CSV File and Delimiter";

            // select the current tab...
            m_Form.tcContainer.SelectedTab = m_Form.tcContainer.TabPages[@"tabCSV"];

            // if the v=page is viewed after a database page then it means we are pressing previous, so allow it on any pass...
            if (m_bEnableNext == true)
            {
                m_Form.btnNext.Enabled = true;
            }
            else
            {
                // don't allow next button on first pass...
                m_Form.btnNext.Enabled = false;

                // if we are on the first pass load the saved settings...
                ReadRegSettings();
            }

            Logger.WriteLine("<< CSVTab::Initialize" + string.Format(", result:{0}", 0));
            return 0;
        } // end function

        /// <summary>
        /// Only raises the flag; this class takes no other action on it.
        /// </summary>
        public void ResetData()
        {
            Logger.WriteLine(">> CSVTab::ResetData");
            // set the reset state...
            m_bResetData = true;

            Logger.WriteLine("<< CSVTab::ResetData" + string.Format(", result:{0}", 0));
        } // end function

        /// <summary>
        /// Back always leads to the tabMainDatasource page, whatever options are set.
        /// </summary>
        public iTab GetPreviousPage()
        {
            Logger.WriteLine(">> CSVTab::GetPreviousPage");

            Logger.WriteLine("<< CSVTab::GetPreviousPage" + string.Format(", result:{0}", 0));
            return WizardTabs.GetTabClass(@"tabMainDatasource");
        } // end function

        /// <summary>
        /// Next always leads to tabRecordsOverview, whatever options are set.
        /// </summary>
        public iTab GetNextPage()
        {
            Logger.WriteLine(">> CSVTab::GetNextPage");

            Logger.WriteLine("<< CSVTab::GetNextPage" + string.Format(", result:{0}", 0));

            return WizardTabs.GetTabClass(@"tabRecordsOverview");
        } // end function

        /// <summary>
        /// Loads the whole file through the reader built by the last preview, applying the
        /// duplicate and header options. On success it publishes the table and the CSV data source
        /// to frmMain, resets tabRecordsOverview so that page adapts to possibly new columns, and
        /// saves the settings. On any other code it returns that code unchanged.
        /// </summary>
        public int Validate()
        {
            Logger.WriteLine(">> CSVTab::GetNextPage");

            int nRetVal = -1;

            // Next is switched off for the load. This method does not switch it back on, even when
            // the load succeeds.
            m_Form.btnNext.Enabled = false;

            string strExceptionMessage = string.Empty;
            Cursor.Current = Cursors.WaitCursor;
            // A new table is created each time so that rows from an earlier load never mix with
            // the new file.
            m_dtRecords = new DataTable();

            if ((nRetVal = m_objCSV.GetRecordsFromCSV(ref strExceptionMessage, ref m_dtRecords, cbxRemoveDuplicateRecords.Checked, cbxFirstRowHeader.Checked)) == 0)
            {
                m_Form.m_dtRecords = m_dtRecords;
                m_Form.m_strCurrDatasource = DataSources.CSV;

                // reset the compatable fields tabs to adjust to possible new csv fields...
                WizardTabs.ResetDataTab(@"tabRecordsOverview");

                // save the settings for this page...
                SaveRegSettings();

                nRetVal = 0;
            }

            Cursor.Current = Cursors.Default;

            Logger.WriteLine(string.Format("<< CSVTab::GetNextPage, result:{0}", nRetVal));
            return nRetVal;
        } // end function

        /// <summary>
        /// Refreshes the preview with the new header setting, but only when file, delimiter and
        /// qualifier are all set. If any of them is empty, it does nothing and counts that as
        /// success. When the refresh fails, the grid is cleared and the mapped error message is
        /// shown.
        /// </summary>
        private void cbxFirstRowHeader_CheckedChanged(object sender, EventArgs e)
        {
            if (m_AllowControlChangedEvents == false)
            {
                return;
            }
            Logger.WriteLine(">> CSVTab::cbxFirstRowHeader_CheckedChanged");

            int nRetVal = -1;
            string strExceptionMessage = string.Empty;

            if ((txtCSVFile.Text == string.Empty) || (cbbxDelimiters.Text == string.Empty) || (cbbxTextQualifier.Text == string.Empty))
            {
                nRetVal = 0;
            }
            else if ((nRetVal = RefreshCSV(ref strExceptionMessage)) == 0)
            {
                nRetVal = 0;
            }

            if (nRetVal != 0)
            {
                dgvPreview.DataSource = null;
                MessageBox.Show(SMSBulkErrors.GetErrorMessage(nRetVal, strExceptionMessage), m_Form.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Logger.WriteLine(string.Format("<< CSVTab::cbxFirstRowHeader_CheckedChanged, result:{0}", nRetVal));
        } // end function

        /// <summary>
        /// Follows the same flow as the header handler. The duplicate option changes the preview
        /// only when all three inputs are present, and a failed refresh clears the grid and shows
        /// the error.
        /// </summary>
        private void cbxRemoveDuplicateRecords_CheckedChanged(object sender, EventArgs e)
        {
            if (m_AllowControlChangedEvents == false)
            {
                return;
            }
            Logger.WriteLine(">> CSVTab::cbxRemoveDuplicateRecords_CheckedChanged");

            int nRetVal = -1;
            string strExceptionMessage = string.Empty;

            if ((txtCSVFile.Text == string.Empty) || (cbbxDelimiters.Text == string.Empty) || (cbbxTextQualifier.Text == string.Empty))
            {
                nRetVal = 0;
            }
            else if ((nRetVal = RefreshCSV(ref strExceptionMessage)) == 0)
            {
                nRetVal = 0;
            }

            if (nRetVal != 0)
            {
                dgvPreview.DataSource = null;
                MessageBox.Show(SMSBulkErrors.GetErrorMessage(nRetVal, strExceptionMessage), m_Form.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Logger.WriteLine(string.Format("<< CSVTab::cbxRemoveDuplicateRecords_CheckedChanged, result:{0}", nRetVal));
        } // end function

        /// <summary>
        /// Cuts the qualifier down to one character and refreshes the preview. Without a file or a
        /// delimiter, Next is switched off. With both present, Next is switched on first and the
        /// later branches can switch it off again.
        /// </summary>
        private void cbbxTextQualifier_TextChanged(object sender, EventArgs e)
        {
            if (m_AllowControlChangedEvents == false)
            {
                return;
            }
            Logger.WriteLine(">> CSVTab::cbbxTextQualifier_TextChanged");

            int nRetVal = -1;
            string strExceptionMessage = string.Empty;

            // The qualifier may be empty here; an empty qualifier skips the preview and keeps
            // Next disabled until one character is entered.
            if ((txtCSVFile.Text == string.Empty) || (cbbxDelimiters.Text == string.Empty))
            {
                nRetVal = 0;
                m_Form.btnNext.Enabled = false;
                m_bEnableNext = false;
            }
            else
            {
                m_Form.btnNext.Enabled = true;
                m_bEnableNext = true;
                // A longer value keeps only its first character, so ab becomes a. Setting Text
                // raises TextChanged again, so the nested call and this outer call both reach the
                // refresh with the same single character.
                if (cbbxTextQualifier.Text.Length > 1)
                {
                    cbbxTextQualifier.Text = cbbxTextQualifier.Text.Substring(0, 1);
                }
                if (cbbxTextQualifier.Text.Length == 1)
                {
                    if ((nRetVal = RefreshCSV(ref strExceptionMessage)) == 0)
                    {
                        nRetVal = 0;
                    }
                }
                else
                {
                    nRetVal = 0;
                    m_Form.btnNext.Enabled = false;
                    m_bEnableNext = false;
                }
            }

            if (nRetVal != 0)
            {
                dgvPreview.DataSource = null;
                MessageBox.Show(SMSBulkErrors.GetErrorMessage(nRetVal, strExceptionMessage), m_Form.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Logger.WriteLine(string.Format("<< CSVTab::cbbxTextQualifier_TextChanged, result:{0}", nRetVal));
        } // end function

        /// <summary>
        /// The named entries (Space) and (Tab) are passed through whole so that GetFormat can
        /// translate them; any other text is cut to its first character. Unlike the qualifier
        /// handler, this one refreshes for a delimiter of any length. Focus is returned to the
        /// combo box at the end of every call that gets past the events flag.
        /// </summary>
        private void cbbxDelimiters_TextChanged(object sender, EventArgs e)
        {
            if (m_AllowControlChangedEvents == false)
            {
                return;
            }
            Logger.WriteLine(">> CSVTab::cbbxDelimiters_TextChanged");

            int nRetVal = -1;
            string strExceptionMessage = string.Empty;

            if ((txtCSVFile.Text == string.Empty) || (cbbxTextQualifier.Text == string.Empty))
            {
                nRetVal = 0;
                m_Form.btnNext.Enabled = false;
                m_bEnableNext = false;
            }
            else
            {
                m_Form.btnNext.Enabled = true;
                m_bEnableNext = true;
                if ((cbbxDelimiters.Text != @"(Space)") && (cbbxDelimiters.Text != @"(Tab)"))
                {
                    if (cbbxDelimiters.Text.Length > 1)
                    {
                        // For example, ;; becomes ;. Assigning Text re-enters this handler through
                        // TextChanged, and that nested call refreshes before this call reaches its
                        // own refresh below.
                        cbbxDelimiters.Text = cbbxDelimiters.Text.Substring(0, 1);
                    }
                }
                if ((nRetVal = RefreshCSV(ref strExceptionMessage)) == 0)
                {
                    nRetVal = 0;
                }
            }

            cbbxDelimiters.Focus();

            if (nRetVal != 0)
            {
                dgvPreview.DataSource = null;
                MessageBox.Show(SMSBulkErrors.GetErrorMessage(nRetVal, strExceptionMessage), m_Form.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            Logger.WriteLine(@"<< CSVTab::cbbxDelimiters_TextChanged");
        } // end function

        /// <summary>
        /// Lets the user pick a .csv or .txt file and previews it straight away. A cancelled dialog
        /// counts as success and keeps the previous path. If the delimiter or the qualifier is
        /// empty, it reports SMSbulk_NO_DELIMITER_SELECTED and switches Next off instead of
        /// previewing.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            Logger.WriteLine(">> CSVTab::btnBrowse_Click");

            OpenFileDialog dlg = new OpenFileDialog();
            // The inner Format builds Text Files|*.csv;*.txt. The outer Format has no placeholders
            // and no arguments, so it returns that string unchanged.
            dlg.Filter = string.Format(string.Format(@"Text Files|*{0};*{1}", @".csv", @".txt"), new object[0]);

            int nRetVal = -1;
            string strExceptionMessage = string.Empty;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // No handler is attached to the text box, so setting the path starts no preview by
                // itself; the refresh below is the only one.
                txtCSVFile.Text = dlg.FileName;

                if ((cbbxTextQualifier.Text.Length == 0) || (cbbxDelimiters.Text.Length == 0))
                {
                    nRetVal = SMSBulkErrors.SMSbulk_NO_DELIMITER_SELECTED;
                    m_Form.btnNext.Enabled = false;
                    m_bEnableNext = false;
                }
                else
                {
                    if ((nRetVal = RefreshCSV(ref strExceptionMessage)) == 0)
                    {
                        nRetVal = 0;
                    }
                }
            }
            else
            {
                nRetVal = 0;
            }

            if (nRetVal != 0)
            {
                dgvPreview.DataSource = null;
                MessageBox.Show(SMSBulkErrors.GetErrorMessage(nRetVal, strExceptionMessage), m_Form.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // The dialog is disposed whether the user confirmed or cancelled.
            dlg.Dispose();
            Logger.WriteLine(string.Format("<< CSVTab::btnBrowse_Click, result:{0}", nRetVal));
        } // end function

        /// <summary>
        /// Rebuilds m_objCSV from the current controls and shows the result of
        /// GetTop5RecordsFromCSV in the preview grid. The combo boxes and the browse button are
        /// disabled while it runs so the options cannot change mid-read. Next stays off unless the
        /// preview succeeds. Returns 0 on success, or otherwise the reader's code, with details in
        /// strExceptionMessage.
        /// </summary>
        private int RefreshCSV(ref string strExceptionMessage)
        {
            Logger.WriteLine(">> frmCSVFileSelect::RefreshCSV");

            Cursor.Current = Cursors.WaitCursor;
            m_Form.btnNext.Enabled = false;
            cbbxDelimiters.Enabled = false;
            cbbxTextQualifier.Enabled = false;
            btnBrowse.Enabled = false;
            m_bEnableNext = false;

            int nRetVal = -1;

            // The encoding is fixed to ANSI. The delimiter comes from GetFormat, so the (Space)
            // and (Tab) entries reach the reader as real whitespace characters.
            m_objCSV = new CSV(txtCSVFile.Text, @"ANSI", GetFormat(), cbbxTextQualifier.Text, cbxFirstRowHeader.Checked, ref nRetVal);

            DataTable dtRecords = new DataTable();

            if ((nRetVal = m_objCSV.GetTop5RecordsFromCSV(ref strExceptionMessage, ref dtRecords, cbxFirstRowHeader.Checked, cbxRemoveDuplicateRecords.Checked)) == 0)
            {
                // load the datatable...
                dgvPreview.DataSource = dtRecords;
                m_Form.btnNext.Enabled = true;
                m_bEnableNext = true;

                // we are done...
                nRetVal = 0;
            }

            // These controls are re-enabled on both success and failure. The two checkboxes are
            // never disabled during a refresh.
            cbbxDelimiters.Enabled = true;
            cbbxTextQualifier.Enabled = true;
            btnBrowse.Enabled = true;
            Cursor.Current = Cursors.Default;

            Logger.WriteLine(string.Format("<< frmCSVFileSelect::RefreshCSV, result:{0}", nRetVal));
            return nRetVal;
        } // end function

        /// <summary>
        /// Turns the combo box text into the delimiter string for the reader: (Space) becomes a
        /// single space, (Tab) becomes a tab character, and any other text is passed through as it
        /// stands.
        /// </summary>
        private string GetFormat()
        {
            Logger.WriteLine(">> frmCSVFileSelect::GetFormat");

            string strDelimitersFormat = string.Empty;

            if (cbbxDelimiters.Text == @"(Space)")
            {
                strDelimitersFormat = @" ";
            }
            else if (cbbxDelimiters.Text == @"(Tab)")
            {
                strDelimitersFormat = "\t";
            }
            else
            {
                strDelimitersFormat = cbbxDelimiters.Text;
            }

            Logger.WriteLine(string.Format("<< frmCSVFileSelect::GetFormat, result:{0}", 0));
            return strDelimitersFormat;
        } // end function

        /// <summary>
        /// Stores a hash on the main form built from the path, delimiter, qualifier and header
        /// flag, then writes each option to the Csv registry folder. The duplicate option is saved
        /// but is not part of the hash. Booleans are written as 1 or 0, the two values
        /// ReadRegSettings recognises.
        /// </summary>
        private void SaveRegSettings()
        {
            // The parts are joined with no separator and the bool contributes True or False. For
            // example, data.csv with delimiter comma, qualifier ' and header on hashes the string
            // data.csv,'True.
            m_Form.m_strDatasourceHash = MD5Hasher.CreateMD5Hash(txtCSVFile.Text + cbbxDelimiters.Text + cbbxTextQualifier.Text + cbxFirstRowHeader.Checked);
            // The folder is selected first because the writes that follow go into it.
            RegistryEditer.SetKeyFolder(RegistryKeys.Csv.CsvTab);
            RegistryEditer.Write(RegistryKeys.Csv.File, txtCSVFile.Text);
            RegistryEditer.Write(RegistryKeys.Csv.Delimiter, cbbxDelimiters.Text);
            RegistryEditer.Write(RegistryKeys.Csv.TextQualifier, cbbxTextQualifier.Text);
            if (cbxFirstRowHeader.Checked == true)
            {
                RegistryEditer.Write(RegistryKeys.Csv.FirstRowHeader, @"1");
            }
            else
            {
                RegistryEditer.Write(RegistryKeys.Csv.FirstRowHeader, @"0");
            }
            if (cbxRemoveDuplicateRecords.Checked == true)
            {
                RegistryEditer.Write(RegistryKeys.Csv.SkipDuplicates, @"1");
            }
            else
            {
                RegistryEditer.Write(RegistryKeys.Csv.SkipDuplicates, @"0");
            }
        } // end function

        /// <summary>
        /// Restores the saved options while the change events are muted, then runs one preview if
        /// file, delimiter and qualifier are all non-empty. Any stored flag other than 1 or 0
        /// leaves its checkbox as it was. An empty delimiter or qualifier keeps the default chosen
        /// in the constructor.
        /// </summary>
        private void ReadRegSettings()
        {
            m_AllowControlChangedEvents = false;
            Application.DoEvents();
            RegistryEditer.SetKeyFolder(RegistryKeys.Csv.CsvTab);
            string strValue = string.Empty;
            RegistryEditer.Read(RegistryKeys.Csv.File, ref strValue);
            txtCSVFile.Text = strValue;
            RegistryEditer.Read(RegistryKeys.Csv.FirstRowHeader, ref strValue);
            if (strValue == @"1")
            {
                cbxFirstRowHeader.Checked = true;
            }
            else if (strValue == @"0")
            {
                cbxFirstRowHeader.Checked = false;
            }
            RegistryEditer.Read(RegistryKeys.Csv.SkipDuplicates, ref strValue);
            if (strValue == @"1")
            {
                cbxRemoveDuplicateRecords.Checked = true;
            }
            else if (strValue == @"0")
            {
                cbxRemoveDuplicateRecords.Checked = false;
            }

            RegistryEditer.Read(RegistryKeys.Csv.Delimiter, ref strValue);
            if (strValue != string.Empty)
            {
                cbbxDelimiters.Text = strValue;
            }

            RegistryEditer.Read(RegistryKeys.Csv.TextQualifier, ref strValue);
            if (strValue != string.Empty)
            {
                cbbxTextQualifier.Text = strValue;
            }

            // now update the grid...
            int nRetVal = -1;
            string strExceptionMessage = string.Empty;
            // Unlike the change handlers, a failure here only shows the message and does not clear
            // the grid.
            if (txtCSVFile.Text != string.Empty && cbbxTextQualifier.Text != string.Empty && cbbxDelimiters.Text != string.Empty)
            {
                if ((nRetVal = RefreshCSV(ref strExceptionMessage)) != 0)
                {
                    MessageBox.Show(SMSBulkErrors.GetErrorMessage(nRetVal, strExceptionMessage), m_Form.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            // From this point on, user edits to the controls trigger a preview again.
            m_AllowControlChangedEvents = true;
        } // end function
        #endregion
    }
}
