using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using AXMMCFGLib;
using WelmeTro.Core;

namespace WelmeTro.Forms
{
    /// <summary>
    /// The wizard's window. Every page is a tab of tcContainer whose iTab class (see WizardTabs)
    /// looks its controls up by name; the window only moves between the pages through Back and Next
    /// and holds what the pages hand on to each other.
    /// </summary>
    public partial class frmMain : Form
    {
        #region members
        public ChannelsClass m_objChannels = new ChannelsClass();
        public XConstantsClass m_objConstants = new XConstantsClass();

        // The records of the current data source, its name (DataSources) and a hash of its settings.
        public DataTable m_dtRecords = new DataTable();
        public string m_strCurrDatasource = DataSources.None;
        public string m_strDatasourceHash = string.Empty;

        public List<SMSMessage> LsSMSMessages = new List<SMSMessage>();
        public List<EMailMessage> LsEMailMessages = new List<EMailMessage>();

        private iTab m_objCurrentTab;
        private bool m_bChangingPage;

        private int m_iMessageType;
        private int m_iChannelID;
        private int m_iEncodingFlags;
        private int m_iModifierFlags;
        private int m_iModifierHighFlags;
        private int m_iBodyFormatID;
        private int m_iCharacterSetID;
        private int m_iPriorityID;
        private string m_strCc = string.Empty;
        private string m_strBcc = string.Empty;
        #endregion

        public frmMain()
        {
            InitializeComponent();
        }

        #region properties
        public int IMessageType
        {
            get { return m_iMessageType; }
            set { m_iMessageType = value; }
        }

        public int ICharacterSetID
        {
            get { return m_iCharacterSetID; }
        }

        public string StrCc
        {
            get { return m_strCc; }
        }

        public string StrBcc
        {
            get { return m_strBcc; }
        }
        #endregion

        #region message settings
        public void SetChannelID(int iChannelID)
        {
            m_iChannelID = iChannelID;
        }

        /// <summary>
        /// Keeps the settings of the message format page, in the order GetMessageVariables hands
        /// them back.
        /// </summary>
        public void SetMessageVariables(int iEncodingFlags, int iModifierFlags, int iModifierHighFlags, int iBodyFormatID, int iCharacterSetID, int iPriorityID, string strCc, string strBcc)
        {
            m_iEncodingFlags = iEncodingFlags;
            m_iModifierFlags = iModifierFlags;
            m_iModifierHighFlags = iModifierHighFlags;
            m_iBodyFormatID = iBodyFormatID;
            m_iCharacterSetID = iCharacterSetID;
            m_iPriorityID = iPriorityID;
            m_strCc = strCc;
            m_strBcc = strBcc;
        }

        public void GetMessageVariables(ref int iEncodingFlags, ref int iModifierFlags, ref int iModifierHighFlags, ref int iBodyFormatID, ref int iCharacterSetID,
                                        ref int iPriorityID, ref int iMessageType, ref string strCc, ref string strBcc, ref int iChannelID)
        {
            iEncodingFlags = m_iEncodingFlags;
            iModifierFlags = m_iModifierFlags;
            iModifierHighFlags = m_iModifierHighFlags;
            iBodyFormatID = m_iBodyFormatID;
            iCharacterSetID = m_iCharacterSetID;
            iPriorityID = m_iPriorityID;
            iMessageType = m_iMessageType;
            strCc = m_strCc;
            strBcc = m_strBcc;
            iChannelID = m_iChannelID;
        }
        #endregion

        #region called by the sending thread
        // Each of these runs on the window's thread, so the sending thread calls them through Invoke.

        public void ChangeProgressBarValue(int iValue)
        {
            if (InvokeRequired) { Invoke(new Action<int>(ChangeProgressBarValue), iValue); return; }
            ((ProgressBar)tabSendSMSMessages.Controls["SendSMSMessages_progProgress"]).Value = iValue;
        }

        public void ChangeSendSMSMessage_lblMessageCount(string strText)
        {
            if (InvokeRequired) { Invoke(new Action<string>(ChangeSendSMSMessage_lblMessageCount), strText); return; }
            tabSendSMSMessages.Controls["SendSMSMessages_lblMessageCount"].Text = strText;
        }

        public void ChangeSendSMSMessage_lblHeader(string strText)
        {
            if (InvokeRequired) { Invoke(new Action<string>(ChangeSendSMSMessage_lblHeader), strText); return; }
            tabSendSMSMessages.Controls["SendSMSMessages_lblHeader"].Text = strText;
        }

        /// <summary>Sending has ended: only Close is left.</summary>
        public void ChangeButtonsAfterMessagesSend()
        {
            if (InvokeRequired) { Invoke(new Action(ChangeButtonsAfterMessagesSend)); return; }
            btnNext.Enabled = true;
            btnCancel.Enabled = false;
        }

        public void SetErrorAfterMessagesSent(string strError)
        {
            if (InvokeRequired) { Invoke(new Action<string>(SetErrorAfterMessagesSent), strError); return; }
            tabSendSMSMessages.Controls["SendSMSMessages_lblError"].Text = strError;
            tabSendSMSMessages.Controls["SendSMSMessages_lblError"].Visible = true;
            tabSendSMSMessages.Controls["SendSMSMessages_icoError"].Visible = true;
        }
        #endregion

        #region navigation
        /// <summary>Makes the page current through its Initialize, the only way a page is shown.</summary>
        private int ShowPage(iTab objTab)
        {
            m_objCurrentTab = objTab;
            m_bChangingPage = true;
            try
            {
                return m_objCurrentTab.Initialize();
            }
            finally
            {
                m_bChangingPage = false;
            }
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            Logger.WriteLine(">> frmMain::frmMain_Load");
            // The pages are built here, once the window is open under its name, because each page
            // looks it up among the open forms.
            int iResult = ShowPage(WizardTabs.GetTabClass(WizardTabs.Wizard_MainTab));
            if (iResult != 0)
                MessageBox.Show(SMSBulkErrors.GetErrorMessage(iResult, string.Empty), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            Logger.WriteLine(string.Format("<< frmMain::frmMain_Load, result:{0}", iResult));
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            Logger.WriteLine(">> frmMain::btnNext_Click");
            int iResult = m_objCurrentTab.Validate();

            if (iResult == SMSBulkErrors.SMSBulk_SUCCEESS)
                ShowPage(m_objCurrentTab.GetNextPage());
            else if (iResult == SMSBulkErrors.SMSBulk_EXIT_APPLICATION)
                m_objCurrentTab.GetNextPage();
            else if (iResult != SMSBulkErrors.SMSBulk_CANCEL)
                MessageBox.Show(SMSBulkErrors.GetErrorMessage(iResult, string.Empty), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);

            Logger.WriteLine(string.Format("<< frmMain::btnNext_Click, result:{0}", iResult));
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            Logger.WriteLine(">> frmMain::btnBack_Click");
            ShowPage(m_objCurrentTab.GetPreviousPage());
            Logger.WriteLine("<< frmMain::btnBack_Click, result:0");
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>The tab strip does not change pages; only Back and Next do.</summary>
        private void tcContainer_Selecting(object sender, TabControlCancelEventArgs e)
        {
            e.Cancel = !m_bChangingPage;
        }
        #endregion
    }
}
