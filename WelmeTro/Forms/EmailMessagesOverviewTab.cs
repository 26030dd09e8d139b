/*
 * Lists the e-mail messages held on the main form and shows the subject and body of whichever one
 * is selected, along with the form-wide CC and BCC values. The constructor finds the main form and
 * this tab's controls by name and hooks the list box's selection event. Initialize binds the list
 * box to the message list when the reset flag is set, which is on the first call and after each
 * ResetData; otherwise it reloads the text boxes for the current selection. Validate asks the user
 * whether to continue, and only a Yes answer returns 0.
 */
using System;
using System.Windows.Forms;

namespace WelmeTro.Forms
{
    /// <summary>
    /// EMail Messages tab class. Implements functionality for the EMail Messages Overview tab.
    /// </summary>
    public class EmailMessagesOverviewTab : iTab
    {        
        #region Class Members
        private frmMain m_Form;
        private TabPage m_Tab;
        private ListBox lsbEmails;
        private TextBox txtCc;
        private TextBox txtBcc;
        private TextBox txtSubject;
        private TextBox txtEmailMessage;
        /// <summary>
        /// Starts true so the first Initialize binds the list; Initialize clears it and ResetData
        /// sets it again.
        /// </summary>
        private bool m_bResetData = true;
        #endregion

        #region Construction / Destruction
        public EmailMessagesOverviewTab()
        {
            Core.Logger.WriteLine(">> EmailMessagesOverviewTab");

            // The constructor needs frmMain to be open and these exact control names; a lookup
            // that finds nothing leaves a null field, and the event hookup below fails if the list
            // box is missing.
            m_Form = (frmMain)Application.OpenForms["frmMain"];
            m_Tab = m_Form.tcContainer.TabPages["tabEmailMessagesOverview"];
            txtCc = (TextBox)m_Tab.Controls["EMailMessagesOverview_txtCc"];
            txtBcc = (TextBox)m_Tab.Controls["EMailMessagesOverview_txtBcc"];
            txtSubject = (TextBox)m_Tab.Controls["EMailMessagesOverview_txtSubject"];
            txtEmailMessage = (TextBox)m_Tab.Controls["EMailMessagesOverview_txtEmailMessage"];
            lsbEmails = (ListBox)m_Tab.Controls["EMailMessagesOverview_lsbEmails"];

            // Keeps the subject and body boxes in step with the selected message.
            lsbEmails.SelectedIndexChanged += new EventHandler(lsbEmails_SelectedIndexChanged);

            Core.Logger.WriteLine("<< EmailMessagesOverviewTab, result:0");
        }
        #endregion

        #region iTab Members
        /// <summary>
        /// Tells the wizard whether the next Initialize will rebind the message list.
        /// </summary>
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
            Core.Logger.WriteLine(">> EmailMessagesOverviewTab::Initialize");

            m_Form.lblHeaderText.Text = "E-Mail Messages Overview";

            m_Form.tcContainer.SelectedTab = m_Form.tcContainer.TabPages["tabEmailMessagesOverview"];

            if (m_bResetData == true)
            {
                m_bResetData = false;

                // Lets pending window messages run, so the header and the newly selected tab can
                // repaint before the list is bound.
                System.Windows.Forms.Application.DoEvents();

                FillEMailMessages();
            }
            else
            {
                //Reset the current selected email message
                txtEmailMessage.Text = m_Form.LsEMailMessages[lsbEmails.SelectedIndex].Body;
                // Without a rebind, the existing binding stays and only the text boxes are
                // reloaded from the message at the current selection.
                txtSubject.Text = m_Form.LsEMailMessages[lsbEmails.SelectedIndex].Subject;
            }

            //CC and BCC
            txtCc.Text = m_Form.StrCc;
            // CC and BCC are reread on every Initialize, in either branch, so they always follow
            // the main form's current values.
            txtBcc.Text = m_Form.StrBcc;

            Core.Logger.WriteLine("<< EmailMessagesOverviewTab::Initialize, result:0");
            return (0);
        }

        public void ResetData()
        {
            Core.Logger.WriteLine(">> EmailMessagesOverviewTab::ResetData");
            
            m_bResetData = true;
            
            Core.Logger.WriteLine("<< EmailMessagesOverviewTab::ResetData, result:0");
        }

        /// <summary>
        /// Gets the previous page
        /// </summary>
        /// <returns>The tabtype of the previous page.</returns>
        public iTab GetPreviousPage()
        {
            Core.Logger.WriteLine(">> EmailMessagesOverviewTab::GetPreviousPage");
            
            Core.Logger.WriteLine("<< EmailMessagesOverviewTab::GetPreviousPage, result:0");
            return WizardTabs.GetTabClass("tabFormatEmailMessage");
        }

        /// <summary>
        /// Gets the next page
        /// </summary>
        /// <returns>The tabtype of the next page.</returns>
        public iTab GetNextPage()
        {
            Core.Logger.WriteLine(">> EmailMessagesOverviewTab::GetNextPage");
  
            Core.Logger.WriteLine("<< EmailMessagesOverviewTab::GetNextPage, result:0");
            return WizardTabs.GetTabClass("tabSendSMSMessages");
        }

        /// <summary>
        /// Validates the user's input.
        /// </summary>
        public int Validate()
        {
            Core.Logger.WriteLine(">> EmailMessagesOverviewTab::Validate");

            int iRetVal = 0;
            // The question text is a format string filled with the message count; with 12
            // messages, {0} becomes 12. The Yes button is the default.
            DialogResult result = MessageBox.Show(String.Format(WelmeTro.Core.SMSBulkErrors.GetQuestionMessage(WelmeTro.Core.SMSBulkErrors.SMSbulk_EMAIL_QUESTION_CONTINUE_CREATING_MESSAGES), m_Form.LsEMailMessages.Count),
                                                  m_Form.Text,
                                                  MessageBoxButtons.YesNoCancel,
                                                  MessageBoxIcon.Question,
                                                  MessageBoxDefaultButton.Button1);
            // Only Yes returns 0; both No and Cancel return SMSBulk_CANCEL, so the caller can tell
            // a user cancel from success.
            if (result == DialogResult.Yes)
            {
                iRetVal = 0;
            }
            else
            {
                iRetVal = Core.SMSBulkErrors.SMSBulk_CANCEL;
            }

            Core.Logger.WriteLine(String.Format("<< EmailMessagesOverviewTab::Validate, result:{0}", iRetVal));

            return iRetVal;
        }
        #endregion

        private void lsbEmails_SelectedIndexChanged(object sender, EventArgs e)
        {
            Core.Logger.WriteLine(">> EmailMessagesOverviewTab::EmailMessagesOverviewTab");

            // The count check skips the lookup when the list box holds no items.
            if (lsbEmails.Items.Count > 0)
            {
                txtEmailMessage.Text = m_Form.LsEMailMessages[lsbEmails.SelectedIndex].Body;
                txtSubject.Text = m_Form.LsEMailMessages[lsbEmails.SelectedIndex].Subject;
            }

            Core.Logger.WriteLine("<< EmailMessagesOverviewTab::EmailMessagesOverviewTab, result:0");
        }

        /// <summary>
        /// Fill up the email messages.
        /// </summary>
        private void FillEMailMessages()
        {
            Core.Logger.WriteLine(">> EmailMessagesOverviewTab::FillEMailMessages");

            Cursor.Current = Cursors.WaitCursor;

            // Each row shows the message's Email property.
            lsbEmails.DisplayMember = "Email";
            // The list box is bound straight to the main form's list, so a list box index is also
            // an index into LsEMailMessages, which the selection handler and Initialize rely on.
            lsbEmails.DataSource = m_Form.LsEMailMessages;
            // Selecting index 0 raises SelectedIndexChanged, which fills subject and body. An
            // empty message list has no index 0 to select.
            if (lsbEmails.Items.Count > 0)
                lsbEmails.SelectedIndex = 0;

            Cursor.Current = Cursors.Default;

            Core.Logger.WriteLine("<< EmailMessagesOverviewTab::FillEMailMessages, result:0");
        }
    }//class
}//namespace
