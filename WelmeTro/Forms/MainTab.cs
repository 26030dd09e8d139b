/*
 * Drives the first wizard page, where the user picks SMS or e-mail and a sending channel. When a
 * reload is due, Initialize counts channels of each type and has FillChannels walk the channel
 * objects into two string lists. It then picks a radio button and binds the matching list to the
 * combo through ChangeChannels, after which the registry settings restore the last choice. The
 * radio CheckedChanged handlers rebind the combo whenever the choice flips. Validate passes the
 * message type and the channel ID, read from the first four characters of the selected entry, to
 * the main form and saves both to the registry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AXMMCFGLib;
using WelmeTro.Core;

namespace WelmeTro.Forms
{
	//Wizard page 1 of x
	public class MainTab : iTab
	{
		private frmMain	m_Form;
		private TabPage m_Tab;

		/// <summary>
		/// Entries read "ID - Description"; FillChannels rebuilds both lists and ChangeChannels
		/// binds one of them to the combo.
		/// </summary>
		List<string> m_lsEmailChannels;
		List<string> m_lsSMSChannels;

		//controls
		RadioButton		rbSMS;
		RadioButton		rbEmail;
		ComboBox		cbbxChannels;
		Label			lblSelectChannel;

		//Data
		private bool	m_bResetData = true;
		/// <summary>
		/// FillChannels sets these from real channels only, before any placeholder text is added,
		/// so ChangeChannels can tell a placeholder-only list from a usable one.
		/// </summary>
		private bool	m_bHasEmailChannels = true;
		private bool	m_bHasSmsChannels = true;

		//Constructor//////////////////////////////////////////////////////////
		public MainTab()
		{
			Logger.WriteLine(">> MainTab");

			// The constructor needs frmMain to be open already; controls are then looked up by
			// name on its tabMain page.
			m_Form = (frmMain)Application.OpenForms["frmMain"];
			m_Tab  = m_Form.tcContainer.TabPages["tabMain"];
			
			//Get all controls
			rbSMS				= (RadioButton)	m_Tab.Controls["Main_rbSMS"];
			rbEmail				= (RadioButton)	m_Tab.Controls["Main_rbEmail"];

			cbbxChannels		= (ComboBox)	m_Tab.Controls["Main_cbbxChannels"];
			lblSelectChannel	= (Label)		m_Tab.Controls["Main_lblSelectChannel"];

			//Add event listeners
			rbSMS.CheckedChanged	+= new System.EventHandler(this.rbSMS_CheckedChanged);
			rbEmail.CheckedChanged	+= new System.EventHandler(this.rbEmail_CheckedChanged);

			m_lsEmailChannels = new List<string>();
			m_lsSMSChannels = new List<string>();
			
			Logger.WriteLine("<< MainTab, result:0");
		}


		//Methods//////////////////////////////////////////////////////////////
		public bool BResetData
		{
			get
			{
				return m_bResetData;
			}
		}
       
		/// <summary>
		/// The channel reload runs only while m_bResetData is set, so coming back to this page
		/// keeps the user's choice. Each CountChannels call is followed by a LastError check, and
		/// the first nonzero code stops the chain and is returned. The header, tab and Back button
		/// are set on every call.
		/// </summary>
		public int Initialize()
		{
			Logger.WriteLine(">> MainTab::Initialize");

			int iRes = -1;

			if(m_bResetData)
			{
				// The combo is bound to a channel list after the first load; Items can only be
				// cleared once that binding is dropped.
				this.cbbxChannels.DataSource = null;
				this.cbbxChannels.Items.Clear();

				int iSmsMmsChannelsAvailable = m_Form.m_objChannels.CountChannels(m_Form.m_objConstants.CHANNELTYPE_GSMMODEM, string.Empty);
				if((iRes = m_Form.m_objChannels.LastError) == 0)
				{
					int iSmppChannelsAvailable = m_Form.m_objChannels.CountChannels(m_Form.m_objConstants.CHANNELTYPE_SMPP, string.Empty);
					if((iRes = m_Form.m_objChannels.LastError) == 0)
					{
						int iHttpChannelsAvailable = m_Form.m_objChannels.CountChannels(m_Form.m_objConstants.CHANNELTYPE_HTTP, string.Empty);
						if((iRes = m_Form.m_objChannels.LastError) == 0)
						{
							int iEmailChannelsAvailable = m_Form.m_objChannels.CountChannels(m_Form.m_objConstants.CHANNELTYPE_SMTP, string.Empty);
							if((iRes = m_Form.m_objChannels.LastError) == 0)
							{
								if((iRes = FillChannels()) == 0)
								{
									// SMS wins whenever any GSM modem, SMPP or HTTP channel
									// exists; e-mail is picked only when SMTP alone has channels,
									// and with none at all the page falls back to SMS. Example:
									// counts 0, 0, 0, 2 check rbEmail.
									if (iSmsMmsChannelsAvailable != 0 || iSmppChannelsAvailable != 0 || iHttpChannelsAvailable != 0)
									{
										rbSMS.Checked = true;
									}
									else if (iEmailChannelsAvailable != 0)
									{
										rbEmail.Checked = true;
									}
									else
									{
										rbSMS.Checked = true;
									}
									// Binds the reloaded list also when the radio choice did not
									// change and so raised no CheckedChanged.
									ChangeChannels();
									m_bResetData = false;
									iRes = 0;
								}
							}
						}
					}
				}

				// Runs after the default choice so a stored type and channel override it; it also
				// runs when the reload stopped part way.
				ReadRegSettings();
			}
			m_Form.lblHeaderText.Text = "Welcome to the Bulk Message Wizard";
			m_Form.tcContainer.SelectedTab = m_Form.tcContainer.TabPages["tabMain"];
			// This is the first page, so Back stays off here and Validate turns it back on.
			m_Form.btnBack.Enabled = false;

			Logger.WriteLine(string.Format("<< MainTab::Initialize, result:{0}", iRes));
			return iRes;
		}
		public void ResetData()
		{
			Logger.WriteLine(">> MainTab::ResetData");

			m_bResetData = true;
			
			Logger.WriteLine("<< MainTab::ResetData, result:0");
		}
		public iTab GetPreviousPage()
		{
			Logger.WriteLine(">> MainTab::GetPreviousPage");

			Logger.WriteLine("<< MainTab::GetPreviousPage, result:0");
			return WizardTabs.GetTabClass("tabMain");
		}
		public iTab GetNextPage()
		{
			Logger.WriteLine(">> MainTab::GetNextPage");

			Logger.WriteLine("<< MainTab::GetNextPage, result:0");
			return WizardTabs.GetTabClass("tabMainDatasource");
		}
		public int Validate()
		{
			Logger.WriteLine(">> MainTab::Validate");

			int iRes = -1;

			m_Form.IMessageType =  rbSMS.Checked? m_Form.m_objConstants.MESSAGETYPE_SMS : m_Form.m_objConstants.MESSAGETYPE_EMAIL;
			m_Form.btnBack.Enabled = true;

			// The first four characters of "ID - Description" are taken as the ID, so the "0000 -
			// Any available channel" entry yields 0.
			m_Form.SetChannelID(Convert.ToInt32(cbbxChannels.Text.Substring(0, 4)));
		
			SaveRegSettings();
			iRes = 0;
			
			Logger.WriteLine(string.Format("<< MainTab::Validate, result:{0}", iRes));
			return iRes;
		}
		
		private void SaveRegSettings()
		{
			// The key folder must be set before Write; ReadRegSettings uses the same folder and
			// reads back the same four-character ID.
			RegistryEditer.SetKeyFolder(RegistryKeys.Main.MainTab);
			if (rbSMS.Checked == true)
				RegistryEditer.Write(RegistryKeys.Main.ChannelType, "SMS");
			else
				RegistryEditer.Write(RegistryKeys.Main.ChannelType, "EMail");
			
			RegistryEditer.Write(RegistryKeys.Main.ChannelID, cbbxChannels.Text.Substring(0, 4));
		}

		private void ReadRegSettings()
		{
			RegistryEditer.SetKeyFolder(RegistryKeys.Main.MainTab);
			string strValue = string.Empty;
			RegistryEditer.Read(RegistryKeys.Main.ChannelType, ref strValue);
			// Matches the exact spelling SaveRegSettings writes; any other value keeps the choice
			// Initialize made. Checking rbEmail, if it was not already checked, fires its
			// CheckedChanged and so binds the e-mail list before the ID is looked up.
			if (strValue == "EMail")
			{
				this.rbEmail.Checked = true;
			}
			
			RegistryEditer.Read(RegistryKeys.Main.ChannelID, ref strValue);
			if (strValue != string.Empty)
			{
				// FindString matches an entry that starts with the stored ID, such as "0012"
				// against "0012 - Office"; no match keeps the selection ChangeChannels made.
				int iFoundChannel = this.cbbxChannels.FindString(strValue);
				if (iFoundChannel != -1)
				{
					this.cbbxChannels.SelectedIndex = iFoundChannel;
				}
			}
		}

		/// <summary>
		/// Walks SMTP channels into the e-mail list and GSM modem, HTTP and SMPP channels into the
		/// SMS list, adding only enabled ones. Each walk is FindFirst then a FindNext loop that
		/// stops on code 15022. Any other nonzero LastError returns at once, leaving the lists part
		/// filled and the m_bHas flags unchanged. A FindFirst code other than 0 or 15022 skips the
		/// remaining channel types.
		/// </summary>
		private int FillChannels()
		{
			int iRes = -1;
			// A reload starts from empty lists, so no channel or placeholder is listed twice.
			this.m_lsEmailChannels.Clear();
			this.m_lsSMSChannels.Clear();
			ISmtpChannel objSmtpChannel = (ISmtpChannel)m_Form.m_objChannels.FindFirstSmtp(string.Empty);
			// The first operand stores the code in iRes; 15022 here skips this type's walk but
			// still lets the next type be read.
			if((iRes = m_Form.m_objChannels.LastError) == 0 || m_Form.m_objChannels.LastError == 15022)
			{
				if(iRes == 0)
				{
					if (objSmtpChannel.Enabled == true)
					{
						this.m_lsEmailChannels.Add(string.Format("{0} - {1}", objSmtpChannel.ID, objSmtpChannel.Description));
					}
					// The loop can leave only through the break on 15022 or a return, so a walk
					// that finishes normally leaves iRes at 15022.
					while(m_Form.m_objChannels.LastError == 0)
					{
						objSmtpChannel = (ISmtpChannel)m_Form.m_objChannels.FindNextSmtp();
						if((iRes = m_Form.m_objChannels.LastError) != 0)
						{
							if(iRes == 15022)
							{
								break;
							}
							else
							{
								return iRes;
							}
						}

						if (objSmtpChannel.Enabled == true)
						{
							this.m_lsEmailChannels.Add(string.Format("{0} - {1}", objSmtpChannel.ID, objSmtpChannel.Description));
						}
					}
				}
				IGsmModemChannel objGsmModemChannel = (IGsmModemChannel)m_Form.m_objChannels.FindFirstGsmModem(string.Empty);
				if((iRes = m_Form.m_objChannels.LastError) == 0 || m_Form.m_objChannels.LastError == 15022)
				{
					if(iRes == 0)
					{
						if (objGsmModemChannel.Enabled == true)
						{
							this.m_lsSMSChannels.Add(string.Format("{0} - {1}", objGsmModemChannel.ID, objGsmModemChannel.Description));
						}
						while(m_Form.m_objChannels.LastError == 0)
						{
							objGsmModemChannel = (IGsmModemChannel)m_Form.m_objChannels.FindNextGsmModem();
							if((iRes = m_Form.m_objChannels.LastError) != 0)
							{
								if(iRes == 15022)
								{
									break;
								}
								else
								{
									return iRes;
								}
							}

							if (objGsmModemChannel.Enabled == true)
							{
								this.m_lsSMSChannels.Add(string.Format("{0} - {1}", objGsmModemChannel.ID, objGsmModemChannel.Description));
							}
						}
					}
					IHttpChannel objHttpChannel = (IHttpChannel)m_Form.m_objChannels.FindFirstHttp(string.Empty);
					if((iRes = m_Form.m_objChannels.LastError) == 0 || m_Form.m_objChannels.LastError == 15022)
					{
						if(iRes == 0)
						{
							if (objHttpChannel.Enabled == true)
							{
								this.m_lsSMSChannels.Add(string.Format("{0} - {1}", objHttpChannel.ID, objHttpChannel.Description));
							}
							while(m_Form.m_objChannels.LastError == 0)
							{
								objHttpChannel = (IHttpChannel)m_Form.m_objChannels.FindNextHttp();
								if((iRes = m_Form.m_objChannels.LastError) != 0)
								{
									if(iRes == 15022)
									{
										break;
									}
									else
									{
										return iRes;
									}
								}

								if (objHttpChannel.Enabled == true)
								{
									this.m_lsSMSChannels.Add(string.Format("{0} - {1}", objHttpChannel.ID, objHttpChannel.Description));
								}
							}
						}
						ISmppChannel objSmppChannel = (ISmppChannel)m_Form.m_objChannels.FindFirstSmpp(string.Empty);
						if((iRes = m_Form.m_objChannels.LastError) == 0 || m_Form.m_objChannels.LastError == 15022)
						{
							if(iRes == 0)
							{
								if (objSmppChannel.Enabled == true)
								{
									this.m_lsSMSChannels.Add(string.Format("{0} - {1}", objSmppChannel.ID, objSmppChannel.Description));
								}
								while(m_Form.m_objChannels.LastError == 0)
								{
									objSmppChannel = (ISmppChannel)m_Form.m_objChannels.FindNextSmpp();
									if((iRes = m_Form.m_objChannels.LastError) != 0)
									{
										if(iRes == 15022)
										{
											break;
										}
										else
										{
											return iRes;
										}
									}

									if (objSmppChannel.Enabled == true)
									{
										this.m_lsSMSChannels.Add(string.Format("{0} - {1}", objSmppChannel.ID, objSmppChannel.Description));
									}
								}
							}
							m_bHasEmailChannels = m_lsEmailChannels.Count > 0;
							m_bHasSmsChannels = m_lsSMSChannels.Count > 0;

							// Exactly one real channel is left as is, zero gets a placeholder, and
							// two or more get the "0000" entry in front. Example: SMS channels A
							// and B become [0000 - Any, A, B].
							if (m_lsEmailChannels.Count == 0)
							{
								this.m_lsEmailChannels.Add("(No outgoing E-Mail channels enabled)");
							}
							else if (m_lsEmailChannels.Count > 1)
							{
								this.m_lsEmailChannels.Insert(0,"0000 - Any available channel");
							}

							if (m_lsSMSChannels.Count == 0)
							{
								this.m_lsSMSChannels.Add("(No outgoing SMS channels enabled)");
							}
							else if (m_lsSMSChannels.Count > 1)
							{
								this.m_lsSMSChannels.Insert(0,"0000 - Any available channel");
							}
						}
					}
				}
			}
			// A completed run ends with 15022 from its last FindFirst or FindNext, which counts as
			// success.
			if(iRes == 15022)
				iRes = 0;

			return iRes;
		}

		/// <summary>
		/// Binds the list for the checked radio, and enables the combo and Next only when that list
		/// holds real channels.
		/// </summary>
		public void ChangeChannels()
		{
			Logger.WriteLine("<< MainTab::ChangeChannels");
			int iRes = -1;

			if (rbEmail.Checked == true)
			{
				this.cbbxChannels.DataSource = this.m_lsEmailChannels;
			}
			else if (rbSMS.Checked == true)
			{
				this.cbbxChannels.DataSource = this.m_lsSMSChannels;
			}
			bool bChannelsEnabled = (rbEmail.Checked == true && m_bHasEmailChannels == true) || (rbSMS.Checked == true && m_bHasSmsChannels == true);
			this.cbbxChannels.Enabled = bChannelsEnabled;
			m_Form.btnNext.Enabled = bChannelsEnabled;
			// Index 1 skips the "0000 - Any" entry so the first real channel is selected: [Any, A,
			// B] picks A, while a one-channel or placeholder-only list stays at 0.
			this.cbbxChannels.SelectedIndex = bChannelsEnabled ? this.cbbxChannels.Items.Count > 1 ? 1 : 0 : 0;

			iRes = 0;
			switch(iRes)
			{
				case 0:
					break;
				case 15022:
					break;
				default:
					MessageBox.Show(SMSBulkErrors.GetErrorMessage(iRes, string.Empty), m_Form.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					break;
			}
			Logger.WriteLine(string.Format("<< MainTab::ChangeChannels, result:{0}", iRes));
		}
        
		/// <summary>
		/// CheckedChanged fires for both the button being cleared and the one being set, so the
		/// Checked test makes each switch rebind only once.
		/// </summary>
		private void rbEmail_CheckedChanged(object sender, EventArgs e)
		{
			if (this.rbEmail.Checked == true)
			{
				ChangeChannels();
			}
		}

		private void rbSMS_CheckedChanged(object sender, EventArgs e)
		{
			if (this.rbSMS.Checked == true)
			{
				ChangeChannels();
			}
		}
	}
}
