/*
 * Builds the list of e-mails from the rows of the main form's record table, using the recipient
 * column picked by the user and `%Column%` markers typed into the subject and body. The page is
 * driven through the `iTab` members. `Initialize` shows the page, and after a reset it refills the
 * column lists and loads the stored settings. `Validate` rebuilds the messages only when the
 * recipient, subject or body has changed, or when `m_bRecreateMessages` is set. It then hands the
 * list and the format, charset, priority, Cc and Bcc values to `frmMain`, and stores the settings.
 * Edits to the recipient, subject and body go through `CheckControls`, which decides whether Next
 * is enabled.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;

using WelmeTro.Core;

namespace WelmeTro.Forms
{
    /// <summary>
    /// Wizard step that turns every record selected on the records page into one e-mail, using the
    /// chosen recipient column and %Field% placeholders in subject and body, and saves the form
    /// settings per data source.
    /// </summary>
    public class FormatEmailMessageTab : iTab
    {
        /// <summary>
        /// Main form that owns the record table, the message list and the Next/Back buttons that
        /// this page reads and drives.
        /// </summary>
        private frmMain m_Form;
        private System.Windows.Forms.TabPage m_Tab;
        private System.Windows.Forms.ComboBox cbbxTo;
        private System.Windows.Forms.TextBox txtCc;
        private System.Windows.Forms.TextBox txtBcc;
        private System.Windows.Forms.TextBox txtSubject;
        private System.Windows.Forms.ComboBox cbbxFormat;
        private System.Windows.Forms.ComboBox cbbxPriority;
        private System.Windows.Forms.ComboBox cbbxCharacterSet;
        private System.Windows.Forms.Button btnCopyToSubject;
        private System.Windows.Forms.Button btnCopyToMessage;
        private System.Windows.Forms.ListBox lsbFields;
        private System.Windows.Forms.TextBox txtEmailMessage;

        /// <summary>
        /// Set to false only after `Validate` builds at least one message. While it is true, the
        /// next `Validate` rebuilds the list even if the subject, body and recipient are unchanged.
        /// Being public, it can also be set from outside this class.
        /// </summary>
        public bool m_bRecreateMessages = true;
        /// <summary>
        /// Starts true so that the first `Initialize` fills the column lists and loads the stored
        /// settings; `ResetData` sets it back to true.
        /// </summary>
        private bool m_bResetData = true;

        //save last messageformats, to check if recreation is necessary
        private string m_strLastEmailMessageFormat = string.Empty;
        /// <summary>
        /// -1 differs from index 0 or above, which `FillCbbxToField` leaves selected, so the first
        /// `Validate` sees the recipient as changed.
        /// </summary>
        private int m_iLastToIndex = -1;
        private string m_strLastEmailSubjectFormat = string.Empty;

        /// <summary>
        /// Needs `frmMain` to be open, with a tab page that holds controls of exactly these names.
        /// A name that is not found gives null, and the first use of that field throws.
        /// </summary>
        public FormatEmailMessageTab()
        {
            Logger.WriteLine(">> FormatEmailMessageTab");
            m_Form = (frmMain)Application.OpenForms["frmMain"];
            m_Tab = m_Form.tcContainer.TabPages["tabFormatEmailMessage"];
            txtBcc = (TextBox)m_Tab.Controls["FormatEmail_txtBcc"];
            txtCc = (TextBox)m_Tab.Controls["FormatEmail_txtCc"];
            cbbxTo = (ComboBox)m_Tab.Controls["FormatEmail_cbbxTo"];
            txtSubject = (TextBox)m_Tab.Controls["FormatEmail_txtSubject"];
            cbbxFormat = (ComboBox)m_Tab.Controls["FormatEmail_cbbxFormat"];
            cbbxPriority = (ComboBox)m_Tab.Controls["FormatEmail_cbbxPriority"];
            cbbxCharacterSet = (ComboBox)m_Tab.Controls["FormatEmail_cbbxCharacterSet"];
            btnCopyToSubject = (Button)m_Tab.Controls["FormatEmail_btnCopyToSubject"];
            btnCopyToMessage = (Button)m_Tab.Controls["FormatEmail_btnCopyToMessage"];
            txtEmailMessage = (TextBox)m_Tab.Controls["FormatEmail_txtEmailMessage"];
            lsbFields = (ListBox)m_Tab.Controls["FormatEmail_lsbFields"];

            //set comboboxes to their default-values
            cbbxCharacterSet.SelectedIndex = 0;
            cbbxFormat.SelectedIndex = 0;
            cbbxPriority.SelectedIndex = 2;

            // The handlers are attached after the default selections are set, so those selections
            // do not run `CheckControls`.
            cbbxTo.SelectedIndexChanged += new EventHandler(cbbxTo_SelectedIndexChanged);
            txtSubject.TextChanged += new EventHandler(txtSubject_TextChanged);
            txtEmailMessage.TextChanged += new EventHandler(txtEmailMessage_TextChanged);
            btnCopyToMessage.Click += new EventHandler(btnCopyToMessage_Click);
            btnCopyToSubject.Click += new EventHandler(btnCopyToSubject_Click);
            Logger.WriteLine("<< FormatEmailMessageTab, result:0");
        }

        public bool BResetData
        {
            get { return m_bResetData; }
        }

        //show the tab, call if user clicked btnNext/btnBack
        public int Initialize()
        {
            Logger.WriteLine(">> FormatEmailMessageTab::Initialize");
            m_Form.lblHeaderText.Text = "Format E-Mail Message";
            m_Form.tcContainer.SelectedTab = m_Form.tcContainer.TabPages["tabFormatEmailMessage"];

            // On a reset, the recipient choices and field list are rebuilt from the current
            // `m_dtRecords`. The messages overview tab is then reset through `WizardTabs`, and the
            // stored settings for this data source are loaded.
            if (m_bResetData)
            {
                FillCbbxToField();
                FillLsbFields();

                WizardTabs.ResetDataTab("tabEmailMessagesOverview");
                ReadRegSettings();
                m_bResetData = false;
            }
            else
            {
                // Coming back without a reset keeps the user's entries. Next is enabled only if a
                // real column is chosen (index 0 is the placeholder) and the body is non-empty.
                // Otherwise the stored settings are loaded again and overwrite the text boxes, and
                // any text that changes fires `TextChanged` and so `CheckControls`.
                if (cbbxTo.SelectedIndex != 0 && txtEmailMessage.Text.Length > 0)
                {
                    m_Form.btnNext.Enabled = true;
                }
                else
                {
                    m_Form.btnNext.Enabled = false;
                    ReadRegSettings();
                }
            }

            Logger.WriteLine("<< FormatEmailMessageTab::Initialize, result:0");
            return 0;
        }

        //reset bResetData
        public void ResetData()
        {
            Logger.WriteLine(">> FormatEmailMessageTab::ResetData");
            m_bResetData = true;
            Logger.WriteLine("<< FormatEmailMessageTab::ResetData, result:0");
        }

        //get the tab that should be shown if user clicks btnBack
        public iTab GetPreviousPage()
        {
            Logger.WriteLine(">> FormatEmailMessageTab::GetPreviousPage");
            Logger.WriteLine("<< FormatEmailMessageTab::GetPreviousPage, result:0");
            return WizardTabs.GetTabClass("tabRecordsOverview");
        }

        //get the tab that should be shown if user clicks btnNext
        public iTab GetNextPage()
        {
            Logger.WriteLine(">> FormatEmailMessageTab::GetNextPage");
            Logger.WriteLine("<< FormatEmailMessageTab::GetNextPage, result:0");
            return WizardTabs.GetTabClass("tabEmailMessagesOverview");
        }

        //validate data and show next tab
        public int Validate()
        {
            Logger.WriteLine(">> FormatEmailMessageTab::Validate");
            // Returns 0, or `SMSbulk_NO_RECORDS_LEFT_AFTER_PARSING` when no row gives a message.
            // The steps after the rebuild (remembering the formats, passing options to the form,
            // saving) run in both cases.
            int iRet = 0;

            //recreate messages if subject or message was changed or user clicked on editdata and wants to return to this page
            if ((txtEmailMessage.Text != m_strLastEmailMessageFormat || 
                cbbxTo.SelectedIndex != m_iLastToIndex || 
                txtSubject.Text != m_strLastEmailSubjectFormat || 
                m_bRecreateMessages))
            {
                WizardTabs.ResetDataTab("tabEmailMessagesOverview");

                //let the user wait for the messages be sure all messages are created
                Cursor.Current = Cursors.WaitCursor;
                List<Core.EMailMessage> lsEMailMessages = new List<Core.EMailMessage>();
                string strSubject = string.Empty;
                string strBody = string.Empty;
                string strEMail = string.Empty;
                int iIndexOf = -1;
                int il;
                // Finds the column whose name equals the chosen recipient text. The match is by
                // name because `cbbxTo` leaves out the `Select` column and adds a placeholder, so
                // its indexes do not line up with column indexes.
                for (il = 0; il < m_Form.m_dtRecords.Columns.Count; il++)
                {
                    if (m_Form.m_dtRecords.Columns[il].ColumnName == cbbxTo.Text)
                    {
                        iIndexOf = il;
                        break;
                    }
                }

                //create messages
                foreach (DataRow row in m_Form.m_dtRecords.Rows)
                {
                    // Rows with an empty recipient value are skipped and produce no message, as are
                    // rows unchecked on the records page (column 0 is the selection flag).
                    if ((strEMail = row[iIndexOf].ToString()) == string.Empty || row[0].ToString() == "False")
                        continue;

                    strBody = txtEmailMessage.Text;
                    strSubject = txtSubject.Text;
                    // Each `%ColumnName%` marker in body and subject is replaced with the row's
                    // trimmed value. For example, body "Dear %Name%," with Name " Ann " becomes
                    // "Dear Ann,". Matching is case-sensitive, and markers that name no column
                    // stay as typed.
                    for (il = 0; il < m_Form.m_dtRecords.Columns.Count; il++)
                    {
                        //replace all field-markers with real field-data
                        strBody = strBody.Replace(string.Format("{0}{1}{0}", "%", m_Form.m_dtRecords.Columns[il].ColumnName), row[il].ToString().Trim());
                        strSubject = strSubject.Replace(string.Format("{0}{1}{0}", "%", m_Form.m_dtRecords.Columns[il].ColumnName), row[il].ToString().Trim());
                    }
                    // The recipient is the cell text as read, without the trimming applied to
                    // substituted values.
                    lsEMailMessages.Add(new WelmeTro.Core.EMailMessage(strEMail, strSubject, strBody));
                }

                //validate number created emails
                if (lsEMailMessages.Count == 0)
                {
                    iRet = SMSBulkErrors.SMSbulk_NO_RECORDS_LEFT_AFTER_PARSING;
                }
                else
                {
                    m_bRecreateMessages = false;
                }

                // The list goes to the form even when it is empty, replacing any earlier list.
                m_Form.LsEMailMessages = lsEMailMessages;
                Cursor.Current = Cursors.Default;
            }
            // Remembered after every `Validate`, so a later call with the same subject, body and
            // recipient skips the rebuild unless `m_bRecreateMessages` is set.
            m_strLastEmailMessageFormat = txtEmailMessage.Text;
            m_strLastEmailSubjectFormat = txtSubject.Text;
            m_iLastToIndex = cbbxTo.SelectedIndex;

            // Each combo text is mapped to a constant from `m_objConstants`; text that matches
            // none of the listed items leaves the value at 0.
            int iFormat = 0;
            int iCharset = 0;
            int iPriority = 0;
            string strCC = "";
            string strBCC = "";

            if (cbbxFormat.Text == "Text")
                iFormat = m_Form.m_objConstants.MESSAGEBODYFORMAT_EMAIL_TEXT;
            else if (cbbxFormat.Text == "HTML")
                iFormat = m_Form.m_objConstants.MESSAGEBODYFORMAT_EMAIL_HTML;

            if (cbbxCharacterSet.Text == "Channel Default")
                iCharset = m_Form.m_objConstants.MESSAGECHARSET_CHANNEL_DEFAULT;
            else if (cbbxCharacterSet.Text == "Unicode")
                iCharset = m_Form.m_objConstants.MESSAGECHARSET_UNICODE;

            if (cbbxPriority.Text == "Highest")
                iPriority = m_Form.m_objConstants.MESSAGEPRIORITY_HIGHEST;
            else if (cbbxPriority.Text == "High")
                iPriority = m_Form.m_objConstants.MESSAGEPRIORITY_HIGH;
            else if (cbbxPriority.Text == "Medium")
                iPriority = m_Form.m_objConstants.MESSAGEPRIORITY_MEDIUM;
            else if (cbbxPriority.Text == "Low")
                iPriority = m_Form.m_objConstants.MESSAGEPRIORITY_LOW;
            else if (cbbxPriority.Text == "Lowest")
                iPriority = m_Form.m_objConstants.MESSAGEPRIORITY_LOWEST;

            // Cc and Bcc are passed once as typed, with no `%Column%` substitution.
            strBCC = txtBcc.Text;
            strCC = txtCc.Text;
            m_Form.SetMessageVariables(0, 0, 0, iFormat, iCharset, iPriority, strCC, strBCC);

            // The settings are stored even when no message was built.
            SaveRegSettings();
            Logger.WriteLine(string.Format("<< FormatEmailMessageTab::Validate, result:{0}", iRet));
            return iRet;
        }

        /// <summary>
        /// Inserts `%Field%` for the selected list item at the caret in the subject.
        /// `SelectionStart` is saved first because assigning `Text` moves the caret, and the caret
        /// is then put after the marker. For example, "Hi " with the caret at 3 and field Name
        /// becomes "Hi %Name%" with the caret at 9. Selected text is not replaced; the marker goes
        /// before it.
        /// </summary>
        private void btnCopyToSubject_Click(object sender, EventArgs e)
        {
            Logger.WriteLine(">> FormatEmailMessageTab::btnCopyToSubject_Click");
            if (lsbFields.SelectedIndex != -1)
            {
                int iCursorPosition = txtSubject.SelectionStart;
                string strFieldName = string.Format("{0}{1}{0}", "%", lsbFields.Text);
                txtSubject.Text = txtSubject.Text.Insert(txtSubject.SelectionStart, strFieldName);
                txtSubject.SelectionStart = iCursorPosition + strFieldName.Length;
                txtSubject.Focus();
            }
            Logger.WriteLine("<< FormatEmailMessageTab::btnCopyToSubject_Click");
        }

        /// <summary>
        /// Works like the subject button but on the body. The `Text` assignment fires `TextChanged`
        /// and so `CheckControls`.
        /// </summary>
        private void btnCopyToMessage_Click(object sender, EventArgs e)
        {
            Logger.WriteLine(">> FormatEmailMessageTab::btnCopyToMessage_Click");
            if (lsbFields.SelectedIndex != -1)
            {
                int iCursorPosition = txtEmailMessage.SelectionStart;
                string strFieldName = string.Format("{0}{1}{0}", "%", lsbFields.Text);
                txtEmailMessage.Text = txtEmailMessage.Text.Insert(txtEmailMessage.SelectionStart, strFieldName);
                txtEmailMessage.SelectionStart = iCursorPosition + strFieldName.Length;
                txtEmailMessage.Focus();
            }
            Logger.WriteLine("<< FormatEmailMessageTab::btnCopyToMessage_Click");
        }

        private void txtEmailMessage_TextChanged(object sender, EventArgs e)
        {
            Logger.WriteLine(">> FormatEmailMessageTab::txtEmailMessage_TextChanged");
            CheckControls();
            Logger.WriteLine("<< FormatEmailMessageTab::txtEmailMessage_TextChanged");
        }

        private void txtSubject_TextChanged(object sender, EventArgs e)
        {
            Logger.WriteLine(">> FormatEmailMessageTab::txtSubject_TextChanged");
            CheckControls();
            Logger.WriteLine("<< FormatEmailMessageTab::txtSubject_TextChanged");
        }

        private void cbbxTo_SelectedIndexChanged(object sender, EventArgs e)
        {
            Logger.WriteLine(">> FormatEmailMessageTab::cbbxTo_SelectedIndexChanged");
            CheckControls();
            Logger.WriteLine("<< FormatEmailMessageTab::cbbxTo_SelectedIndexChanged");
        }

        //check if ctrls filled/valid
        private void CheckControls()
        {
            Logger.WriteLine(">> FormatEmailMessageTab::CheckControls");
            // Next needs a real recipient column (index 0 is the placeholder) and a non-empty
            // subject and body; Cc and Bcc are not checked.
            if (cbbxTo.SelectedIndex != 0 && txtSubject.Text != string.Empty && txtEmailMessage.Text != string.Empty)
            {
                m_Form.btnNext.Enabled = true;
            }
            else
            {
                m_Form.btnNext.Enabled = false;
            }
            Logger.WriteLine("<< FormatEmailMessageTab::CheckControls");
        }

        /// <summary>
        /// Rebuilds the recipient list as a placeholder at index 0 plus every column except
        /// `Select`. Selecting index 0 fires `SelectedIndexChanged`, so `CheckControls` disables
        /// Next until a column is chosen.
        /// </summary>
        private void FillCbbxToField()
        {
            Logger.WriteLine(">> FormatEmailMessageTab::FillCbbxToField");
            cbbxTo.Items.Clear();
            cbbxTo.Items.Add("<Select e-mail address field...>");
            foreach (DataColumn col in m_Form.m_dtRecords.Columns)
            {
                //dont add selection
                if (col.ColumnName != "Select")
                    cbbxTo.Items.Add(col.ColumnName);
            }
            cbbxTo.SelectedIndex = 0;
            Logger.WriteLine("<< FormatEmailMessageTab::FillCbbxToField, result:0");
        }

        /// <summary>
        /// Lists the same columns without the placeholder, so the markers the buttons insert match
        /// the column names that `Validate` replaces.
        /// </summary>
        private void FillLsbFields()
        {
            Logger.WriteLine(">> FormatEmailMessageTab::FillLsbFields");
            lsbFields.Items.Clear();
            foreach (DataColumn col in m_Form.m_dtRecords.Columns)
            {
                //dont add selection
                if (col.ColumnName != "Select")
                    lsbFields.Items.Add(col.ColumnName);
            }
            Logger.WriteLine("<< FormatEmailMessageTab::FillLsbFields, result:0");
        }

        private void SaveRegSettings()
        {
            // The key path is the `FormatEmailTab` key plus the current data source and its hash;
            // `ReadRegSettings` builds the same path to find these values.
            RegistryEditer.SetKeyFolder(string.Format("{0}\\{1}\\{2}", RegistryKeys.FormatEmail.FormatEmailTab, m_Form.m_strCurrDatasource, m_Form.m_strDatasourceHash));
            RegistryEditer.Write(RegistryKeys.FormatEmail.Recipient, cbbxTo.Text);
            RegistryEditer.Write(RegistryKeys.FormatEmail.Format, cbbxFormat.Text);
            RegistryEditer.Write(RegistryKeys.FormatEmail.Priority, cbbxPriority.Text);
            RegistryEditer.Write(RegistryKeys.FormatEmail.CharacterSet, cbbxCharacterSet.Text);
            RegistryEditer.Write(RegistryKeys.FormatEmail.Message, txtEmailMessage.Text);
            RegistryEditer.Write(RegistryKeys.FormatEmail.Subject, txtSubject.Text);
            RegistryEditer.Write(RegistryKeys.FormatEmail.Cc, txtCc.Text);
            RegistryEditer.Write(RegistryKeys.FormatEmail.Bcc, txtBcc.Text);
        }

        private void ReadRegSettings()
        {
            Application.DoEvents();
            RegistryEditer.SetKeyFolder(string.Format("{0}\\{1}\\{2}", RegistryKeys.FormatEmail.FormatEmailTab, m_Form.m_strCurrDatasource, m_Form.m_strDatasourceHash));
            // One string is passed by ref to every `Read` below and reused for each value.
            string strValue = string.Empty;

            RegistryEditer.Read(RegistryKeys.FormatEmail.Recipient, ref strValue);
            if (strValue != string.Empty)
            {
                // Exact, so a saved name does not select a longer column name that starts with it.
                int iIndex = cbbxTo.FindStringExact(strValue);
                if (iIndex != -1)
                {
                    cbbxTo.SelectedIndex = iIndex;
                }
            }

            RegistryEditer.Read(RegistryKeys.FormatEmail.Format, ref strValue);
            if (strValue != string.Empty)
            {
                // `FindString` picks the first item that begins with the stored text, ignoring
                // case.
                int iIndex = cbbxFormat.FindString(strValue);
                if (iIndex != -1)
                {
                    cbbxFormat.SelectedIndex = iIndex;
                }
            }

            RegistryEditer.Read(RegistryKeys.FormatEmail.CharacterSet, ref strValue);
            if (strValue != string.Empty)
            {
                int iIndex = cbbxCharacterSet.FindString(strValue);
                if (iIndex != -1)
                {
                    cbbxCharacterSet.SelectedIndex = iIndex;
                }
            }

            RegistryEditer.Read(RegistryKeys.FormatEmail.Priority, ref strValue);
            if (strValue != string.Empty)
            {
                // Exact, as "High" and "Low" begin "Highest" and "Lowest".
                int iIndex = cbbxPriority.FindStringExact(strValue);
                if (iIndex != -1)
                {
                    cbbxPriority.SelectedIndex = iIndex;
                }
            }

            // Message, Cc, Bcc and Subject are assigned without an empty check, so an empty stored
            // value clears the box. A change to the subject or body fires `TextChanged` and so
            // `CheckControls`.
            RegistryEditer.Read(RegistryKeys.FormatEmail.Message, ref strValue);
            txtEmailMessage.Text = strValue;

            RegistryEditer.Read(RegistryKeys.FormatEmail.Cc, ref strValue);
            txtCc.Text = strValue;

            RegistryEditer.Read(RegistryKeys.FormatEmail.Bcc, ref strValue);
            txtBcc.Text = strValue;

            RegistryEditer.Read(RegistryKeys.FormatEmail.Subject, ref strValue);
            txtSubject.Text = strValue;
        }
    }
}
