/*
 * Drives a wizard page that turns the main form's records table into a list of SMS messages. The
 * user picks the column holding the recipient number and writes a template in which %ColumnName%
 * markers are replaced by each row's values. Validate builds the messages, hands them to the main
 * form with the format, character set, priority, flash, UDH and validity choices, and saves those
 * choices to the registry. Initialize fills the field lists and restores the saved choices only
 * while the reset flag is set. Most edits reset the messages overview tab so that it rebuilds from
 * the new input, and the Next button is enabled only once a recipient column is chosen and the
 * template is not empty.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using WelmeTro.Core;
using System.Data;
using System.Text.RegularExpressions;

namespace WelmeTro.Forms
{
  public class FormatSMSMessageTab : iTab
  {
    #region "Private variables"
    private frmMain m_Form;
    private TabPage m_Tab;

    private ComboBox cbbxToField;
    private ComboBox cbbxFormat;
    private ComboBox cbbxCharacterSet;
    private ComboBox cbbxPriority;
    private CheckBox cbFlash;
    private CheckBox cbUDH;
    private TextBox txtMessageFormat;
    private ListBox lsbFields;
    private Button btnCopy;
    private TextBox txtValidity;
    /// <summary>
    /// Starts true, so the first Validate always builds the message list. It is cleared only after
    /// a build produces at least one message.
    /// </summary>
    public bool m_bRecreateMessages = true;

    /// <summary>
    /// While true, the next Initialize refills both field lists and reloads the saved settings.
    /// ResetData sets it, and Initialize clears it.
    /// </summary>
    private bool m_bResetData = true;
    /// <summary>
    /// Together with m_iLastToIndex, this holds the template and recipient index used by the last
    /// Validate, so the messages are rebuilt only when one of them has changed.
    /// </summary>
    private string m_strLastSMSMessageFormat = String.Empty;
    private int m_iLastToIndex = -1;
    #endregion

    #region "Constructor/Destructor"
    public FormatSMSMessageTab()
    {
      Logger.WriteLine(">> FormatSMSMessageTab");
      // The main form is found by name among the open forms, so this page can only be built once
      // that form is open.
      m_Form = (frmMain)Application.OpenForms["frmMain"];
      m_Tab = m_Form.tcContainer.TabPages["tabFormatSMSMessage"];

      cbbxToField = (ComboBox)m_Tab.Controls["FormatSMS_cbbxToField"];
      cbbxFormat = (ComboBox)m_Tab.Controls["FormatSMS_cbbxFormat"];
      cbbxCharacterSet = (ComboBox)m_Tab.Controls["FormatSMS_cbbxCharacterSet"];
      cbbxPriority = (ComboBox)m_Tab.Controls["FormatSMS_cbbxPriority"];
      cbFlash = (CheckBox)m_Tab.Controls["FormatSMS_cbFlash"];
      cbUDH = (CheckBox)m_Tab.Controls["FormatSMS_cbUDH"];
      btnCopy = (Button)m_Tab.Controls["FormatSMS_btnCopy"];
      txtValidity = (TextBox)m_Tab.Controls["FormatSMS_txtValidity"];
      txtMessageFormat = (TextBox)m_Tab.Controls["FormatSMS_txtMessageFormat"];
      lsbFields = (ListBox)m_Tab.Controls["FormatSMS_lsbFields"];

      // The handlers are attached before the default selections below, so setting those defaults
      // already runs them; for example, the format handler sets the UDH box state for the first
      // format item.
      cbbxToField.SelectedIndexChanged += new EventHandler(cbbxToField_SelectedIndexChanged);
      txtMessageFormat.TextChanged += new EventHandler(txtMessageFormat_TextChanged);
      lsbFields.DoubleClick += new EventHandler(lsbFields_DoubleClick);
      btnCopy.Click += new EventHandler(btnCopy_Click);
      cbbxFormat.SelectedIndexChanged += new EventHandler(cbbxFormat_SelectedIndexChanged);
      cbbxCharacterSet.SelectedIndexChanged += new EventHandler(cbbxCharacterSet_SelectedIndexChanged);

      cbbxFormat.SelectedIndex = 0;
      cbbxCharacterSet.SelectedIndex = 0;
      cbbxPriority.SelectedIndex = 2;
      txtValidity.Text = "0";

      Logger.WriteLine(string.Format("<< FormatSMSMessageTab, result:{0}", 0));
    }

    #endregion

    #region "Properties"
    public bool BResetData
    {
      get
      {
        return m_bResetData;
      }
    }
    #endregion

    #region "Interface implementations"
    public int Initialize()
    {
      Logger.WriteLine(">> FormatSMSMessageTab::Initialize");

      m_Form.lblHeaderText.Text = "Format SMS Message";
      m_Form.tcContainer.SelectedTab = m_Form.tcContainer.TabPages["tabFormatSMSMessage"];

      // The Next button is not set directly in this branch: refilling the recipient combo and
      // restoring the template text raise their change handlers, and those handlers set it.
      if (m_bResetData == true)
      {
        FillCbbxToField();
        FillLsbFields();
        WizardTabs.ResetDataTab("tabSMSMessagesOverview");
        m_bResetData = false;
        ReadRegSettings();
      }
      else
      {
        // Index 0 of the recipient combo is the "<Select mobile number field>" prompt, so it
        // counts as no choice.
        if (cbbxToField.SelectedIndex != 0 && txtMessageFormat.Text.Length > 0)
        {
          m_Form.btnNext.Enabled = true;
        }
        else
        {
          m_Form.btnNext.Enabled = false;
          ReadRegSettings();
        }
      }

      Logger.WriteLine(string.Format("<< FormatSMSMessageTab::Initialize, result:{0}", 0));
      return 0;
    }

    public void ResetData()
    {
      Logger.WriteLine(">> FormatSMSMessageTab::ResetData");
      m_bResetData = true;
      Logger.WriteLine(string.Format("<< FormatSMSMessageTab::ResetData, result:{0}", 0));
    }

    public iTab GetPreviousPage()
    {
      Logger.WriteLine(">> FormatSMSMessageTab::GetPreviousPage");
      Logger.WriteLine(string.Format("<< FormatSMSMessageTab::GetPreviousPage, result:{0}", 0));
      return WizardTabs.GetTabClass("tabRecordsOverview");
    }

    public iTab GetNextPage()
    {
      Logger.WriteLine(">> FormatSMSMessageTab::GetNextPage");
      Logger.WriteLine(string.Format("<< FormatSMSMessageTab::GetNextPage, result:{0}", 0));
      return WizardTabs.GetTabClass("tabSMSMessagesOverview");
    }

    public int Validate()
    {
      Logger.WriteLine(">> FormatSMSMessageTab::Validate");
      int iReturn = -1;
      // The Unicode check runs only for text sent in the channel default character set. Any
      // character above 255 triggers a warning; for example, 'é' (233) passes, but '€' (8364)
      // raises it. Answering No cancels, while Yes stops the scan and carries on.
      if (cbbxCharacterSet.Text == "Channel Default" && cbbxFormat.Text != "Data")
      {
        string sText = txtMessageFormat.Text.ToUpper();
        Char chChar;
        for (int i = 0; i < sText.Length; i++)
        {
          chChar = sText[i];
          if (chChar > 255)
          {
            iReturn = SMSBulkErrors.SMSbulk_WARNING_UNICODE_DETECTED;
            if (MessageBox.Show(SMSBulkErrors.GetErrorMessage(iReturn, string.Empty), m_Form.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.No)
            {
              iReturn = SMSBulkErrors.SMSBulk_CANCEL;
              return iReturn;
            }
            else
            {
              break;
            }
          }
        }
      }

      if (cbbxFormat.Text == "Data")
      {
        // Spaces and commas are stripped first, so "0A 1B,2C" becomes "0A1B2C" (six hex digits)
        // and passes. "ABC" is refused for its odd length, and an empty template is refused
        // because the pattern needs at least one hex digit.
        string sData = txtMessageFormat.Text.Replace(" ", "");
        sData = sData.Replace(",", "");
        if (((sData.Length % 2) != 0) || (!Regex.IsMatch(sData, @"\A\b[0-9a-fA-F]+\b\Z")))
        {
          MessageBox.Show(SMSBulkErrors.GetErrorMessage(SMSBulkErrors.SMSbulk_INVALID_HEX_DATA, string.Empty), m_Form.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
          iReturn = SMSBulkErrors.SMSBulk_CANCEL;
          return iReturn;
        }
      }

      // The message list is rebuilt only when the template or the recipient column has changed
      // since the last Validate, or when the flag still asks for a rebuild.
      if (txtMessageFormat.Text != m_strLastSMSMessageFormat || cbbxToField.SelectedIndex != m_iLastToIndex || m_bRecreateMessages == true)
      {
        WizardTabs.ResetDataTab("tabSMSMessagesOverview");
        Cursor.Current = Cursors.WaitCursor;
        List<SMSMessage> LsCreatedMessages = new List<SMSMessage>();
        string sToField = String.Empty;
        string sText = String.Empty;

        int ToFieldIndex = -1;
        // Finds the table column whose name equals the recipient combo's text, so the recipient
        // value can be read from that column of each row.
        for (int j = 0; j < m_Form.m_dtRecords.Columns.Count; j++)
        {
          if (m_Form.m_dtRecords.Columns[j].ColumnName == cbbxToField.Text)
          {
            ToFieldIndex = j;
            break;
          }
        }

        // A row is skipped when its recipient value is empty, or when its first column reads
        // "False".
        foreach (DataRow DR in m_Form.m_dtRecords.Rows)
        {
          sToField = DR[ToFieldIndex].ToString();
          if (sToField != String.Empty)
          {
            if (DR[0].ToString() == "False")
            {
              continue;
            }
          }
          else
          {
            continue;
          }

          sText = txtMessageFormat.Text;
          for (int k = 0; k < m_Form.m_dtRecords.Columns.Count; k++)
          {
            // Each column's %Name% marker is replaced in column order by that row's trimmed value.
            // For example, "Hi %Name%" with Name " Ann " becomes "Hi Ann".
            sText = sText.Replace(string.Format("{0}{1}{0}", "%", m_Form.m_dtRecords.Columns[k].ColumnName), DR[k].ToString().Trim());
          }
          LsCreatedMessages.Add(new SMSMessage(sToField, sText));
        }

        // With no messages the flag stays set, so the next call rebuilds again, and 50029 is
        // returned.
        if (LsCreatedMessages.Count == 0)
        {
          iReturn = SMSBulkErrors.SMSbulk_NO_RECORDS_LEFT_AFTER_PARSING;
        }
        else
        {
          m_bRecreateMessages = false;
        }

        // The new list replaces the main form's list even when it is empty.
        m_Form.LsSMSMessages = LsCreatedMessages;
        Cursor.Current = Cursors.Default;
      }

      m_strLastSMSMessageFormat = txtMessageFormat.Text;
      m_iLastToIndex = cbbxToField.SelectedIndex;

      int MessageBodyFormat = 0, MessageCharSet = 0, MessagePriority = 0, MessageModifier = 0, MessageUDH = 0, iValidity = 0;

      // A format, character set or priority text that matches none of these branches leaves its
      // value at 0.
      if (cbbxFormat.Text == "Text")
        MessageBodyFormat = m_Form.m_objConstants.MESSAGEBODYFORMAT_SMS_TEXT;
      else if (cbbxFormat.Text == "Data")
        MessageBodyFormat = m_Form.m_objConstants.MESSAGEBODYFORMAT_SMS_DATA;

      if (cbbxCharacterSet.Text == "Channel Default")
        MessageCharSet = m_Form.m_objConstants.MESSAGECHARSET_CHANNEL_DEFAULT;
      else if (cbbxCharacterSet.Text == "Unicode")
        MessageCharSet = m_Form.m_objConstants.MESSAGECHARSET_UNICODE;

      if (cbbxPriority.Text == "Highest")
        MessagePriority = m_Form.m_objConstants.MESSAGEPRIORITY_HIGHEST;
      else if (cbbxPriority.Text == "High")
        MessagePriority = m_Form.m_objConstants.MESSAGEPRIORITY_HIGH;
      else if (cbbxPriority.Text == "Medium")
        MessagePriority = m_Form.m_objConstants.MESSAGEPRIORITY_MEDIUM;
      else if (cbbxPriority.Text == "Low")
        MessagePriority = m_Form.m_objConstants.MESSAGEPRIORITY_LOW;
      else if (cbbxPriority.Text == "Lowest")
        MessagePriority = m_Form.m_objConstants.MESSAGEPRIORITY_LOWEST;

      if (cbFlash.Checked == true)
        MessageModifier = m_Form.m_objConstants.MESSAGEMODIFIER_SMS_FLASH;
      else
        MessageModifier = 0;

      // Non-numeric or out-of-range text is refused with 50027; only the empty string maps to 0.
      if (txtValidity.Text != "")
      {
        // This early return happens after the message list and the last-used template have been
        // stored, but before SetMessageVariables and SaveRegSettings run.
        if (!Int32.TryParse(txtValidity.Text, out iValidity))
          return SMSBulkErrors.SMSbulk_FILL_IN_ALL_REQUIRED_FIELDS;
      }
      else
        iValidity = 0;

      if (cbUDH.Checked == true)
        MessageUDH = m_Form.m_objConstants.MESSAGEMODIFIER_SMS_UDH;
      else
        MessageUDH = 0;

      m_Form.SetMessageVariables(MessageModifier, MessageUDH, iValidity, MessageBodyFormat, MessageCharSet, MessagePriority, String.Empty, String.Empty);

      Logger.WriteLine(string.Format("<< FormatSMSMessageTab::Validate, result:{0}", iReturn));
      SaveRegSettings();
      // Every other path that gets this far returns 0, whatever iReturn held before.
      if (iReturn != SMSBulkErrors.SMSbulk_NO_RECORDS_LEFT_AFTER_PARSING)
        iReturn = 0;

      return iReturn;
    }
    #endregion

    #region "User interface"
    /// <summary>
    /// A change of character set resets the overview tab but does not set the rebuild flag, so the
    /// message list itself is rebuilt only on a later template or recipient change.
    /// </summary>
    private void cbbxCharacterSet_SelectedIndexChanged(object sender, EventArgs e)
    {
      WizardTabs.ResetDataTab("tabSMSMessagesOverview");
    }

    /// <summary>
    /// UDH can only be chosen for Data. Leaving Data also unchecks the box, so Validate then passes
    /// 0 for UDH.
    /// </summary>
    private void cbbxFormat_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (cbbxFormat.Text == "Data")
      {
        cbUDH.Enabled = true;
      }
      else
      {
        cbUDH.Enabled = false;
        cbUDH.Checked = false;
      }
    }

    /// <summary>
    /// Inserts "%field%" at the caret and moves the caret past it. For example, with "Hi !" and the
    /// caret at 3, the field Name gives "Hi %Name%!" with the caret at 3 + 6 = 9.
    /// </summary>
    private void btnCopy_Click(object sender, EventArgs e)
    {
      Logger.WriteLine(">> FormatSMSMessageTab::btnCopy_Click");

      if (lsbFields.SelectedIndex != -1)
      {
        // The caret is saved first because assigning Text moves it. Assigning Text also raises
        // TextChanged, which resets the overview tab and rechecks Next.
        int selStart = txtMessageFormat.SelectionStart;
        string s = string.Format("{0}{1}{0}", "%", lsbFields.Text);
        txtMessageFormat.Text = txtMessageFormat.Text.Insert(txtMessageFormat.SelectionStart, s);
        txtMessageFormat.SelectionStart = selStart + s.Length;
        txtMessageFormat.Focus();
      }

      Logger.WriteLine(string.Format("<< FormatSMSMessageTab::btnCopy_Click, result:{0}", 0));
    }

    /// <summary>
    /// Does the same insertion as the copy button, using the double-clicked field.
    /// </summary>
    private void lsbFields_DoubleClick(object sender, EventArgs e)
    {
      Logger.WriteLine(">> FormatSMSMessageTab::lsbFields_DoubleClick");

      if (lsbFields.SelectedIndex != -1)
      {
        int selStart = txtMessageFormat.SelectionStart;
        string s = string.Format("{0}{1}{0}", "%", lsbFields.Text);
        txtMessageFormat.Text = txtMessageFormat.Text.Insert(txtMessageFormat.SelectionStart, s);
        txtMessageFormat.SelectionStart = selStart + s.Length;
        txtMessageFormat.Focus();
      }

      Logger.WriteLine(string.Format("<< FormatSMSMessageTab::lsbFields_DoubleClick, result:{0}", 0));
    }

    /// <summary>
    /// Any edit to the template invalidates the built messages and rechecks whether Next may be
    /// used.
    /// </summary>
    private void txtMessageFormat_TextChanged(object sender, EventArgs e)
    {
      WizardTabs.ResetDataTab("tabSMSMessagesOverview");

      if (cbbxToField.SelectedIndex != 0 && txtMessageFormat.Text.Length > 0)
      {
        m_Form.btnNext.Enabled = true;
      }
      else
      {
        m_Form.btnNext.Enabled = false;
      }
    }

    private void cbbxToField_SelectedIndexChanged(object sender, EventArgs e)
    {
      WizardTabs.ResetDataTab("tabSMSMessagesOverview");

      if (cbbxToField.SelectedIndex != 0 && txtMessageFormat.Text.Length > 0)
      {
        m_Form.btnNext.Enabled = true;
      }
      else
      {
        m_Form.btnNext.Enabled = false;
      }
    }

    /// <summary>
    /// Index 0 is the prompt entry that Initialize and the change handlers treat as no choice, and
    /// the "Select" column is left out. Setting index 0 at the end raises the change handler.
    /// </summary>
    private void FillCbbxToField()
    {
      Logger.WriteLine(">> frmFormatSMSMessage::FillCbbxToField");
      cbbxToField.Items.Clear();
      cbbxToField.Items.Add("<Select mobile number field>");

      foreach (DataColumn DC in m_Form.m_dtRecords.Columns)
      {
        if (DC.ColumnName != "Select")
          cbbxToField.Items.Add(DC.ColumnName);
      }

      cbbxToField.SelectedIndex = 0;
      Logger.WriteLine(string.Format("<< frmFormatSMSMessage::FillCbbxToField, result:{0}", 0));
    }

    /// <summary>
    /// Settings are stored under a folder built from the current data source and its hash, so each
    /// data source keeps its own choices. Flash and UDH are written as "1" or "0", which
    /// ReadRegSettings expects.
    /// </summary>
    private void SaveRegSettings()
    {
      RegistryEditer.SetKeyFolder(string.Format(@"{0}\{1}\{2}", RegistryKeys.FormatSMS.FormatSMSTab, m_Form.m_strCurrDatasource, m_Form.m_strDatasourceHash));
      RegistryEditer.Write(RegistryKeys.FormatSMS.Recipient, cbbxToField.Text);
      RegistryEditer.Write(RegistryKeys.FormatSMS.Format, cbbxFormat.Text);
      RegistryEditer.Write(RegistryKeys.FormatSMS.Priority, cbbxPriority.Text);
      RegistryEditer.Write(RegistryKeys.FormatSMS.CharacterSet, cbbxCharacterSet.Text);
      if (cbFlash.Checked == true)
      {
        RegistryEditer.Write(RegistryKeys.FormatSMS.Flash, "1");
      }
      else
      {
        RegistryEditer.Write(RegistryKeys.FormatSMS.Flash, "0");
      }
      if (cbUDH.Checked == true)
      {
        RegistryEditer.Write(RegistryKeys.FormatSMS.Udh, "1");
      }
      else
      {
        RegistryEditer.Write(RegistryKeys.FormatSMS.Udh, "0");
      }
      RegistryEditer.Write(RegistryKeys.FormatSMS.Message, txtMessageFormat.Text);
    }

    /// <summary>
    /// Restoring the recipient, format and character set raises their change handlers. Format is
    /// restored before UDH, so the format handler runs before the stored UDH value is applied.
    /// </summary>
    private void ReadRegSettings()
    {
      Application.DoEvents();
      RegistryEditer.SetKeyFolder(string.Format(@"{0}\{1}\{2}", RegistryKeys.FormatSMS.FormatSMSTab, m_Form.m_strCurrDatasource, m_Form.m_strDatasourceHash));
      // ophalen van de waarden
      string sValue = string.Empty;
      RegistryEditer.Read(RegistryKeys.FormatSMS.Recipient, ref sValue);
      if (sValue != string.Empty)
      {
        int iFound = -1;
        // Exact, so a stored name does not pick a longer column name that starts with it.
        iFound = cbbxToField.FindStringExact(sValue);
        if (iFound != -1)
          cbbxToField.SelectedIndex = iFound;
      }
      RegistryEditer.Read(RegistryKeys.FormatSMS.Format, ref sValue);
      if (sValue != string.Empty)
      {
        int iFound = -1;
        // FindString picks the first item that starts with the stored text, unlike the exact
        // searches used for recipient and priority.
        iFound = cbbxFormat.FindString(sValue);
        if (iFound != -1)
          cbbxFormat.SelectedIndex = iFound;
      }
      RegistryEditer.Read(RegistryKeys.FormatSMS.CharacterSet, ref sValue);
      if (sValue != string.Empty)
      {
        int iFound = -1;
        iFound = cbbxCharacterSet.FindString(sValue);
        if (iFound != -1)
          cbbxCharacterSet.SelectedIndex = iFound;
      }
      RegistryEditer.Read(RegistryKeys.FormatSMS.Priority, ref sValue);
      if (sValue != string.Empty)
      {
        int iFound = -1;
        // Exact, as "High" and "Low" begin "Highest" and "Lowest".
        iFound = cbbxPriority.FindStringExact(sValue);
        if (iFound != -1)
          cbbxPriority.SelectedIndex = iFound;
      }
      RegistryEditer.Read(RegistryKeys.FormatSMS.Flash, ref sValue);
      // Only "1" or "0" changes the box; any other stored value leaves it as it is.
      if (sValue == "1")
      {
        cbFlash.Checked = true;
      }
      else if (sValue == "0")
      {
        cbFlash.Checked = false;
      }
      RegistryEditer.Read(RegistryKeys.FormatSMS.Udh, ref sValue);
      if (sValue == "1")
      {
        cbUDH.Checked = true;
      }
      else if (sValue == "0")
      {
        cbUDH.Checked = false;
      }
      RegistryEditer.Read(RegistryKeys.FormatSMS.Message, ref sValue);
      // The template is always assigned, even when empty, and this raises TextChanged, which sets
      // the Next button.
      txtMessageFormat.Text = sValue;
    }

    /// <summary>
    /// Holds the same column names as the recipient combo, but without the prompt entry. The
    /// selected name is what the copy button and double-click insert as a marker.
    /// </summary>
    private void FillLsbFields()
    {
      Logger.WriteLine(">> frmFormatSMSMessage::FillLsbFields");
      lsbFields.Items.Clear();

      foreach (DataColumn DC in m_Form.m_dtRecords.Columns)
      {
        if (DC.ColumnName != "Select")
          lsbFields.Items.Add(DC.ColumnName);
      }
      Logger.WriteLine(string.Format("<< frmFormatSMSMessage::FillLsbFields, result:{0}", 0));
    }
    #endregion
  }
}
