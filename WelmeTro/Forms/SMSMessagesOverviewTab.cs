/*
 * Drives the wizard page that previews the SMS messages built on the main form. The combo switches
 * the list box between every message in the form's LsSMSMessages (index 0) and a filtered list of
 * those whose body is longer than the number in the length box. Both lists are shown by phone
 * number, and picking an entry puts its body in the text box. FillSmsMessagesToLong rebuilds the
 * filtered list and rebinds the list box for the current mode; Initialize and the refresh button
 * go through it. Validate asks for confirmation, showing the message count, before the sending
 * page.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Windows.Forms;
using AXMMCFGLib;
using WelmeTro.Core;

namespace WelmeTro.Forms
{
	public class SMSMessagesOverviewTab : iTab
	{
		/// <summary>
		/// Replaced by a new list on each FillSmsMessagesToLong call; it is null until the first
		/// fill.
		/// </summary>
		private List<SMSMessage> m_lsSmsMessagesToLong;
		private frmMain m_Form;
		private TabPage m_Tab;
		private ListBox lsbMessages;
		private TextBox txtMessage;
		private TextBox txtMaxSMSMessageLength;
		private ComboBox cbbxMessagesToLong;
		private Button btnRefresh;
		private Label lblMaxSMSMessagesCount;
		private bool m_bResetData = true;

		//Constructor//////////////////////////////////////////////////////////
		public  SMSMessagesOverviewTab()
		{
			Logger.WriteLine(">> SMSMessagesOverviewTab");

			m_Form = (frmMain)Application.OpenForms["frmMain"];
			m_Tab = m_Form.tcContainer.TabPages["tabSMSMessagesOverview"];

			//Get all controls
			this.txtMaxSMSMessageLength			= (TextBox)	m_Tab.Controls["SMSMessagesOverview_txtMaxSMSMessageLength"];
			this.btnRefresh						= (Button)	m_Tab.Controls["SMSMessagesOverview_btnRefresh"];
			this.lblMaxSMSMessagesCount			= (Label)	m_Tab.Controls["SMSMessagesOverview_lblMaxSMSMessagesCount"];
			this.lsbMessages					= (ListBox) m_Tab.Controls["SMSMessagesOverview_lsbMessages"];
			this.txtMessage						= (TextBox) m_Tab.Controls["SMSMessagesOverview_txtMessage"];
			this.cbbxMessagesToLong				= (ComboBox)m_Tab.Controls["SMSMessagesOverview_cbbxMessagesToLong"];

			// Set before the SelectedIndexChanged handler is attached, so the handler does not run
			// while m_lsSmsMessagesToLong is still null.
			cbbxMessagesToLong.SelectedIndex = 0; 


			//Add event listeners
			this.lsbMessages.SelectedIndexChanged +=new System.EventHandler(this.lsbMessages_SelectedIndexChanged);
			this.btnRefresh.Click		+= new System.EventHandler(this.btnRefresh_Click);
			this.cbbxMessagesToLong.SelectedIndexChanged += new EventHandler(cbbxMessagesToLong_SelectedIndexChanged);
			txtMaxSMSMessageLength.KeyPress						+= new System.Windows.Forms.KeyPressEventHandler(txtMaxSMSMessageLength_KeyPress);


			Logger.WriteLine("<< MessagesOverviewTab, result:0");
		}


		//Methods//////////////////////////////////////////////////////////////
		public bool BResetData
		{
			get
			{
				return m_bResetData;
			}
		}
		public int Initialize()
		{
			Logger.WriteLine(">> MessagesOverviewTab::Initialize");
			
			m_Form.lblHeaderText.Text = "SMS Messages Preview";
			m_Form.tcContainer.SelectedTab = m_Form.tcContainer.TabPages["tabSMSMessagesOverview"];
			
			if(m_bResetData)
			{
				m_bResetData = false;
				
				// Lets pending window messages, such as painting the newly selected tab and
				// header, run before the list is built.
				Application.DoEvents();

				this.FillSmsMessagesToLong();
			}
            else
            {
				// Rebuilds the filtered list in either mode, as the refresh button does; the button
				// itself is hidden on index 0, where a PerformClick would do nothing.
				this.FillSmsMessagesToLong();
				// FillSmsMessagesToLong has just rebound the list box and set its selection, so
				// SelectedIndex addresses the list that matches the combo mode; an empty filtered
				// list is skipped.
				if (cbbxMessagesToLong.SelectedIndex != 0)
				{
					if (m_lsSmsMessagesToLong.Count != 0)
					{
						txtMessage.Text = m_lsSmsMessagesToLong[lsbMessages.SelectedIndex].Body;
					}
				}
				else
				{
					txtMessage.Text = m_Form.LsSMSMessages[lsbMessages.SelectedIndex].Body;
				}
            }

			Logger.WriteLine("<< MessagesOverviewTab::Initialize, result:0");
			return 0;
		}
		public void ResetData()
		{
			Logger.WriteLine(">> MessagesOverviewTab::ResetData");

			m_bResetData = true;
			
			Logger.WriteLine("<< MessagesOverviewTab::ResetData, result:0");
		}
		public iTab GetPreviousPage()
		{
			Logger.WriteLine(">> MessagesOverviewTab::GetPreviousPage");

			Logger.WriteLine("<< MessagesOverviewTab::GetPreviousPage, result:0");
			return WizardTabs.GetTabClass("tabFormatSMSMessage");
		}
		public iTab GetNextPage()
		{
			Logger.WriteLine(">> MessagesOverviewTab::GetNextPage");

			Logger.WriteLine("<< MessagesOverviewTab::GetNextPage, result:0");
			return WizardTabs.GetTabClass("tabSendSMSMessages");
		}
		public int Validate()
		{
			Logger.WriteLine(">> MessagesOverviewTab::GetNextPage");

			int iRes = -1;
			// The question text is a format string that receives the total message count; No and
			// Cancel both return SMSBulk_CANCEL.
			DialogResult result = MessageBox.Show(string.Format(SMSBulkErrors.GetQuestionMessage(SMSBulkErrors.SMSbulk_SMS_QUESTION_CONTINUE_CREATING_MESSAGES), m_Form.LsSMSMessages.Count), m_Form.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
			if(result == DialogResult.Yes)
			{
				iRes = 0;
			}
			else
			{
				iRes = SMSBulkErrors.SMSBulk_CANCEL;
			}
			
			Logger.WriteLine(string.Format("<< MessagesOverviewTab::GetNextPage, result:{0}", iRes));
			return iRes;
		}
		
		void txtMaxSMSMessageLength_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Keys other than digits, '.' and character code 8 are marked Handled and so never
			// reach the box.
			if (!Char.IsDigit(e.KeyChar) && e.KeyChar != '.') //'.' = Period
			{
				if (e.KeyChar != (char)8)
				{
					e.Handled = true;
				}
				else
				{
					return;
				}
			}
		}
		private void btnRefresh_Click(object sender, EventArgs e)
		{
			this.FillSmsMessagesToLong();
		}
		
		private void cbbxMessagesToLong_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.txtMessage.Text = string.Empty;
			if (cbbxMessagesToLong.SelectedIndex != 0)
			{
				// Nonzero indexes show only the over-length messages and reveal the length box and
				// refresh button that rebuild that list.
				this.lsbMessages.DataSource = this.m_lsSmsMessagesToLong;
				if (m_lsSmsMessagesToLong.Count > 0) lsbMessages.SelectedIndex = 0;

				this.lblMaxSMSMessagesCount.Visible = true;
				this.txtMaxSMSMessageLength.Visible = true;
				this.btnRefresh.Visible = true;
			}
			else
			{
				this.lsbMessages.DataSource = this.m_Form.LsSMSMessages;
				this.lblMaxSMSMessagesCount.Visible = false;
				this.txtMaxSMSMessageLength.Visible = false;
				this.btnRefresh.Visible = false;
			}

			Cursor.Current = Cursors.WaitCursor;
			this.lsbMessages.DisplayMember = "PhoneNumber";
			Cursor.Current = Cursors.Default;
		}


		private void FillSmsMessagesToLong()
		{
			Logger.WriteLine(">> MessagesOverviewTab::FillSmsMessagesToLong");

			Cursor.Current = Cursors.WaitCursor;
			int iMaxMessageLength = -1;
			try
			{
				// An empty or non-numeric box falls back to 70 for the Unicode character set and
				// 160 for any other.
				iMaxMessageLength = Convert.ToInt32(this.txtMaxSMSMessageLength.Text);
			}
			catch
			{
				// The default is written back into the box, so the user sees the limit in use and
				// the parse below succeeds.
				if (m_Form.ICharacterSetID == m_Form.m_objConstants.MESSAGECHARSET_UNICODE)
				{
					this.txtMaxSMSMessageLength.Text = Constants.nDefaultMaxCharacterInMessageUnicode.ToString();
				}
				else
				{
					this.txtMaxSMSMessageLength.Text = Constants.nDefaultMaxCharactersInMessage.ToString();
				}
			}
			iMaxMessageLength = Convert.ToInt32(this.txtMaxSMSMessageLength.Text);
			this.m_lsSmsMessagesToLong = new List<SMSMessage>();

			foreach (SMSMessage objSmsMessage in this.m_Form.LsSMSMessages)
			{
				// Strictly longer: with a limit of 160, a 160-character body stays out and a
				// 161-character one is listed.
				if (objSmsMessage.Body.Length > iMaxMessageLength)
				{
					m_lsSmsMessagesToLong.Add(objSmsMessage);
				}
			}
			this.lsbMessages.DisplayMember = "PhoneNumber";
			txtMessage.Text = string.Empty;

			if (cbbxMessagesToLong.SelectedIndex != 0)
			{
				this.lsbMessages.DataSource = this.m_lsSmsMessagesToLong;
				if (m_lsSmsMessagesToLong.Count > 0) lsbMessages.SelectedIndex = 0;
			}
			else
			{
				this.lsbMessages.DataSource = this.m_Form.LsSMSMessages;
				lsbMessages.SelectedIndex = 0;
			}

			Cursor.Current = Cursors.Default;

			Logger.WriteLine("<< MessagesOverviewTab::FillSmsMessagesToLong, result:0");
		}

		/// <summary>
		/// Reads the body from the list that matches the combo mode, which is the list the list box
		/// is bound to, so the row and the entry line up.
		/// </summary>
		private void lsbMessages_SelectedIndexChanged(object sender, EventArgs e)
		{
			Logger.WriteLine(">> MessagesOverviewTab::lsbMessages_SelectedIndexChanged");

			// Guards against an empty filtered list, where SelectedIndex has no entry to read.
			if (lsbMessages.Items.Count > 0)
			{
				if (cbbxMessagesToLong.SelectedIndex != 0)
				{
					txtMessage.Text = m_lsSmsMessagesToLong[lsbMessages.SelectedIndex].Body;
				}
				else
				{
					txtMessage.Text = m_Form.LsSMSMessages[lsbMessages.SelectedIndex].Body;
				}
			}
			Logger.WriteLine("<< MessagesOverviewTab::lsbMessages_SelectedIndexChanged, result:0");
		}
	}
}
