/*
 * Writes the prepared SMS or e-mail messages into a message store on a background thread and shows
 * progress. Initialize sets up the buttons and header, sizes the progress bar to the message list
 * count, hooks form closing and starts SendMessages. For each message, SendMessages creates a
 * record with retries, fills it from the form's message list and message settings, saves it with
 * retries, and reports progress through form methods. Closing the form clears a flag that
 * KeepThreadAlive reads under a lock, which makes the loop close the store and abort its thread.
 * When the loop ends, the buttons, header and any error are updated, and m_LastError becomes the
 * code that Validate returns.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using WelmeTro.Forms;
using WelmeTro.Core;
using AXMMCFGLib;

namespace WelmeTro.Forms
{
    public class SendSMSMessagesTab : iTab
    {
        private frmMain m_Form;
        private TabPage m_Tab;
        private bool m_bResetData = false;
        private Label lblHeader;
        private Label lblMessageCount;
        private PictureBox icoError;
        private Label lblError;
        private ProgressBar progProgress;
        /// <summary>
        /// Read and written under lock(this) through KillThread and KeepThreadAlive; it starts true
        /// and nothing here sets it back.
        /// </summary>
        public bool m_bKeepThreadAlive = true;
        /// <summary>
        /// Stays -1 until SendMessages reaches its end; Validate returns it.
        /// </summary>
        private int m_LastError = -1;

        public SendSMSMessagesTab()
        {
            Logger.WriteLine(">> SendSMSMessagesTab");

            this.m_Form = (frmMain)Application.OpenForms["frmMain"];
            this.m_Tab = this.m_Form.tcContainer.TabPages["tabSendSMSMessages"];

            this.lblHeader = (Label)m_Tab.Controls["SendSMSMessages_lblHeader"];
            this.progProgress = (ProgressBar)m_Tab.Controls["SendSMSMessages_progProgress"];
            this.lblMessageCount = (Label)m_Tab.Controls["SendSMSMessages_lblMessageCount"];
            this.icoError = (PictureBox)m_Tab.Controls["SendSMSMessages_icoError"];
            this.lblError = (Label)m_Tab.Controls["SendSMSMessages_lblError"];

            Logger.WriteLine("<< SendSMSMessagesTab, result:0");
        }

        public bool BResetData
        {
            get
            {
                return m_bResetData;
            }
        }

        #region tab SEND_SMS_MESSAGES interface methods

        /// <summary>
        /// Called from the form closing handler; the worker sees the change at its next check,
        /// after the current message is saved.
        /// </summary>
        public void KillThread()
        {
            lock (this)
            {
                this.m_bKeepThreadAlive = false;
            }
        }

        public bool KeepThreadAlive()
        {
            bool bReturnValue = false;
            
            lock (this)
            {
                bReturnValue = this.m_bKeepThreadAlive;
            }

            return bReturnValue;
        }

        public int Initialize()
        {
            Logger.WriteLine(">> SendSMSMessagesTab::Initialize");

            // A type other than SMS or e-mail leaves both headers unchanged.
            if (this.m_Form.IMessageType == this.m_Form.m_objConstants.MESSAGETYPE_SMS)
            {
                this.m_Form.lblHeaderText.Text = "Creating SMS Messages";
                this.lblHeader.Text = "Creating SMS Messages";
            }
            else if (this.m_Form.IMessageType == this.m_Form.m_objConstants.MESSAGETYPE_EMAIL)
            {
                this.m_Form.lblHeaderText.Text = "Creating E-Mail Messages";
                this.lblHeader.Text = "Creating E-Mail Messages";
            }

            this.m_Form.tcContainer.SelectedTab = m_Form.tcContainer.TabPages["tabSendSMSMessages"];

            this.m_Form.btnCancel.Enabled = true;
            // Next is relabelled Close and disabled while the worker runs; the worker calls
            // ChangeButtonsAfterMessagesSend when it is done.
            this.m_Form.btnBack.Enabled = false;
            this.m_Form.btnNext.Text = "&Close";
            this.m_Form.btnNext.Enabled = false;

            // Hooked so that closing the window stops the worker between messages; a handler is
            // added on each Initialize call.
            this.m_Form.FormClosing += new FormClosingEventHandler(m_Form_FormClosing);
            
            Cursor.Current = Cursors.WaitCursor;
            
            if (this.m_Form.IMessageType == this.m_Form.m_objConstants.MESSAGETYPE_SMS)
            {
                // The worker loops up to progProgress.Maximum, so this count decides how many
                // records are written; for example, 250 SMS messages give 250 passes.
                this.progProgress.Maximum = this.m_Form.LsSMSMessages.Count;
            }
            else if (this.m_Form.IMessageType == this.m_Form.m_objConstants.MESSAGETYPE_EMAIL)
            {
                this.progProgress.Maximum = this.m_Form.LsEMailMessages.Count;
            }

            Application.DoEvents();

            //create a thread
            Thread thread = new Thread(new ThreadStart(this.SendMessages));
            // The thread is not joined or stored; it reports back only through m_Form methods and
            // m_LastError.
            thread.Start();

            Logger.WriteLine(string.Format("<< SendSMSMessagesTab::Initialize, result:{0}", 0));

            return 0;
        }

        public void ResetData()
        {
            Logger.WriteLine(">> SendSMSMessagesTab::ResetData");

            m_bResetData = true;

            Logger.WriteLine("<< SendSMSMessagesTab::ResetData, result:0");
        }

        public iTab GetPreviousPage()
        {
            Logger.WriteLine(">> SendSMSMessagesTab::GetPreviousPage");

            Logger.WriteLine("<< SendSMSMessagesTab::GetPreviousPage, result:0");

            return WizardTabs.GetTabClass("tabSMSMessagesOverview");
        }

        public iTab GetNextPage()
        {
            Logger.WriteLine(">> SendSMSMessagesTab::GetNextPage");

            Logger.WriteLine("<< SendSMSMessagesTab::GetNextPage, result:0");

            // Pressing the relabelled Close button ends the application through Application.Exit.
            Application.Exit();

            return WizardTabs.GetTabClass("tabMainDatasource"); 
        }

        /// <summary>
        /// Returns -1 until the worker has finished, and the exit code after that.
        /// </summary>
        public int Validate()
        {
            Logger.WriteLine(">> SendSMSMessagesTab::GetNextPage");

            Logger.WriteLine(string.Format("<< SendSMSMessagesTab::GetNextPage, result:{0}", "0"));

            return m_LastError;
        }
        #endregion tab SEND_SMS_MESSAGES interface methods

        private void SendMessages()
        {
            XMessageDB _dbMessage = new XMessageDBClass();
            XConstantsClass _xConstants = new XConstantsClass();

            SMSMessage smsMessage;
            EMailMessage emailMessage;

            int iReturnCode = 0;
            int iCounter = 0;
            int iAttempt = 0;

            int iEncodingFlags = 0;
            int iModifierFlags = 0;
            int iModifierHighFlags = 0;
            int iBodyFormatID = 0;
            int iCharsetID = 0;
            int iPriorityID = 0;
            int iChannelID = 0;
            int iMessageTypeID = 0;

            string strCCAddress = string.Empty;
            string strBCCAddress = string.Empty;

            // The message settings are read once, before any record is made; the message type used
            // below comes from here, not from the form's IMessageType.
            this.m_Form.GetMessageVariables(ref iEncodingFlags, ref iModifierFlags, ref iModifierHighFlags, ref iBodyFormatID, ref iCharsetID,
                                            ref iPriorityID, ref iMessageTypeID, ref strCCAddress, ref strBCCAddress, ref iChannelID);

            _dbMessage.Open(true);

            // A store that does not open is an error like a failed Create or Save.
            if ((iReturnCode = _dbMessage.LastError) == 0)
            {
                for (iCounter = 0; iCounter < this.progProgress.Maximum; iCounter++)
                {
                    Object objMessage = null;
                    IXMessage _xMessage = null;

                    iAttempt = 0;

                    // Create is retried while LastError is nonzero. Because iAttempt starts at 0
                    // and is tested with a post-increment, up to nMaxSMSRetry + 2 tries are made;
                    // for example, 5 tries when nMaxSMSRetry is 3.
                    do
                    {
                        objMessage = _dbMessage.Create();
                        _xMessage = (IXMessage)objMessage;

                        if ((iReturnCode = _dbMessage.LastError) == 0)
                            break;
                    }
                    while (iAttempt++ <= Constants.nMaxSMSRetry);

                    // A record that still cannot be created ends the whole run.
                    if (iReturnCode != 0)
                        break;

                    // Message i of the chosen list fills record i; a type that is neither SMS nor
                    // e-mail leaves the content unset, but the record is still saved.
                    if (iMessageTypeID == _xConstants.MESSAGETYPE_SMS)
                    {
                        smsMessage = this.m_Form.LsSMSMessages[iCounter];

                        _xMessage.TypeID = _xConstants.MESSAGETYPE_SMS;
                        // The flags are ORed into the Modifier the new record already holds, and
                        // the high flags are shifted into bits 16 and up; for example, 0x1 becomes
                        // 0x10000.
                        _xMessage.Modifier |= iEncodingFlags;
                        _xMessage.Modifier |= iModifierFlags;
                        _xMessage.Modifier |= iModifierHighFlags << 16;
                        _xMessage.ToAddress = smsMessage.PhoneNumber;
                        _xMessage.Body = smsMessage.Body;
                    }
                    else if (iMessageTypeID == _xConstants.MESSAGETYPE_EMAIL)
                    {
                        emailMessage = this.m_Form.LsEMailMessages[iCounter];

                        _xMessage.TypeID = _xConstants.MESSAGETYPE_EMAIL;
                        _xMessage.BccAddress = strBCCAddress;
                        _xMessage.CcAddress = strCCAddress;
                        _xMessage.ToAddress = emailMessage.Email;
                        _xMessage.Body = emailMessage.Body;
                        _xMessage.Subject = emailMessage.Subject;
                    }

                    // Every record is saved as outgoing, scheduled and pending, with the settings
                    // read above.
                    _xMessage.DirectionID = _xConstants.MESSAGEDIRECTION_OUT;
                    _xMessage.StatusDetailsID = _xConstants.MESSAGESTATUSDETAILS_SCHEDULED;
                    _xMessage.StatusID = _xConstants.MESSAGESTATUS_PENDING;
                    _xMessage.BodyFormatID = iBodyFormatID;
                    _xMessage.CharsetID = iCharsetID;
                    _xMessage.Priority = iPriorityID;
                    _xMessage.ChannelID = iChannelID;

                    // Save shares iAttempt with Create, so it gets nMaxSMSRetry + 3 tries minus
                    // the tries Create used; with a limit of 3, a Create that took 2 tries leaves
                    // 4 for Save.
                    do
                    {
                        _dbMessage.Save(ref objMessage);

                        if ((iReturnCode = _dbMessage.LastError) == 0)
                            break;
                    }
                    while (iAttempt++ <= Constants.nMaxSMSRetry);

                    if (iReturnCode != 0)
                        break;

                    // The stop flag is checked only after a message has been saved.
                    if (KeepThreadAlive() == false)
                    {
                        _dbMessage.Close();
                        Thread.CurrentThread.Abort();
                    }
                    else
                    {
                        // Progress is updated only on every nMessagesPerTick-th message, counting
                        // from 0; with 10 and 250 messages, the bar moves at 0, 10, 20 and so on,
                        // and the label shows, for example, "(10/250)".
                        if (iCounter % Constants.nMessagesPerTick == 0)
                        {
                            m_Form.ChangeProgressBarValue(iCounter);
                            m_Form.ChangeSendSMSMessage_lblMessageCount(string.Format("({0}/{1})", iCounter, this.progProgress.Maximum));
                        }
                    }
                }
            }

            _dbMessage.Close();

            this.m_Form.ChangeButtonsAfterMessagesSend();

            // The bar is filled only on success; after a failure it stays at the last tick.
            if (iReturnCode == 0)
                m_Form.ChangeProgressBarValue(this.progProgress.Maximum);

            // iCounter is the number of records saved, either the full count after a complete run
            // or the index of the message that failed.
            if (iMessageTypeID == _xConstants.MESSAGETYPE_SMS)
                m_Form.ChangeSendSMSMessage_lblHeader(string.Format("{0} SMS Message(s) were successfully created.", iCounter));
            else if (iMessageTypeID == _xConstants.MESSAGETYPE_EMAIL)
                m_Form.ChangeSendSMSMessage_lblHeader(string.Format("{0} E-Mail Message(s) were successfully created.", iCounter));
            m_Form.ChangeSendSMSMessage_lblMessageCount(string.Empty);
        
            Cursor.Current = Cursors.Default;

            // Set whatever iReturnCode is, so Validate returns the exit code after a failure too;
            // the error itself is shown through SetErrorAfterMessagesSent.
            this.m_LastError = SMSBulkErrors.SMSBulk_EXIT_APPLICATION;

            if (iReturnCode != 0)
                m_Form.SetErrorAfterMessagesSent(SMSBulkErrors.GetErrorMessage(iReturnCode, string.Empty));
        }

        /// <summary>
        /// Runs when the main form closes and asks the worker to stop.
        /// </summary>
        private void m_Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            KillThread();
        }
    }
}
