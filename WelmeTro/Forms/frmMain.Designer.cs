using System.Drawing;
using System.Windows.Forms;

namespace WelmeTro.Forms
{
    partial class frmMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlHeader = new Panel();
            this.lblHeaderText = new Label();
            this.tcContainer = new TabControl();
            this.btnBack = new Button();
            this.btnNext = new Button();
            this.btnCancel = new Button();
            this.tabMain = new TabPage();
            this.lblMainIntro = new Label();
            this.Main_rbSMS = new RadioButton();
            this.Main_rbEmail = new RadioButton();
            this.Main_lblSelectChannel = new Label();
            this.Main_cbbxChannels = new ComboBox();
            this.tabMainDatasource = new TabPage();
            this.lblMainDatasourceIntro = new Label();
            this.MainDatasource_rbDatabase = new RadioButton();
            this.MainDatasource_rbExcel = new RadioButton();
            this.MainDatasource_rbCsv = new RadioButton();
            this.MainDatasource_rbLDAP = new RadioButton();
            this.tabDbEngineSelect = new TabPage();
            this.lblDbEngineSelectIntro = new Label();
            this.Engine_rbMSSQL = new RadioButton();
            this.Engine_rbMySQL = new RadioButton();
            this.Engine_rbAccess = new RadioButton();
            this.Engine_rbGenericDatabase = new RadioButton();
            this.tabExcel = new TabPage();
            this.lblExcelFile = new Label();
            this.Excel_txtExcelFile = new TextBox();
            this.Excel_btnBrowse = new Button();
            this.lblExcelSheet = new Label();
            this.Excel_cbbxSheets = new ComboBox();
            this.Excel_cbxFirstRowHeader = new CheckBox();
            this.Excel_cbxRemoveDuplicateRecords = new CheckBox();
            this.Excel_dgvPreview = new DataGridView();
            this.tabCSV = new TabPage();
            this.lblCSVFile = new Label();
            this.CSV_txtCSVFile = new TextBox();
            this.CSV_btnBrowse = new Button();
            this.lblCSVDelimiter = new Label();
            this.CSV_cbbxDelimiters = new ComboBox();
            this.lblCSVTextQualifier = new Label();
            this.CSV_cbbxTextQualifier = new ComboBox();
            this.CSV_cbxFirstRowHeader = new CheckBox();
            this.CSV_cbxRemoveDuplicateRecords = new CheckBox();
            this.CSV_dgvPreview = new DataGridView();
            this.tabRecordsOverview = new TabPage();
            this.lblRecordsOverviewIntro = new Label();
            this.RecordsOverview_dgvRecords = new DataGridView();
            this.RecordsOverview_btnSelect = new Button();
            this.RecordsOverview_btnUnselect = new Button();
            this.tabMSSQL = new TabPage();
            this.lblMSSQLServer = new Label();
            this.MSSQL_txtServer = new TextBox();
            this.MSSQL_rbWindows = new RadioButton();
            this.MSSQL_rbSQL = new RadioButton();
            this.lblMSSQLUser = new Label();
            this.MSSQL_txtUser = new TextBox();
            this.lblMSSQLPassword = new Label();
            this.MSSQL_txtPassword = new TextBox();
            this.MSSQL_btnConnect = new Button();
            this.MSSQL_lblDatabase = new Label();
            this.MSSQL_cmbDatabase = new ComboBox();
            this.MSSQL_lblTable = new Label();
            this.MSSQL_cmbTable = new ComboBox();
            this.tabMySQL = new TabPage();
            this.lblMySQLServer = new Label();
            this.MySQL_txtServer = new TextBox();
            this.lblMySQLPort = new Label();
            this.MySQL_txtPort = new TextBox();
            this.lblMySQLUser = new Label();
            this.MySQL_txtUser = new TextBox();
            this.lblMySQLPassword = new Label();
            this.MySQL_txtPassword = new TextBox();
            this.MySQL_btnConnect = new Button();
            this.MySQL_lblDatabase = new Label();
            this.MySQL_cmbDatabase = new ComboBox();
            this.MySQL_lblTable = new Label();
            this.MySQL_cmbTable = new ComboBox();
            this.tabAccess = new TabPage();
            this.lblAccessDatabase = new Label();
            this.Access_txtDatabase = new TextBox();
            this.Access_btnBrowse = new Button();
            this.Access_lblTable = new Label();
            this.Access_cmbTable = new ComboBox();
            this.tabGenericDatabase = new TabPage();
            this.lblGenericDatabaseConnectionString = new Label();
            this.GenericDatabase_txtConnectionString = new TextBox();
            this.lblGenericDatabaseTable = new Label();
            this.GenericDatabase_txtTable = new TextBox();
            this.GenericDatabase_btnConnect = new Button();
            this.GenericDatabase_dgvPreview = new DataGridView();
            this.tabLDAP = new TabPage();
            this.lblLDAPServer = new Label();
            this.LDAP_txtServer = new TextBox();
            this.lblLDAPUser = new Label();
            this.LDAP_txtUser = new TextBox();
            this.lblLDAPPassword = new Label();
            this.LDAP_txtPassword = new TextBox();
            this.LDAP_btnConnect = new Button();
            this.LDAP_dgvRecords = new DataGridView();
            this.tabFormatSMSMessage = new TabPage();
            this.lblFormatSMSTo = new Label();
            this.FormatSMS_cbbxToField = new ComboBox();
            this.lblFormatSMSMessage = new Label();
            this.FormatSMS_txtMessageFormat = new TextBox();
            this.FormatSMS_btnCopy = new Button();
            this.FormatSMS_lsbFields = new ListBox();
            this.lblFormatSMSFormat = new Label();
            this.FormatSMS_cbbxFormat = new ComboBox();
            this.lblFormatSMSCharacterSet = new Label();
            this.FormatSMS_cbbxCharacterSet = new ComboBox();
            this.lblFormatSMSPriority = new Label();
            this.FormatSMS_cbbxPriority = new ComboBox();
            this.FormatSMS_cbFlash = new CheckBox();
            this.FormatSMS_cbUDH = new CheckBox();
            this.lblFormatSMSValidity = new Label();
            this.FormatSMS_txtValidity = new TextBox();
            this.tabFormatEmailMessage = new TabPage();
            this.lblFormatEmailTo = new Label();
            this.FormatEmail_cbbxTo = new ComboBox();
            this.lblFormatEmailCc = new Label();
            this.FormatEmail_txtCc = new TextBox();
            this.lblFormatEmailBcc = new Label();
            this.FormatEmail_txtBcc = new TextBox();
            this.lblFormatEmailSubject = new Label();
            this.FormatEmail_txtSubject = new TextBox();
            this.lblFormatEmailMessage = new Label();
            this.FormatEmail_txtEmailMessage = new TextBox();
            this.FormatEmail_btnCopyToSubject = new Button();
            this.FormatEmail_btnCopyToMessage = new Button();
            this.FormatEmail_lsbFields = new ListBox();
            this.lblFormatEmailFormat = new Label();
            this.FormatEmail_cbbxFormat = new ComboBox();
            this.lblFormatEmailCharacterSet = new Label();
            this.FormatEmail_cbbxCharacterSet = new ComboBox();
            this.lblFormatEmailPriority = new Label();
            this.FormatEmail_cbbxPriority = new ComboBox();
            this.tabSMSMessagesOverview = new TabPage();
            this.SMSMessagesOverview_cbbxMessagesToLong = new ComboBox();
            this.SMSMessagesOverview_lblMaxSMSMessagesCount = new Label();
            this.SMSMessagesOverview_txtMaxSMSMessageLength = new TextBox();
            this.SMSMessagesOverview_btnRefresh = new Button();
            this.SMSMessagesOverview_lsbMessages = new ListBox();
            this.SMSMessagesOverview_txtMessage = new TextBox();
            this.tabEmailMessagesOverview = new TabPage();
            this.EMailMessagesOverview_lsbEmails = new ListBox();
            this.lblEMailMessagesOverviewCc = new Label();
            this.EMailMessagesOverview_txtCc = new TextBox();
            this.lblEMailMessagesOverviewBcc = new Label();
            this.EMailMessagesOverview_txtBcc = new TextBox();
            this.lblEMailMessagesOverviewSubject = new Label();
            this.EMailMessagesOverview_txtSubject = new TextBox();
            this.EMailMessagesOverview_txtEmailMessage = new TextBox();
            this.tabSendSMSMessages = new TabPage();
            this.SendSMSMessages_lblHeader = new Label();
            this.SendSMSMessages_progProgress = new ProgressBar();
            this.SendSMSMessages_lblMessageCount = new Label();
            this.SendSMSMessages_icoError = new PictureBox();
            this.SendSMSMessages_lblError = new Label();
            this.pnlHeader.SuspendLayout();
            this.tcContainer.SuspendLayout();
            this.tabMain.SuspendLayout();
            this.tabMainDatasource.SuspendLayout();
            this.tabDbEngineSelect.SuspendLayout();
            this.tabExcel.SuspendLayout();
            this.tabCSV.SuspendLayout();
            this.tabRecordsOverview.SuspendLayout();
            this.tabMSSQL.SuspendLayout();
            this.tabMySQL.SuspendLayout();
            this.tabAccess.SuspendLayout();
            this.tabGenericDatabase.SuspendLayout();
            this.tabLDAP.SuspendLayout();
            this.tabFormatSMSMessage.SuspendLayout();
            this.tabFormatEmailMessage.SuspendLayout();
            this.tabSMSMessagesOverview.SuspendLayout();
            this.tabEmailMessagesOverview.SuspendLayout();
            this.tabSendSMSMessages.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Excel_dgvPreview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CSV_dgvPreview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RecordsOverview_dgvRecords)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GenericDatabase_dgvPreview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LDAP_dgvRecords)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SendSMSMessages_icoError)).BeginInit();
            this.SuspendLayout();
            // pnlHeader
            this.pnlHeader.BackColor = Color.White;
            this.pnlHeader.Controls.Add(this.lblHeaderText);
            this.pnlHeader.Dock = DockStyle.Top;
            this.pnlHeader.Location = new Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new Size(644, 50);
            // lblHeaderText
            this.lblHeaderText.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
            this.lblHeaderText.Location = new Point(15, 14);
            this.lblHeaderText.Name = "lblHeaderText";
            this.lblHeaderText.Size = new Size(610, 24);
            this.lblHeaderText.Text = "Bulk Message Wizard";
            // tcContainer
            this.tcContainer.Controls.Add(this.tabMain);
            this.tcContainer.Controls.Add(this.tabMainDatasource);
            this.tcContainer.Controls.Add(this.tabDbEngineSelect);
            this.tcContainer.Controls.Add(this.tabExcel);
            this.tcContainer.Controls.Add(this.tabCSV);
            this.tcContainer.Controls.Add(this.tabRecordsOverview);
            this.tcContainer.Controls.Add(this.tabMSSQL);
            this.tcContainer.Controls.Add(this.tabMySQL);
            this.tcContainer.Controls.Add(this.tabAccess);
            this.tcContainer.Controls.Add(this.tabGenericDatabase);
            this.tcContainer.Controls.Add(this.tabLDAP);
            this.tcContainer.Controls.Add(this.tabFormatSMSMessage);
            this.tcContainer.Controls.Add(this.tabFormatEmailMessage);
            this.tcContainer.Controls.Add(this.tabSMSMessagesOverview);
            this.tcContainer.Controls.Add(this.tabEmailMessagesOverview);
            this.tcContainer.Controls.Add(this.tabSendSMSMessages);
            this.tcContainer.Location = new Point(0, 56);
            this.tcContainer.Name = "tcContainer";
            this.tcContainer.SelectedIndex = 0;
            this.tcContainer.Size = new Size(644, 376);
            this.tcContainer.TabIndex = 0;
            this.tcContainer.Selecting += new TabControlCancelEventHandler(this.tcContainer_Selecting);
            // btnBack
            this.btnBack.Location = new Point(350, 440);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new Size(85, 27);
            this.btnBack.Text = "< &Back";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // btnNext
            this.btnNext.Location = new Point(445, 440);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new Size(85, 27);
            this.btnNext.Text = "&Next >";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // btnCancel
            this.btnCancel.Location = new Point(550, 440);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(85, 27);
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // tabMain
            this.tabMain.Controls.Add(this.lblMainIntro);
            this.tabMain.Controls.Add(this.Main_rbSMS);
            this.tabMain.Controls.Add(this.Main_rbEmail);
            this.tabMain.Controls.Add(this.Main_lblSelectChannel);
            this.tabMain.Controls.Add(this.Main_cbbxChannels);
            this.tabMain.Location = new Point(4, 22);
            this.tabMain.Name = "tabMain";
            this.tabMain.Size = new Size(636, 350);
            this.tabMain.Text = "Start";
            // lblMainIntro
            this.lblMainIntro.Location = new Point(20, 20);
            this.lblMainIntro.Name = "lblMainIntro";
            this.lblMainIntro.Size = new Size(580, 40);
            this.lblMainIntro.Text = "This wizard creates SMS or e-mail messages for the recipients in a data source.\r\nChoose the kind of message and the outgoing channel.";
            // Main_rbSMS
            this.Main_rbSMS.Location = new Point(40, 75);
            this.Main_rbSMS.Name = "Main_rbSMS";
            this.Main_rbSMS.Size = new Size(200, 24);
            this.Main_rbSMS.Text = "SMS";
            // Main_rbEmail
            this.Main_rbEmail.Location = new Point(40, 105);
            this.Main_rbEmail.Name = "Main_rbEmail";
            this.Main_rbEmail.Size = new Size(200, 24);
            this.Main_rbEmail.Text = "E-mail";
            // Main_lblSelectChannel
            this.Main_lblSelectChannel.Location = new Point(40, 145);
            this.Main_lblSelectChannel.Name = "Main_lblSelectChannel";
            this.Main_lblSelectChannel.Size = new Size(200, 20);
            this.Main_lblSelectChannel.Text = "Outgoing channel:";
            // Main_cbbxChannels
            this.Main_cbbxChannels.Location = new Point(40, 168);
            this.Main_cbbxChannels.Name = "Main_cbbxChannels";
            this.Main_cbbxChannels.Size = new Size(420, 24);
            this.Main_cbbxChannels.DropDownStyle = ComboBoxStyle.DropDownList;
            // tabMainDatasource
            this.tabMainDatasource.Controls.Add(this.lblMainDatasourceIntro);
            this.tabMainDatasource.Controls.Add(this.MainDatasource_rbDatabase);
            this.tabMainDatasource.Controls.Add(this.MainDatasource_rbExcel);
            this.tabMainDatasource.Controls.Add(this.MainDatasource_rbCsv);
            this.tabMainDatasource.Controls.Add(this.MainDatasource_rbLDAP);
            this.tabMainDatasource.Location = new Point(4, 22);
            this.tabMainDatasource.Name = "tabMainDatasource";
            this.tabMainDatasource.Size = new Size(636, 350);
            this.tabMainDatasource.Text = "Data source";
            // lblMainDatasourceIntro
            this.lblMainDatasourceIntro.Location = new Point(20, 20);
            this.lblMainDatasourceIntro.Name = "lblMainDatasourceIntro";
            this.lblMainDatasourceIntro.Size = new Size(580, 20);
            this.lblMainDatasourceIntro.Text = "Where are the recipients stored?";
            // MainDatasource_rbDatabase
            this.MainDatasource_rbDatabase.Location = new Point(40, 55);
            this.MainDatasource_rbDatabase.Name = "MainDatasource_rbDatabase";
            this.MainDatasource_rbDatabase.Size = new Size(590, 24);
            this.MainDatasource_rbDatabase.Text = "Database (MS SQL Server, MySQL, MS Access or an OLE DB connection string)";
            // MainDatasource_rbExcel
            this.MainDatasource_rbExcel.Location = new Point(40, 85);
            this.MainDatasource_rbExcel.Name = "MainDatasource_rbExcel";
            this.MainDatasource_rbExcel.Size = new Size(300, 24);
            this.MainDatasource_rbExcel.Text = "Excel sheet";
            // MainDatasource_rbCsv
            this.MainDatasource_rbCsv.Location = new Point(40, 115);
            this.MainDatasource_rbCsv.Name = "MainDatasource_rbCsv";
            this.MainDatasource_rbCsv.Size = new Size(300, 24);
            this.MainDatasource_rbCsv.Checked = true;
            this.MainDatasource_rbCsv.Text = "CSV file";
            // MainDatasource_rbLDAP
            this.MainDatasource_rbLDAP.Location = new Point(40, 145);
            this.MainDatasource_rbLDAP.Name = "MainDatasource_rbLDAP";
            this.MainDatasource_rbLDAP.Size = new Size(300, 24);
            this.MainDatasource_rbLDAP.Text = "LDAP directory";
            // tabDbEngineSelect
            this.tabDbEngineSelect.Controls.Add(this.lblDbEngineSelectIntro);
            this.tabDbEngineSelect.Controls.Add(this.Engine_rbMSSQL);
            this.tabDbEngineSelect.Controls.Add(this.Engine_rbMySQL);
            this.tabDbEngineSelect.Controls.Add(this.Engine_rbAccess);
            this.tabDbEngineSelect.Controls.Add(this.Engine_rbGenericDatabase);
            this.tabDbEngineSelect.Location = new Point(4, 22);
            this.tabDbEngineSelect.Name = "tabDbEngineSelect";
            this.tabDbEngineSelect.Size = new Size(636, 350);
            this.tabDbEngineSelect.Text = "Database engine";
            // lblDbEngineSelectIntro
            this.lblDbEngineSelectIntro.Location = new Point(20, 20);
            this.lblDbEngineSelectIntro.Name = "lblDbEngineSelectIntro";
            this.lblDbEngineSelectIntro.Size = new Size(580, 20);
            this.lblDbEngineSelectIntro.Text = "Which database engine holds the recipients?";
            // Engine_rbMSSQL
            this.Engine_rbMSSQL.Location = new Point(40, 55);
            this.Engine_rbMSSQL.Name = "Engine_rbMSSQL";
            this.Engine_rbMSSQL.Size = new Size(300, 24);
            this.Engine_rbMSSQL.Text = "MS SQL Server";
            // Engine_rbMySQL
            this.Engine_rbMySQL.Location = new Point(40, 85);
            this.Engine_rbMySQL.Name = "Engine_rbMySQL";
            this.Engine_rbMySQL.Size = new Size(300, 24);
            this.Engine_rbMySQL.Text = "MySQL";
            // Engine_rbAccess
            this.Engine_rbAccess.Location = new Point(40, 115);
            this.Engine_rbAccess.Name = "Engine_rbAccess";
            this.Engine_rbAccess.Size = new Size(300, 24);
            this.Engine_rbAccess.Checked = true;
            this.Engine_rbAccess.Text = "MS Access";
            // Engine_rbGenericDatabase
            this.Engine_rbGenericDatabase.Location = new Point(40, 145);
            this.Engine_rbGenericDatabase.Name = "Engine_rbGenericDatabase";
            this.Engine_rbGenericDatabase.Size = new Size(400, 24);
            this.Engine_rbGenericDatabase.Text = "Generic database (OLE DB connection string)";
            // tabExcel
            this.tabExcel.Controls.Add(this.lblExcelFile);
            this.tabExcel.Controls.Add(this.Excel_txtExcelFile);
            this.tabExcel.Controls.Add(this.Excel_btnBrowse);
            this.tabExcel.Controls.Add(this.lblExcelSheet);
            this.tabExcel.Controls.Add(this.Excel_cbbxSheets);
            this.tabExcel.Controls.Add(this.Excel_cbxFirstRowHeader);
            this.tabExcel.Controls.Add(this.Excel_cbxRemoveDuplicateRecords);
            this.tabExcel.Controls.Add(this.Excel_dgvPreview);
            this.tabExcel.Location = new Point(4, 22);
            this.tabExcel.Name = "tabExcel";
            this.tabExcel.Size = new Size(636, 350);
            this.tabExcel.Text = "Excel";
            // lblExcelFile
            this.lblExcelFile.Location = new Point(20, 23);
            this.lblExcelFile.Name = "lblExcelFile";
            this.lblExcelFile.Size = new Size(110, 20);
            this.lblExcelFile.Text = "Excel file:";
            // Excel_txtExcelFile
            this.Excel_txtExcelFile.Location = new Point(135, 20);
            this.Excel_txtExcelFile.Name = "Excel_txtExcelFile";
            this.Excel_txtExcelFile.Size = new Size(380, 22);
            this.Excel_txtExcelFile.ReadOnly = true;
            // Excel_btnBrowse
            this.Excel_btnBrowse.Location = new Point(525, 19);
            this.Excel_btnBrowse.Name = "Excel_btnBrowse";
            this.Excel_btnBrowse.Size = new Size(90, 25);
            this.Excel_btnBrowse.Text = "Browse...";
            // lblExcelSheet
            this.lblExcelSheet.Location = new Point(20, 58);
            this.lblExcelSheet.Name = "lblExcelSheet";
            this.lblExcelSheet.Size = new Size(110, 20);
            this.lblExcelSheet.Text = "Sheet:";
            // Excel_cbbxSheets
            this.Excel_cbbxSheets.Location = new Point(135, 55);
            this.Excel_cbbxSheets.Name = "Excel_cbbxSheets";
            this.Excel_cbbxSheets.Size = new Size(240, 24);
            this.Excel_cbbxSheets.DropDownStyle = ComboBoxStyle.DropDownList;
            this.Excel_cbbxSheets.Enabled = false;
            // Excel_cbxFirstRowHeader
            this.Excel_cbxFirstRowHeader.Location = new Point(135, 85);
            this.Excel_cbxFirstRowHeader.Name = "Excel_cbxFirstRowHeader";
            this.Excel_cbxFirstRowHeader.Size = new Size(300, 24);
            this.Excel_cbxFirstRowHeader.Checked = true;
            this.Excel_cbxFirstRowHeader.Text = "First row contains the column names";
            // Excel_cbxRemoveDuplicateRecords
            this.Excel_cbxRemoveDuplicateRecords.Location = new Point(135, 110);
            this.Excel_cbxRemoveDuplicateRecords.Name = "Excel_cbxRemoveDuplicateRecords";
            this.Excel_cbxRemoveDuplicateRecords.Size = new Size(300, 24);
            this.Excel_cbxRemoveDuplicateRecords.Text = "Skip duplicate records";
            // Excel_dgvPreview
            this.Excel_dgvPreview.Location = new Point(20, 145);
            this.Excel_dgvPreview.Name = "Excel_dgvPreview";
            this.Excel_dgvPreview.Size = new Size(595, 195);
            this.Excel_dgvPreview.AllowUserToAddRows = false;
            this.Excel_dgvPreview.AllowUserToDeleteRows = false;
            this.Excel_dgvPreview.ReadOnly = true;
            // tabCSV
            this.tabCSV.Controls.Add(this.lblCSVFile);
            this.tabCSV.Controls.Add(this.CSV_txtCSVFile);
            this.tabCSV.Controls.Add(this.CSV_btnBrowse);
            this.tabCSV.Controls.Add(this.lblCSVDelimiter);
            this.tabCSV.Controls.Add(this.CSV_cbbxDelimiters);
            this.tabCSV.Controls.Add(this.lblCSVTextQualifier);
            this.tabCSV.Controls.Add(this.CSV_cbbxTextQualifier);
            this.tabCSV.Controls.Add(this.CSV_cbxFirstRowHeader);
            this.tabCSV.Controls.Add(this.CSV_cbxRemoveDuplicateRecords);
            this.tabCSV.Controls.Add(this.CSV_dgvPreview);
            this.tabCSV.Location = new Point(4, 22);
            this.tabCSV.Name = "tabCSV";
            this.tabCSV.Size = new Size(636, 350);
            this.tabCSV.Text = "CSV";
            // lblCSVFile
            this.lblCSVFile.Location = new Point(20, 23);
            this.lblCSVFile.Name = "lblCSVFile";
            this.lblCSVFile.Size = new Size(110, 20);
            this.lblCSVFile.Text = "CSV file:";
            // CSV_txtCSVFile
            this.CSV_txtCSVFile.Location = new Point(135, 20);
            this.CSV_txtCSVFile.Name = "CSV_txtCSVFile";
            this.CSV_txtCSVFile.Size = new Size(380, 22);
            this.CSV_txtCSVFile.ReadOnly = true;
            // CSV_btnBrowse
            this.CSV_btnBrowse.Location = new Point(525, 19);
            this.CSV_btnBrowse.Name = "CSV_btnBrowse";
            this.CSV_btnBrowse.Size = new Size(90, 25);
            this.CSV_btnBrowse.Text = "Browse...";
            // lblCSVDelimiter
            this.lblCSVDelimiter.Location = new Point(20, 58);
            this.lblCSVDelimiter.Name = "lblCSVDelimiter";
            this.lblCSVDelimiter.Size = new Size(110, 20);
            this.lblCSVDelimiter.Text = "Delimiter:";
            // CSV_cbbxDelimiters
            this.CSV_cbbxDelimiters.Items.AddRange(new object[] {
            ",",
            ";",
            "(Tab)",
            "(Space)",
            "|"});
            this.CSV_cbbxDelimiters.Location = new Point(135, 55);
            this.CSV_cbbxDelimiters.Name = "CSV_cbbxDelimiters";
            this.CSV_cbbxDelimiters.Size = new Size(100, 24);
            // lblCSVTextQualifier
            this.lblCSVTextQualifier.Location = new Point(260, 58);
            this.lblCSVTextQualifier.Name = "lblCSVTextQualifier";
            this.lblCSVTextQualifier.Size = new Size(110, 20);
            this.lblCSVTextQualifier.Text = "Text qualifier:";
            // CSV_cbbxTextQualifier
            this.CSV_cbbxTextQualifier.Items.AddRange(new object[] {
            "\"",
            "'"});
            this.CSV_cbbxTextQualifier.Location = new Point(375, 55);
            this.CSV_cbbxTextQualifier.Name = "CSV_cbbxTextQualifier";
            this.CSV_cbbxTextQualifier.Size = new Size(100, 24);
            // CSV_cbxFirstRowHeader
            this.CSV_cbxFirstRowHeader.Location = new Point(135, 85);
            this.CSV_cbxFirstRowHeader.Name = "CSV_cbxFirstRowHeader";
            this.CSV_cbxFirstRowHeader.Size = new Size(300, 24);
            this.CSV_cbxFirstRowHeader.Checked = true;
            this.CSV_cbxFirstRowHeader.Text = "First row contains the column names";
            // CSV_cbxRemoveDuplicateRecords
            this.CSV_cbxRemoveDuplicateRecords.Location = new Point(135, 110);
            this.CSV_cbxRemoveDuplicateRecords.Name = "CSV_cbxRemoveDuplicateRecords";
            this.CSV_cbxRemoveDuplicateRecords.Size = new Size(300, 24);
            this.CSV_cbxRemoveDuplicateRecords.Text = "Skip duplicate records";
            // CSV_dgvPreview
            this.CSV_dgvPreview.Location = new Point(20, 145);
            this.CSV_dgvPreview.Name = "CSV_dgvPreview";
            this.CSV_dgvPreview.Size = new Size(595, 195);
            this.CSV_dgvPreview.AllowUserToAddRows = false;
            this.CSV_dgvPreview.AllowUserToDeleteRows = false;
            this.CSV_dgvPreview.ReadOnly = true;
            // tabRecordsOverview
            this.tabRecordsOverview.Controls.Add(this.lblRecordsOverviewIntro);
            this.tabRecordsOverview.Controls.Add(this.RecordsOverview_dgvRecords);
            this.tabRecordsOverview.Controls.Add(this.RecordsOverview_btnSelect);
            this.tabRecordsOverview.Controls.Add(this.RecordsOverview_btnUnselect);
            this.tabRecordsOverview.Location = new Point(4, 22);
            this.tabRecordsOverview.Name = "tabRecordsOverview";
            this.tabRecordsOverview.Size = new Size(636, 350);
            this.tabRecordsOverview.Text = "Records";
            // lblRecordsOverviewIntro
            this.lblRecordsOverviewIntro.Location = new Point(20, 10);
            this.lblRecordsOverviewIntro.Name = "lblRecordsOverviewIntro";
            this.lblRecordsOverviewIntro.Size = new Size(595, 20);
            this.lblRecordsOverviewIntro.Text = "Messages are created for the checked records. Highlight rows and select or unselect them.";
            // RecordsOverview_dgvRecords
            this.RecordsOverview_dgvRecords.Location = new Point(20, 35);
            this.RecordsOverview_dgvRecords.Name = "RecordsOverview_dgvRecords";
            this.RecordsOverview_dgvRecords.Size = new Size(595, 270);
            this.RecordsOverview_dgvRecords.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.RecordsOverview_dgvRecords.AllowUserToAddRows = false;
            this.RecordsOverview_dgvRecords.AllowUserToDeleteRows = false;
            // RecordsOverview_btnSelect
            this.RecordsOverview_btnSelect.Location = new Point(20, 312);
            this.RecordsOverview_btnSelect.Name = "RecordsOverview_btnSelect";
            this.RecordsOverview_btnSelect.Size = new Size(100, 25);
            this.RecordsOverview_btnSelect.Text = "Select";
            // RecordsOverview_btnUnselect
            this.RecordsOverview_btnUnselect.Location = new Point(130, 312);
            this.RecordsOverview_btnUnselect.Name = "RecordsOverview_btnUnselect";
            this.RecordsOverview_btnUnselect.Size = new Size(100, 25);
            this.RecordsOverview_btnUnselect.Text = "Unselect";
            // tabMSSQL
            this.tabMSSQL.Controls.Add(this.lblMSSQLServer);
            this.tabMSSQL.Controls.Add(this.MSSQL_txtServer);
            this.tabMSSQL.Controls.Add(this.MSSQL_rbWindows);
            this.tabMSSQL.Controls.Add(this.MSSQL_rbSQL);
            this.tabMSSQL.Controls.Add(this.lblMSSQLUser);
            this.tabMSSQL.Controls.Add(this.MSSQL_txtUser);
            this.tabMSSQL.Controls.Add(this.lblMSSQLPassword);
            this.tabMSSQL.Controls.Add(this.MSSQL_txtPassword);
            this.tabMSSQL.Controls.Add(this.MSSQL_btnConnect);
            this.tabMSSQL.Controls.Add(this.MSSQL_lblDatabase);
            this.tabMSSQL.Controls.Add(this.MSSQL_cmbDatabase);
            this.tabMSSQL.Controls.Add(this.MSSQL_lblTable);
            this.tabMSSQL.Controls.Add(this.MSSQL_cmbTable);
            this.tabMSSQL.Location = new Point(4, 22);
            this.tabMSSQL.Name = "tabMSSQL";
            this.tabMSSQL.Size = new Size(636, 350);
            this.tabMSSQL.Text = "MS SQL Server";
            // lblMSSQLServer
            this.lblMSSQLServer.Location = new Point(20, 23);
            this.lblMSSQLServer.Name = "lblMSSQLServer";
            this.lblMSSQLServer.Size = new Size(110, 20);
            this.lblMSSQLServer.Text = "Server:";
            // MSSQL_txtServer
            this.MSSQL_txtServer.Location = new Point(135, 20);
            this.MSSQL_txtServer.Name = "MSSQL_txtServer";
            this.MSSQL_txtServer.Size = new Size(250, 22);
            // MSSQL_rbWindows
            this.MSSQL_rbWindows.Location = new Point(135, 50);
            this.MSSQL_rbWindows.Name = "MSSQL_rbWindows";
            this.MSSQL_rbWindows.Size = new Size(250, 24);
            this.MSSQL_rbWindows.Text = "Windows authentication";
            // MSSQL_rbSQL
            this.MSSQL_rbSQL.Location = new Point(135, 75);
            this.MSSQL_rbSQL.Name = "MSSQL_rbSQL";
            this.MSSQL_rbSQL.Size = new Size(250, 24);
            this.MSSQL_rbSQL.Checked = true;
            this.MSSQL_rbSQL.Text = "SQL Server authentication";
            // lblMSSQLUser
            this.lblMSSQLUser.Location = new Point(20, 108);
            this.lblMSSQLUser.Name = "lblMSSQLUser";
            this.lblMSSQLUser.Size = new Size(110, 20);
            this.lblMSSQLUser.Text = "User:";
            // MSSQL_txtUser
            this.MSSQL_txtUser.Location = new Point(135, 105);
            this.MSSQL_txtUser.Name = "MSSQL_txtUser";
            this.MSSQL_txtUser.Size = new Size(250, 22);
            // lblMSSQLPassword
            this.lblMSSQLPassword.Location = new Point(20, 138);
            this.lblMSSQLPassword.Name = "lblMSSQLPassword";
            this.lblMSSQLPassword.Size = new Size(110, 20);
            this.lblMSSQLPassword.Text = "Password:";
            // MSSQL_txtPassword
            this.MSSQL_txtPassword.Location = new Point(135, 135);
            this.MSSQL_txtPassword.Name = "MSSQL_txtPassword";
            this.MSSQL_txtPassword.Size = new Size(250, 22);
            this.MSSQL_txtPassword.PasswordChar = '*';
            // MSSQL_btnConnect
            this.MSSQL_btnConnect.Location = new Point(135, 165);
            this.MSSQL_btnConnect.Name = "MSSQL_btnConnect";
            this.MSSQL_btnConnect.Size = new Size(100, 25);
            this.MSSQL_btnConnect.Text = "Connect";
            // MSSQL_lblDatabase
            this.MSSQL_lblDatabase.Location = new Point(20, 208);
            this.MSSQL_lblDatabase.Name = "MSSQL_lblDatabase";
            this.MSSQL_lblDatabase.Size = new Size(110, 20);
            this.MSSQL_lblDatabase.Visible = false;
            this.MSSQL_lblDatabase.Text = "Database:";
            // MSSQL_cmbDatabase
            this.MSSQL_cmbDatabase.Location = new Point(135, 205);
            this.MSSQL_cmbDatabase.Name = "MSSQL_cmbDatabase";
            this.MSSQL_cmbDatabase.Size = new Size(250, 24);
            this.MSSQL_cmbDatabase.DropDownStyle = ComboBoxStyle.DropDownList;
            this.MSSQL_cmbDatabase.Visible = false;
            // MSSQL_lblTable
            this.MSSQL_lblTable.Location = new Point(20, 243);
            this.MSSQL_lblTable.Name = "MSSQL_lblTable";
            this.MSSQL_lblTable.Size = new Size(110, 20);
            this.MSSQL_lblTable.Visible = false;
            this.MSSQL_lblTable.Text = "Table:";
            // MSSQL_cmbTable
            this.MSSQL_cmbTable.Location = new Point(135, 240);
            this.MSSQL_cmbTable.Name = "MSSQL_cmbTable";
            this.MSSQL_cmbTable.Size = new Size(250, 24);
            this.MSSQL_cmbTable.DropDownStyle = ComboBoxStyle.DropDownList;
            this.MSSQL_cmbTable.Visible = false;
            // tabMySQL
            this.tabMySQL.Controls.Add(this.lblMySQLServer);
            this.tabMySQL.Controls.Add(this.MySQL_txtServer);
            this.tabMySQL.Controls.Add(this.lblMySQLPort);
            this.tabMySQL.Controls.Add(this.MySQL_txtPort);
            this.tabMySQL.Controls.Add(this.lblMySQLUser);
            this.tabMySQL.Controls.Add(this.MySQL_txtUser);
            this.tabMySQL.Controls.Add(this.lblMySQLPassword);
            this.tabMySQL.Controls.Add(this.MySQL_txtPassword);
            this.tabMySQL.Controls.Add(this.MySQL_btnConnect);
            this.tabMySQL.Controls.Add(this.MySQL_lblDatabase);
            this.tabMySQL.Controls.Add(this.MySQL_cmbDatabase);
            this.tabMySQL.Controls.Add(this.MySQL_lblTable);
            this.tabMySQL.Controls.Add(this.MySQL_cmbTable);
            this.tabMySQL.Location = new Point(4, 22);
            this.tabMySQL.Name = "tabMySQL";
            this.tabMySQL.Size = new Size(636, 350);
            this.tabMySQL.Text = "MySQL";
            // lblMySQLServer
            this.lblMySQLServer.Location = new Point(20, 23);
            this.lblMySQLServer.Name = "lblMySQLServer";
            this.lblMySQLServer.Size = new Size(110, 20);
            this.lblMySQLServer.Text = "Server:";
            // MySQL_txtServer
            this.MySQL_txtServer.Location = new Point(135, 20);
            this.MySQL_txtServer.Name = "MySQL_txtServer";
            this.MySQL_txtServer.Size = new Size(250, 22);
            // lblMySQLPort
            this.lblMySQLPort.Location = new Point(20, 53);
            this.lblMySQLPort.Name = "lblMySQLPort";
            this.lblMySQLPort.Size = new Size(110, 20);
            this.lblMySQLPort.Text = "Port:";
            // MySQL_txtPort
            this.MySQL_txtPort.Location = new Point(135, 50);
            this.MySQL_txtPort.Name = "MySQL_txtPort";
            this.MySQL_txtPort.Size = new Size(80, 22);
            this.MySQL_txtPort.Text = "3306";
            // lblMySQLUser
            this.lblMySQLUser.Location = new Point(20, 83);
            this.lblMySQLUser.Name = "lblMySQLUser";
            this.lblMySQLUser.Size = new Size(110, 20);
            this.lblMySQLUser.Text = "User:";
            // MySQL_txtUser
            this.MySQL_txtUser.Location = new Point(135, 80);
            this.MySQL_txtUser.Name = "MySQL_txtUser";
            this.MySQL_txtUser.Size = new Size(250, 22);
            // lblMySQLPassword
            this.lblMySQLPassword.Location = new Point(20, 113);
            this.lblMySQLPassword.Name = "lblMySQLPassword";
            this.lblMySQLPassword.Size = new Size(110, 20);
            this.lblMySQLPassword.Text = "Password:";
            // MySQL_txtPassword
            this.MySQL_txtPassword.Location = new Point(135, 110);
            this.MySQL_txtPassword.Name = "MySQL_txtPassword";
            this.MySQL_txtPassword.Size = new Size(250, 22);
            this.MySQL_txtPassword.PasswordChar = '*';
            // MySQL_btnConnect
            this.MySQL_btnConnect.Location = new Point(135, 140);
            this.MySQL_btnConnect.Name = "MySQL_btnConnect";
            this.MySQL_btnConnect.Size = new Size(100, 25);
            this.MySQL_btnConnect.Text = "Connect";
            // MySQL_lblDatabase
            this.MySQL_lblDatabase.Location = new Point(20, 183);
            this.MySQL_lblDatabase.Name = "MySQL_lblDatabase";
            this.MySQL_lblDatabase.Size = new Size(110, 20);
            this.MySQL_lblDatabase.Visible = false;
            this.MySQL_lblDatabase.Text = "Database:";
            // MySQL_cmbDatabase
            this.MySQL_cmbDatabase.Location = new Point(135, 180);
            this.MySQL_cmbDatabase.Name = "MySQL_cmbDatabase";
            this.MySQL_cmbDatabase.Size = new Size(250, 24);
            this.MySQL_cmbDatabase.DropDownStyle = ComboBoxStyle.DropDownList;
            this.MySQL_cmbDatabase.Visible = false;
            // MySQL_lblTable
            this.MySQL_lblTable.Location = new Point(20, 218);
            this.MySQL_lblTable.Name = "MySQL_lblTable";
            this.MySQL_lblTable.Size = new Size(110, 20);
            this.MySQL_lblTable.Visible = false;
            this.MySQL_lblTable.Text = "Table:";
            // MySQL_cmbTable
            this.MySQL_cmbTable.Location = new Point(135, 215);
            this.MySQL_cmbTable.Name = "MySQL_cmbTable";
            this.MySQL_cmbTable.Size = new Size(250, 24);
            this.MySQL_cmbTable.DropDownStyle = ComboBoxStyle.DropDownList;
            this.MySQL_cmbTable.Visible = false;
            // tabAccess
            this.tabAccess.Controls.Add(this.lblAccessDatabase);
            this.tabAccess.Controls.Add(this.Access_txtDatabase);
            this.tabAccess.Controls.Add(this.Access_btnBrowse);
            this.tabAccess.Controls.Add(this.Access_lblTable);
            this.tabAccess.Controls.Add(this.Access_cmbTable);
            this.tabAccess.Location = new Point(4, 22);
            this.tabAccess.Name = "tabAccess";
            this.tabAccess.Size = new Size(636, 350);
            this.tabAccess.Text = "MS Access";
            // lblAccessDatabase
            this.lblAccessDatabase.Location = new Point(20, 23);
            this.lblAccessDatabase.Name = "lblAccessDatabase";
            this.lblAccessDatabase.Size = new Size(110, 20);
            this.lblAccessDatabase.Text = "Database file:";
            // Access_txtDatabase
            this.Access_txtDatabase.Location = new Point(135, 20);
            this.Access_txtDatabase.Name = "Access_txtDatabase";
            this.Access_txtDatabase.Size = new Size(380, 22);
            this.Access_txtDatabase.ReadOnly = true;
            // Access_btnBrowse
            this.Access_btnBrowse.Location = new Point(525, 19);
            this.Access_btnBrowse.Name = "Access_btnBrowse";
            this.Access_btnBrowse.Size = new Size(90, 25);
            this.Access_btnBrowse.Text = "Browse...";
            // Access_lblTable
            this.Access_lblTable.Location = new Point(20, 58);
            this.Access_lblTable.Name = "Access_lblTable";
            this.Access_lblTable.Size = new Size(110, 20);
            this.Access_lblTable.Visible = false;
            this.Access_lblTable.Text = "Table:";
            // Access_cmbTable
            this.Access_cmbTable.Location = new Point(135, 55);
            this.Access_cmbTable.Name = "Access_cmbTable";
            this.Access_cmbTable.Size = new Size(250, 24);
            this.Access_cmbTable.DropDownStyle = ComboBoxStyle.DropDownList;
            this.Access_cmbTable.Visible = false;
            // tabGenericDatabase
            this.tabGenericDatabase.Controls.Add(this.lblGenericDatabaseConnectionString);
            this.tabGenericDatabase.Controls.Add(this.GenericDatabase_txtConnectionString);
            this.tabGenericDatabase.Controls.Add(this.lblGenericDatabaseTable);
            this.tabGenericDatabase.Controls.Add(this.GenericDatabase_txtTable);
            this.tabGenericDatabase.Controls.Add(this.GenericDatabase_btnConnect);
            this.tabGenericDatabase.Controls.Add(this.GenericDatabase_dgvPreview);
            this.tabGenericDatabase.Location = new Point(4, 22);
            this.tabGenericDatabase.Name = "tabGenericDatabase";
            this.tabGenericDatabase.Size = new Size(636, 350);
            this.tabGenericDatabase.Text = "Generic database";
            // lblGenericDatabaseConnectionString
            this.lblGenericDatabaseConnectionString.Location = new Point(20, 23);
            this.lblGenericDatabaseConnectionString.Name = "lblGenericDatabaseConnectionString";
            this.lblGenericDatabaseConnectionString.Size = new Size(120, 20);
            this.lblGenericDatabaseConnectionString.Text = "Connection string:";
            // GenericDatabase_txtConnectionString
            this.GenericDatabase_txtConnectionString.Location = new Point(145, 20);
            this.GenericDatabase_txtConnectionString.Name = "GenericDatabase_txtConnectionString";
            this.GenericDatabase_txtConnectionString.Size = new Size(470, 22);
            // lblGenericDatabaseTable
            this.lblGenericDatabaseTable.Location = new Point(20, 53);
            this.lblGenericDatabaseTable.Name = "lblGenericDatabaseTable";
            this.lblGenericDatabaseTable.Size = new Size(120, 20);
            this.lblGenericDatabaseTable.Text = "Table:";
            // GenericDatabase_txtTable
            this.GenericDatabase_txtTable.Location = new Point(145, 50);
            this.GenericDatabase_txtTable.Name = "GenericDatabase_txtTable";
            this.GenericDatabase_txtTable.Size = new Size(250, 22);
            // GenericDatabase_btnConnect
            this.GenericDatabase_btnConnect.Location = new Point(405, 49);
            this.GenericDatabase_btnConnect.Name = "GenericDatabase_btnConnect";
            this.GenericDatabase_btnConnect.Size = new Size(100, 25);
            this.GenericDatabase_btnConnect.Enabled = false;
            this.GenericDatabase_btnConnect.Text = "Connect";
            // GenericDatabase_dgvPreview
            this.GenericDatabase_dgvPreview.Location = new Point(20, 85);
            this.GenericDatabase_dgvPreview.Name = "GenericDatabase_dgvPreview";
            this.GenericDatabase_dgvPreview.Size = new Size(595, 255);
            this.GenericDatabase_dgvPreview.AllowUserToAddRows = false;
            this.GenericDatabase_dgvPreview.AllowUserToDeleteRows = false;
            this.GenericDatabase_dgvPreview.ReadOnly = true;
            // tabLDAP
            this.tabLDAP.Controls.Add(this.lblLDAPServer);
            this.tabLDAP.Controls.Add(this.LDAP_txtServer);
            this.tabLDAP.Controls.Add(this.lblLDAPUser);
            this.tabLDAP.Controls.Add(this.LDAP_txtUser);
            this.tabLDAP.Controls.Add(this.lblLDAPPassword);
            this.tabLDAP.Controls.Add(this.LDAP_txtPassword);
            this.tabLDAP.Controls.Add(this.LDAP_btnConnect);
            this.tabLDAP.Controls.Add(this.LDAP_dgvRecords);
            this.tabLDAP.Location = new Point(4, 22);
            this.tabLDAP.Name = "tabLDAP";
            this.tabLDAP.Size = new Size(636, 350);
            this.tabLDAP.Text = "LDAP";
            // lblLDAPServer
            this.lblLDAPServer.Location = new Point(20, 23);
            this.lblLDAPServer.Name = "lblLDAPServer";
            this.lblLDAPServer.Size = new Size(120, 20);
            this.lblLDAPServer.Text = "Server (LDAP://...):";
            // LDAP_txtServer
            this.LDAP_txtServer.Location = new Point(145, 20);
            this.LDAP_txtServer.Name = "LDAP_txtServer";
            this.LDAP_txtServer.Size = new Size(470, 22);
            // lblLDAPUser
            this.lblLDAPUser.Location = new Point(20, 53);
            this.lblLDAPUser.Name = "lblLDAPUser";
            this.lblLDAPUser.Size = new Size(120, 20);
            this.lblLDAPUser.Text = "User:";
            // LDAP_txtUser
            this.LDAP_txtUser.Location = new Point(145, 50);
            this.LDAP_txtUser.Name = "LDAP_txtUser";
            this.LDAP_txtUser.Size = new Size(250, 22);
            // lblLDAPPassword
            this.lblLDAPPassword.Location = new Point(20, 83);
            this.lblLDAPPassword.Name = "lblLDAPPassword";
            this.lblLDAPPassword.Size = new Size(120, 20);
            this.lblLDAPPassword.Text = "Password:";
            // LDAP_txtPassword
            this.LDAP_txtPassword.Location = new Point(145, 80);
            this.LDAP_txtPassword.Name = "LDAP_txtPassword";
            this.LDAP_txtPassword.Size = new Size(250, 22);
            this.LDAP_txtPassword.PasswordChar = '*';
            // LDAP_btnConnect
            this.LDAP_btnConnect.Location = new Point(405, 79);
            this.LDAP_btnConnect.Name = "LDAP_btnConnect";
            this.LDAP_btnConnect.Size = new Size(100, 25);
            this.LDAP_btnConnect.Text = "Connect";
            // LDAP_dgvRecords
            this.LDAP_dgvRecords.Location = new Point(20, 115);
            this.LDAP_dgvRecords.Name = "LDAP_dgvRecords";
            this.LDAP_dgvRecords.Size = new Size(595, 225);
            this.LDAP_dgvRecords.AllowUserToAddRows = false;
            this.LDAP_dgvRecords.AllowUserToDeleteRows = false;
            this.LDAP_dgvRecords.ReadOnly = true;
            // tabFormatSMSMessage
            this.tabFormatSMSMessage.Controls.Add(this.lblFormatSMSTo);
            this.tabFormatSMSMessage.Controls.Add(this.FormatSMS_cbbxToField);
            this.tabFormatSMSMessage.Controls.Add(this.lblFormatSMSMessage);
            this.tabFormatSMSMessage.Controls.Add(this.FormatSMS_txtMessageFormat);
            this.tabFormatSMSMessage.Controls.Add(this.FormatSMS_btnCopy);
            this.tabFormatSMSMessage.Controls.Add(this.FormatSMS_lsbFields);
            this.tabFormatSMSMessage.Controls.Add(this.lblFormatSMSFormat);
            this.tabFormatSMSMessage.Controls.Add(this.FormatSMS_cbbxFormat);
            this.tabFormatSMSMessage.Controls.Add(this.lblFormatSMSCharacterSet);
            this.tabFormatSMSMessage.Controls.Add(this.FormatSMS_cbbxCharacterSet);
            this.tabFormatSMSMessage.Controls.Add(this.lblFormatSMSPriority);
            this.tabFormatSMSMessage.Controls.Add(this.FormatSMS_cbbxPriority);
            this.tabFormatSMSMessage.Controls.Add(this.FormatSMS_cbFlash);
            this.tabFormatSMSMessage.Controls.Add(this.FormatSMS_cbUDH);
            this.tabFormatSMSMessage.Controls.Add(this.lblFormatSMSValidity);
            this.tabFormatSMSMessage.Controls.Add(this.FormatSMS_txtValidity);
            this.tabFormatSMSMessage.Location = new Point(4, 22);
            this.tabFormatSMSMessage.Name = "tabFormatSMSMessage";
            this.tabFormatSMSMessage.Size = new Size(636, 350);
            this.tabFormatSMSMessage.Text = "Format SMS";
            // lblFormatSMSTo
            this.lblFormatSMSTo.Location = new Point(20, 13);
            this.lblFormatSMSTo.Name = "lblFormatSMSTo";
            this.lblFormatSMSTo.Size = new Size(110, 20);
            this.lblFormatSMSTo.Text = "Recipient:";
            // FormatSMS_cbbxToField
            this.FormatSMS_cbbxToField.Location = new Point(135, 10);
            this.FormatSMS_cbbxToField.Name = "FormatSMS_cbbxToField";
            this.FormatSMS_cbbxToField.Size = new Size(250, 24);
            this.FormatSMS_cbbxToField.DropDownStyle = ComboBoxStyle.DropDownList;
            // lblFormatSMSMessage
            this.lblFormatSMSMessage.Location = new Point(20, 43);
            this.lblFormatSMSMessage.Name = "lblFormatSMSMessage";
            this.lblFormatSMSMessage.Size = new Size(110, 20);
            this.lblFormatSMSMessage.Text = "Message:";
            // FormatSMS_txtMessageFormat
            this.FormatSMS_txtMessageFormat.Location = new Point(135, 40);
            this.FormatSMS_txtMessageFormat.Name = "FormatSMS_txtMessageFormat";
            this.FormatSMS_txtMessageFormat.Size = new Size(300, 110);
            this.FormatSMS_txtMessageFormat.Multiline = true;
            this.FormatSMS_txtMessageFormat.ScrollBars = ScrollBars.Vertical;
            // FormatSMS_btnCopy
            this.FormatSMS_btnCopy.Location = new Point(445, 40);
            this.FormatSMS_btnCopy.Name = "FormatSMS_btnCopy";
            this.FormatSMS_btnCopy.Size = new Size(70, 25);
            this.FormatSMS_btnCopy.Text = "< Insert";
            // FormatSMS_lsbFields
            this.FormatSMS_lsbFields.Location = new Point(445, 70);
            this.FormatSMS_lsbFields.Name = "FormatSMS_lsbFields";
            this.FormatSMS_lsbFields.Size = new Size(170, 80);
            // lblFormatSMSFormat
            this.lblFormatSMSFormat.Location = new Point(20, 163);
            this.lblFormatSMSFormat.Name = "lblFormatSMSFormat";
            this.lblFormatSMSFormat.Size = new Size(110, 20);
            this.lblFormatSMSFormat.Text = "Format:";
            // FormatSMS_cbbxFormat
            this.FormatSMS_cbbxFormat.Items.AddRange(new object[] {
            "Text",
            "Data"});
            this.FormatSMS_cbbxFormat.Location = new Point(135, 160);
            this.FormatSMS_cbbxFormat.Name = "FormatSMS_cbbxFormat";
            this.FormatSMS_cbbxFormat.Size = new Size(150, 24);
            this.FormatSMS_cbbxFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            // lblFormatSMSCharacterSet
            this.lblFormatSMSCharacterSet.Location = new Point(20, 193);
            this.lblFormatSMSCharacterSet.Name = "lblFormatSMSCharacterSet";
            this.lblFormatSMSCharacterSet.Size = new Size(110, 20);
            this.lblFormatSMSCharacterSet.Text = "Character set:";
            // FormatSMS_cbbxCharacterSet
            this.FormatSMS_cbbxCharacterSet.Items.AddRange(new object[] {
            "Channel Default",
            "Unicode"});
            this.FormatSMS_cbbxCharacterSet.Location = new Point(135, 190);
            this.FormatSMS_cbbxCharacterSet.Name = "FormatSMS_cbbxCharacterSet";
            this.FormatSMS_cbbxCharacterSet.Size = new Size(150, 24);
            this.FormatSMS_cbbxCharacterSet.DropDownStyle = ComboBoxStyle.DropDownList;
            // lblFormatSMSPriority
            this.lblFormatSMSPriority.Location = new Point(20, 223);
            this.lblFormatSMSPriority.Name = "lblFormatSMSPriority";
            this.lblFormatSMSPriority.Size = new Size(110, 20);
            this.lblFormatSMSPriority.Text = "Priority:";
            // FormatSMS_cbbxPriority
            this.FormatSMS_cbbxPriority.Items.AddRange(new object[] {
            "Highest",
            "High",
            "Medium",
            "Low",
            "Lowest"});
            this.FormatSMS_cbbxPriority.Location = new Point(135, 220);
            this.FormatSMS_cbbxPriority.Name = "FormatSMS_cbbxPriority";
            this.FormatSMS_cbbxPriority.Size = new Size(150, 24);
            this.FormatSMS_cbbxPriority.DropDownStyle = ComboBoxStyle.DropDownList;
            // FormatSMS_cbFlash
            this.FormatSMS_cbFlash.Location = new Point(320, 160);
            this.FormatSMS_cbFlash.Name = "FormatSMS_cbFlash";
            this.FormatSMS_cbFlash.Size = new Size(200, 24);
            this.FormatSMS_cbFlash.Text = "Flash message";
            // FormatSMS_cbUDH
            this.FormatSMS_cbUDH.Location = new Point(320, 190);
            this.FormatSMS_cbUDH.Name = "FormatSMS_cbUDH";
            this.FormatSMS_cbUDH.Size = new Size(200, 24);
            this.FormatSMS_cbUDH.Text = "User Data Header (UDH)";
            // lblFormatSMSValidity
            this.lblFormatSMSValidity.Location = new Point(320, 223);
            this.lblFormatSMSValidity.Name = "lblFormatSMSValidity";
            this.lblFormatSMSValidity.Size = new Size(70, 20);
            this.lblFormatSMSValidity.Text = "Validity:";
            // FormatSMS_txtValidity
            this.FormatSMS_txtValidity.Location = new Point(395, 220);
            this.FormatSMS_txtValidity.Name = "FormatSMS_txtValidity";
            this.FormatSMS_txtValidity.Size = new Size(60, 22);
            // tabFormatEmailMessage
            this.tabFormatEmailMessage.Controls.Add(this.lblFormatEmailTo);
            this.tabFormatEmailMessage.Controls.Add(this.FormatEmail_cbbxTo);
            this.tabFormatEmailMessage.Controls.Add(this.lblFormatEmailCc);
            this.tabFormatEmailMessage.Controls.Add(this.FormatEmail_txtCc);
            this.tabFormatEmailMessage.Controls.Add(this.lblFormatEmailBcc);
            this.tabFormatEmailMessage.Controls.Add(this.FormatEmail_txtBcc);
            this.tabFormatEmailMessage.Controls.Add(this.lblFormatEmailSubject);
            this.tabFormatEmailMessage.Controls.Add(this.FormatEmail_txtSubject);
            this.tabFormatEmailMessage.Controls.Add(this.lblFormatEmailMessage);
            this.tabFormatEmailMessage.Controls.Add(this.FormatEmail_txtEmailMessage);
            this.tabFormatEmailMessage.Controls.Add(this.FormatEmail_btnCopyToSubject);
            this.tabFormatEmailMessage.Controls.Add(this.FormatEmail_btnCopyToMessage);
            this.tabFormatEmailMessage.Controls.Add(this.FormatEmail_lsbFields);
            this.tabFormatEmailMessage.Controls.Add(this.lblFormatEmailFormat);
            this.tabFormatEmailMessage.Controls.Add(this.FormatEmail_cbbxFormat);
            this.tabFormatEmailMessage.Controls.Add(this.lblFormatEmailCharacterSet);
            this.tabFormatEmailMessage.Controls.Add(this.FormatEmail_cbbxCharacterSet);
            this.tabFormatEmailMessage.Controls.Add(this.lblFormatEmailPriority);
            this.tabFormatEmailMessage.Controls.Add(this.FormatEmail_cbbxPriority);
            this.tabFormatEmailMessage.Location = new Point(4, 22);
            this.tabFormatEmailMessage.Name = "tabFormatEmailMessage";
            this.tabFormatEmailMessage.Size = new Size(636, 350);
            this.tabFormatEmailMessage.Text = "Format e-mail";
            // lblFormatEmailTo
            this.lblFormatEmailTo.Location = new Point(20, 13);
            this.lblFormatEmailTo.Name = "lblFormatEmailTo";
            this.lblFormatEmailTo.Size = new Size(110, 20);
            this.lblFormatEmailTo.Text = "Recipient:";
            // FormatEmail_cbbxTo
            this.FormatEmail_cbbxTo.Location = new Point(135, 10);
            this.FormatEmail_cbbxTo.Name = "FormatEmail_cbbxTo";
            this.FormatEmail_cbbxTo.Size = new Size(250, 24);
            this.FormatEmail_cbbxTo.DropDownStyle = ComboBoxStyle.DropDownList;
            // lblFormatEmailCc
            this.lblFormatEmailCc.Location = new Point(20, 43);
            this.lblFormatEmailCc.Name = "lblFormatEmailCc";
            this.lblFormatEmailCc.Size = new Size(110, 20);
            this.lblFormatEmailCc.Text = "Cc:";
            // FormatEmail_txtCc
            this.FormatEmail_txtCc.Location = new Point(135, 40);
            this.FormatEmail_txtCc.Name = "FormatEmail_txtCc";
            this.FormatEmail_txtCc.Size = new Size(300, 22);
            // lblFormatEmailBcc
            this.lblFormatEmailBcc.Location = new Point(20, 71);
            this.lblFormatEmailBcc.Name = "lblFormatEmailBcc";
            this.lblFormatEmailBcc.Size = new Size(110, 20);
            this.lblFormatEmailBcc.Text = "Bcc:";
            // FormatEmail_txtBcc
            this.FormatEmail_txtBcc.Location = new Point(135, 68);
            this.FormatEmail_txtBcc.Name = "FormatEmail_txtBcc";
            this.FormatEmail_txtBcc.Size = new Size(300, 22);
            // lblFormatEmailSubject
            this.lblFormatEmailSubject.Location = new Point(20, 99);
            this.lblFormatEmailSubject.Name = "lblFormatEmailSubject";
            this.lblFormatEmailSubject.Size = new Size(110, 20);
            this.lblFormatEmailSubject.Text = "Subject:";
            // FormatEmail_txtSubject
            this.FormatEmail_txtSubject.Location = new Point(135, 96);
            this.FormatEmail_txtSubject.Name = "FormatEmail_txtSubject";
            this.FormatEmail_txtSubject.Size = new Size(300, 22);
            // lblFormatEmailMessage
            this.lblFormatEmailMessage.Location = new Point(20, 127);
            this.lblFormatEmailMessage.Name = "lblFormatEmailMessage";
            this.lblFormatEmailMessage.Size = new Size(110, 20);
            this.lblFormatEmailMessage.Text = "Message:";
            // FormatEmail_txtEmailMessage
            this.FormatEmail_txtEmailMessage.Location = new Point(135, 124);
            this.FormatEmail_txtEmailMessage.Name = "FormatEmail_txtEmailMessage";
            this.FormatEmail_txtEmailMessage.Size = new Size(300, 120);
            this.FormatEmail_txtEmailMessage.Multiline = true;
            this.FormatEmail_txtEmailMessage.ScrollBars = ScrollBars.Vertical;
            // FormatEmail_btnCopyToSubject
            this.FormatEmail_btnCopyToSubject.Location = new Point(445, 95);
            this.FormatEmail_btnCopyToSubject.Name = "FormatEmail_btnCopyToSubject";
            this.FormatEmail_btnCopyToSubject.Size = new Size(80, 25);
            this.FormatEmail_btnCopyToSubject.Text = "< Subject";
            // FormatEmail_btnCopyToMessage
            this.FormatEmail_btnCopyToMessage.Location = new Point(535, 95);
            this.FormatEmail_btnCopyToMessage.Name = "FormatEmail_btnCopyToMessage";
            this.FormatEmail_btnCopyToMessage.Size = new Size(80, 25);
            this.FormatEmail_btnCopyToMessage.Text = "< Message";
            // FormatEmail_lsbFields
            this.FormatEmail_lsbFields.Location = new Point(445, 124);
            this.FormatEmail_lsbFields.Name = "FormatEmail_lsbFields";
            this.FormatEmail_lsbFields.Size = new Size(170, 120);
            // lblFormatEmailFormat
            this.lblFormatEmailFormat.Location = new Point(20, 258);
            this.lblFormatEmailFormat.Name = "lblFormatEmailFormat";
            this.lblFormatEmailFormat.Size = new Size(110, 20);
            this.lblFormatEmailFormat.Text = "Format:";
            // FormatEmail_cbbxFormat
            this.FormatEmail_cbbxFormat.Items.AddRange(new object[] {
            "Text",
            "HTML"});
            this.FormatEmail_cbbxFormat.Location = new Point(135, 255);
            this.FormatEmail_cbbxFormat.Name = "FormatEmail_cbbxFormat";
            this.FormatEmail_cbbxFormat.Size = new Size(150, 24);
            this.FormatEmail_cbbxFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            // lblFormatEmailCharacterSet
            this.lblFormatEmailCharacterSet.Location = new Point(20, 288);
            this.lblFormatEmailCharacterSet.Name = "lblFormatEmailCharacterSet";
            this.lblFormatEmailCharacterSet.Size = new Size(110, 20);
            this.lblFormatEmailCharacterSet.Text = "Character set:";
            // FormatEmail_cbbxCharacterSet
            this.FormatEmail_cbbxCharacterSet.Items.AddRange(new object[] {
            "Channel Default",
            "Unicode"});
            this.FormatEmail_cbbxCharacterSet.Location = new Point(135, 285);
            this.FormatEmail_cbbxCharacterSet.Name = "FormatEmail_cbbxCharacterSet";
            this.FormatEmail_cbbxCharacterSet.Size = new Size(150, 24);
            this.FormatEmail_cbbxCharacterSet.DropDownStyle = ComboBoxStyle.DropDownList;
            // lblFormatEmailPriority
            this.lblFormatEmailPriority.Location = new Point(320, 258);
            this.lblFormatEmailPriority.Name = "lblFormatEmailPriority";
            this.lblFormatEmailPriority.Size = new Size(70, 20);
            this.lblFormatEmailPriority.Text = "Priority:";
            // FormatEmail_cbbxPriority
            this.FormatEmail_cbbxPriority.Items.AddRange(new object[] {
            "Highest",
            "High",
            "Medium",
            "Low",
            "Lowest"});
            this.FormatEmail_cbbxPriority.Location = new Point(395, 255);
            this.FormatEmail_cbbxPriority.Name = "FormatEmail_cbbxPriority";
            this.FormatEmail_cbbxPriority.Size = new Size(150, 24);
            this.FormatEmail_cbbxPriority.DropDownStyle = ComboBoxStyle.DropDownList;
            // tabSMSMessagesOverview
            this.tabSMSMessagesOverview.Controls.Add(this.SMSMessagesOverview_cbbxMessagesToLong);
            this.tabSMSMessagesOverview.Controls.Add(this.SMSMessagesOverview_lblMaxSMSMessagesCount);
            this.tabSMSMessagesOverview.Controls.Add(this.SMSMessagesOverview_txtMaxSMSMessageLength);
            this.tabSMSMessagesOverview.Controls.Add(this.SMSMessagesOverview_btnRefresh);
            this.tabSMSMessagesOverview.Controls.Add(this.SMSMessagesOverview_lsbMessages);
            this.tabSMSMessagesOverview.Controls.Add(this.SMSMessagesOverview_txtMessage);
            this.tabSMSMessagesOverview.Location = new Point(4, 22);
            this.tabSMSMessagesOverview.Name = "tabSMSMessagesOverview";
            this.tabSMSMessagesOverview.Size = new Size(636, 350);
            this.tabSMSMessagesOverview.Text = "SMS preview";
            // SMSMessagesOverview_cbbxMessagesToLong
            this.SMSMessagesOverview_cbbxMessagesToLong.Items.AddRange(new object[] {
            "Show all messages",
            "Show messages longer than the maximum length"});
            this.SMSMessagesOverview_cbbxMessagesToLong.Location = new Point(20, 10);
            this.SMSMessagesOverview_cbbxMessagesToLong.Name = "SMSMessagesOverview_cbbxMessagesToLong";
            this.SMSMessagesOverview_cbbxMessagesToLong.Size = new Size(300, 24);
            this.SMSMessagesOverview_cbbxMessagesToLong.DropDownStyle = ComboBoxStyle.DropDownList;
            // SMSMessagesOverview_lblMaxSMSMessagesCount
            this.SMSMessagesOverview_lblMaxSMSMessagesCount.Location = new Point(335, 13);
            this.SMSMessagesOverview_lblMaxSMSMessagesCount.Name = "SMSMessagesOverview_lblMaxSMSMessagesCount";
            this.SMSMessagesOverview_lblMaxSMSMessagesCount.Size = new Size(100, 20);
            this.SMSMessagesOverview_lblMaxSMSMessagesCount.Visible = false;
            this.SMSMessagesOverview_lblMaxSMSMessagesCount.Text = "Maximum length:";
            // SMSMessagesOverview_txtMaxSMSMessageLength
            this.SMSMessagesOverview_txtMaxSMSMessageLength.Location = new Point(440, 10);
            this.SMSMessagesOverview_txtMaxSMSMessageLength.Name = "SMSMessagesOverview_txtMaxSMSMessageLength";
            this.SMSMessagesOverview_txtMaxSMSMessageLength.Size = new Size(60, 22);
            this.SMSMessagesOverview_txtMaxSMSMessageLength.Visible = false;
            // SMSMessagesOverview_btnRefresh
            this.SMSMessagesOverview_btnRefresh.Location = new Point(515, 9);
            this.SMSMessagesOverview_btnRefresh.Name = "SMSMessagesOverview_btnRefresh";
            this.SMSMessagesOverview_btnRefresh.Size = new Size(100, 25);
            this.SMSMessagesOverview_btnRefresh.Visible = false;
            this.SMSMessagesOverview_btnRefresh.Text = "Refresh";
            // SMSMessagesOverview_lsbMessages
            this.SMSMessagesOverview_lsbMessages.Location = new Point(20, 45);
            this.SMSMessagesOverview_lsbMessages.Name = "SMSMessagesOverview_lsbMessages";
            this.SMSMessagesOverview_lsbMessages.Size = new Size(200, 290);
            // SMSMessagesOverview_txtMessage
            this.SMSMessagesOverview_txtMessage.Location = new Point(235, 45);
            this.SMSMessagesOverview_txtMessage.Name = "SMSMessagesOverview_txtMessage";
            this.SMSMessagesOverview_txtMessage.Size = new Size(380, 290);
            this.SMSMessagesOverview_txtMessage.ReadOnly = true;
            this.SMSMessagesOverview_txtMessage.Multiline = true;
            this.SMSMessagesOverview_txtMessage.ScrollBars = ScrollBars.Vertical;
            // tabEmailMessagesOverview
            this.tabEmailMessagesOverview.Controls.Add(this.EMailMessagesOverview_lsbEmails);
            this.tabEmailMessagesOverview.Controls.Add(this.lblEMailMessagesOverviewCc);
            this.tabEmailMessagesOverview.Controls.Add(this.EMailMessagesOverview_txtCc);
            this.tabEmailMessagesOverview.Controls.Add(this.lblEMailMessagesOverviewBcc);
            this.tabEmailMessagesOverview.Controls.Add(this.EMailMessagesOverview_txtBcc);
            this.tabEmailMessagesOverview.Controls.Add(this.lblEMailMessagesOverviewSubject);
            this.tabEmailMessagesOverview.Controls.Add(this.EMailMessagesOverview_txtSubject);
            this.tabEmailMessagesOverview.Controls.Add(this.EMailMessagesOverview_txtEmailMessage);
            this.tabEmailMessagesOverview.Location = new Point(4, 22);
            this.tabEmailMessagesOverview.Name = "tabEmailMessagesOverview";
            this.tabEmailMessagesOverview.Size = new Size(636, 350);
            this.tabEmailMessagesOverview.Text = "E-mail preview";
            // EMailMessagesOverview_lsbEmails
            this.EMailMessagesOverview_lsbEmails.Location = new Point(20, 10);
            this.EMailMessagesOverview_lsbEmails.Name = "EMailMessagesOverview_lsbEmails";
            this.EMailMessagesOverview_lsbEmails.Size = new Size(200, 325);
            // lblEMailMessagesOverviewCc
            this.lblEMailMessagesOverviewCc.Location = new Point(235, 13);
            this.lblEMailMessagesOverviewCc.Name = "lblEMailMessagesOverviewCc";
            this.lblEMailMessagesOverviewCc.Size = new Size(60, 20);
            this.lblEMailMessagesOverviewCc.Text = "Cc:";
            // EMailMessagesOverview_txtCc
            this.EMailMessagesOverview_txtCc.Location = new Point(300, 10);
            this.EMailMessagesOverview_txtCc.Name = "EMailMessagesOverview_txtCc";
            this.EMailMessagesOverview_txtCc.Size = new Size(315, 22);
            this.EMailMessagesOverview_txtCc.ReadOnly = true;
            // lblEMailMessagesOverviewBcc
            this.lblEMailMessagesOverviewBcc.Location = new Point(235, 41);
            this.lblEMailMessagesOverviewBcc.Name = "lblEMailMessagesOverviewBcc";
            this.lblEMailMessagesOverviewBcc.Size = new Size(60, 20);
            this.lblEMailMessagesOverviewBcc.Text = "Bcc:";
            // EMailMessagesOverview_txtBcc
            this.EMailMessagesOverview_txtBcc.Location = new Point(300, 38);
            this.EMailMessagesOverview_txtBcc.Name = "EMailMessagesOverview_txtBcc";
            this.EMailMessagesOverview_txtBcc.Size = new Size(315, 22);
            this.EMailMessagesOverview_txtBcc.ReadOnly = true;
            // lblEMailMessagesOverviewSubject
            this.lblEMailMessagesOverviewSubject.Location = new Point(235, 69);
            this.lblEMailMessagesOverviewSubject.Name = "lblEMailMessagesOverviewSubject";
            this.lblEMailMessagesOverviewSubject.Size = new Size(60, 20);
            this.lblEMailMessagesOverviewSubject.Text = "Subject:";
            // EMailMessagesOverview_txtSubject
            this.EMailMessagesOverview_txtSubject.Location = new Point(300, 66);
            this.EMailMessagesOverview_txtSubject.Name = "EMailMessagesOverview_txtSubject";
            this.EMailMessagesOverview_txtSubject.Size = new Size(315, 22);
            this.EMailMessagesOverview_txtSubject.ReadOnly = true;
            // EMailMessagesOverview_txtEmailMessage
            this.EMailMessagesOverview_txtEmailMessage.Location = new Point(235, 96);
            this.EMailMessagesOverview_txtEmailMessage.Name = "EMailMessagesOverview_txtEmailMessage";
            this.EMailMessagesOverview_txtEmailMessage.Size = new Size(380, 239);
            this.EMailMessagesOverview_txtEmailMessage.ReadOnly = true;
            this.EMailMessagesOverview_txtEmailMessage.Multiline = true;
            this.EMailMessagesOverview_txtEmailMessage.ScrollBars = ScrollBars.Vertical;
            // tabSendSMSMessages
            this.tabSendSMSMessages.Controls.Add(this.SendSMSMessages_lblHeader);
            this.tabSendSMSMessages.Controls.Add(this.SendSMSMessages_progProgress);
            this.tabSendSMSMessages.Controls.Add(this.SendSMSMessages_lblMessageCount);
            this.tabSendSMSMessages.Controls.Add(this.SendSMSMessages_icoError);
            this.tabSendSMSMessages.Controls.Add(this.SendSMSMessages_lblError);
            this.tabSendSMSMessages.Location = new Point(4, 22);
            this.tabSendSMSMessages.Name = "tabSendSMSMessages";
            this.tabSendSMSMessages.Size = new Size(636, 350);
            this.tabSendSMSMessages.Text = "Create";
            // SendSMSMessages_lblHeader
            this.SendSMSMessages_lblHeader.Location = new Point(20, 20);
            this.SendSMSMessages_lblHeader.Name = "SendSMSMessages_lblHeader";
            this.SendSMSMessages_lblHeader.Size = new Size(595, 20);
            this.SendSMSMessages_lblHeader.Text = "";
            // SendSMSMessages_progProgress
            this.SendSMSMessages_progProgress.Location = new Point(20, 50);
            this.SendSMSMessages_progProgress.Name = "SendSMSMessages_progProgress";
            this.SendSMSMessages_progProgress.Size = new Size(595, 23);
            // SendSMSMessages_lblMessageCount
            this.SendSMSMessages_lblMessageCount.Location = new Point(20, 80);
            this.SendSMSMessages_lblMessageCount.Name = "SendSMSMessages_lblMessageCount";
            this.SendSMSMessages_lblMessageCount.Size = new Size(595, 20);
            this.SendSMSMessages_lblMessageCount.Text = "";
            // SendSMSMessages_icoError
            this.SendSMSMessages_icoError.Location = new Point(20, 115);
            this.SendSMSMessages_icoError.Name = "SendSMSMessages_icoError";
            this.SendSMSMessages_icoError.Size = new Size(32, 32);
            this.SendSMSMessages_icoError.Visible = false;
            this.SendSMSMessages_icoError.Image = SystemIcons.Error.ToBitmap();
            // SendSMSMessages_lblError
            this.SendSMSMessages_lblError.Location = new Point(60, 115);
            this.SendSMSMessages_lblError.Name = "SendSMSMessages_lblError";
            this.SendSMSMessages_lblError.Size = new Size(555, 120);
            this.SendSMSMessages_lblError.Visible = false;
            this.SendSMSMessages_lblError.Text = "";
            // frmMain
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new Size(644, 478);
            this.Controls.Add(this.tcContainer);
            this.Controls.Add(this.pnlHeader);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "frmMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Bulk Message Wizard";
            this.Load += new System.EventHandler(this.frmMain_Load);
            ((System.ComponentModel.ISupportInitialize)(this.Excel_dgvPreview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CSV_dgvPreview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RecordsOverview_dgvRecords)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GenericDatabase_dgvPreview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LDAP_dgvRecords)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SendSMSMessages_icoError)).EndInit();
            this.pnlHeader.ResumeLayout(false);
            this.tcContainer.ResumeLayout(false);
            this.tabMain.ResumeLayout(false);
            this.tabMainDatasource.ResumeLayout(false);
            this.tabDbEngineSelect.ResumeLayout(false);
            this.tabExcel.ResumeLayout(false);
            this.tabCSV.ResumeLayout(false);
            this.tabRecordsOverview.ResumeLayout(false);
            this.tabMSSQL.ResumeLayout(false);
            this.tabMySQL.ResumeLayout(false);
            this.tabAccess.ResumeLayout(false);
            this.tabGenericDatabase.ResumeLayout(false);
            this.tabLDAP.ResumeLayout(false);
            this.tabFormatSMSMessage.ResumeLayout(false);
            this.tabFormatEmailMessage.ResumeLayout(false);
            this.tabSMSMessagesOverview.ResumeLayout(false);
            this.tabEmailMessagesOverview.ResumeLayout(false);
            this.tabSendSMSMessages.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        public Panel pnlHeader;
        public Label lblHeaderText;
        public TabControl tcContainer;
        public Button btnBack;
        public Button btnNext;
        public Button btnCancel;
        private TabPage tabMain;
        private Label lblMainIntro;
        private RadioButton Main_rbSMS;
        private RadioButton Main_rbEmail;
        private Label Main_lblSelectChannel;
        private ComboBox Main_cbbxChannels;
        private TabPage tabMainDatasource;
        private Label lblMainDatasourceIntro;
        private RadioButton MainDatasource_rbDatabase;
        private RadioButton MainDatasource_rbExcel;
        private RadioButton MainDatasource_rbCsv;
        private RadioButton MainDatasource_rbLDAP;
        private TabPage tabDbEngineSelect;
        private Label lblDbEngineSelectIntro;
        private RadioButton Engine_rbMSSQL;
        private RadioButton Engine_rbMySQL;
        private RadioButton Engine_rbAccess;
        private RadioButton Engine_rbGenericDatabase;
        private TabPage tabExcel;
        private Label lblExcelFile;
        private TextBox Excel_txtExcelFile;
        private Button Excel_btnBrowse;
        private Label lblExcelSheet;
        private ComboBox Excel_cbbxSheets;
        private CheckBox Excel_cbxFirstRowHeader;
        private CheckBox Excel_cbxRemoveDuplicateRecords;
        private DataGridView Excel_dgvPreview;
        private TabPage tabCSV;
        private Label lblCSVFile;
        private TextBox CSV_txtCSVFile;
        private Button CSV_btnBrowse;
        private Label lblCSVDelimiter;
        private ComboBox CSV_cbbxDelimiters;
        private Label lblCSVTextQualifier;
        private ComboBox CSV_cbbxTextQualifier;
        private CheckBox CSV_cbxFirstRowHeader;
        private CheckBox CSV_cbxRemoveDuplicateRecords;
        private DataGridView CSV_dgvPreview;
        private TabPage tabRecordsOverview;
        private Label lblRecordsOverviewIntro;
        private DataGridView RecordsOverview_dgvRecords;
        private Button RecordsOverview_btnSelect;
        private Button RecordsOverview_btnUnselect;
        private TabPage tabMSSQL;
        private Label lblMSSQLServer;
        private TextBox MSSQL_txtServer;
        private RadioButton MSSQL_rbWindows;
        private RadioButton MSSQL_rbSQL;
        private Label lblMSSQLUser;
        private TextBox MSSQL_txtUser;
        private Label lblMSSQLPassword;
        private TextBox MSSQL_txtPassword;
        private Button MSSQL_btnConnect;
        private Label MSSQL_lblDatabase;
        private ComboBox MSSQL_cmbDatabase;
        private Label MSSQL_lblTable;
        private ComboBox MSSQL_cmbTable;
        private TabPage tabMySQL;
        private Label lblMySQLServer;
        private TextBox MySQL_txtServer;
        private Label lblMySQLPort;
        private TextBox MySQL_txtPort;
        private Label lblMySQLUser;
        private TextBox MySQL_txtUser;
        private Label lblMySQLPassword;
        private TextBox MySQL_txtPassword;
        private Button MySQL_btnConnect;
        private Label MySQL_lblDatabase;
        private ComboBox MySQL_cmbDatabase;
        private Label MySQL_lblTable;
        private ComboBox MySQL_cmbTable;
        private TabPage tabAccess;
        private Label lblAccessDatabase;
        private TextBox Access_txtDatabase;
        private Button Access_btnBrowse;
        private Label Access_lblTable;
        private ComboBox Access_cmbTable;
        private TabPage tabGenericDatabase;
        private Label lblGenericDatabaseConnectionString;
        private TextBox GenericDatabase_txtConnectionString;
        private Label lblGenericDatabaseTable;
        private TextBox GenericDatabase_txtTable;
        private Button GenericDatabase_btnConnect;
        private DataGridView GenericDatabase_dgvPreview;
        private TabPage tabLDAP;
        private Label lblLDAPServer;
        private TextBox LDAP_txtServer;
        private Label lblLDAPUser;
        private TextBox LDAP_txtUser;
        private Label lblLDAPPassword;
        private TextBox LDAP_txtPassword;
        private Button LDAP_btnConnect;
        private DataGridView LDAP_dgvRecords;
        private TabPage tabFormatSMSMessage;
        private Label lblFormatSMSTo;
        private ComboBox FormatSMS_cbbxToField;
        private Label lblFormatSMSMessage;
        private TextBox FormatSMS_txtMessageFormat;
        private Button FormatSMS_btnCopy;
        private ListBox FormatSMS_lsbFields;
        private Label lblFormatSMSFormat;
        private ComboBox FormatSMS_cbbxFormat;
        private Label lblFormatSMSCharacterSet;
        private ComboBox FormatSMS_cbbxCharacterSet;
        private Label lblFormatSMSPriority;
        private ComboBox FormatSMS_cbbxPriority;
        private CheckBox FormatSMS_cbFlash;
        private CheckBox FormatSMS_cbUDH;
        private Label lblFormatSMSValidity;
        private TextBox FormatSMS_txtValidity;
        private TabPage tabFormatEmailMessage;
        private Label lblFormatEmailTo;
        private ComboBox FormatEmail_cbbxTo;
        private Label lblFormatEmailCc;
        private TextBox FormatEmail_txtCc;
        private Label lblFormatEmailBcc;
        private TextBox FormatEmail_txtBcc;
        private Label lblFormatEmailSubject;
        private TextBox FormatEmail_txtSubject;
        private Label lblFormatEmailMessage;
        private TextBox FormatEmail_txtEmailMessage;
        private Button FormatEmail_btnCopyToSubject;
        private Button FormatEmail_btnCopyToMessage;
        private ListBox FormatEmail_lsbFields;
        private Label lblFormatEmailFormat;
        private ComboBox FormatEmail_cbbxFormat;
        private Label lblFormatEmailCharacterSet;
        private ComboBox FormatEmail_cbbxCharacterSet;
        private Label lblFormatEmailPriority;
        private ComboBox FormatEmail_cbbxPriority;
        private TabPage tabSMSMessagesOverview;
        private ComboBox SMSMessagesOverview_cbbxMessagesToLong;
        private Label SMSMessagesOverview_lblMaxSMSMessagesCount;
        private TextBox SMSMessagesOverview_txtMaxSMSMessageLength;
        private Button SMSMessagesOverview_btnRefresh;
        private ListBox SMSMessagesOverview_lsbMessages;
        private TextBox SMSMessagesOverview_txtMessage;
        private TabPage tabEmailMessagesOverview;
        private ListBox EMailMessagesOverview_lsbEmails;
        private Label lblEMailMessagesOverviewCc;
        private TextBox EMailMessagesOverview_txtCc;
        private Label lblEMailMessagesOverviewBcc;
        private TextBox EMailMessagesOverview_txtBcc;
        private Label lblEMailMessagesOverviewSubject;
        private TextBox EMailMessagesOverview_txtSubject;
        private TextBox EMailMessagesOverview_txtEmailMessage;
        private TabPage tabSendSMSMessages;
        private Label SendSMSMessages_lblHeader;
        private ProgressBar SendSMSMessages_progProgress;
        private Label SendSMSMessages_lblMessageCount;
        private PictureBox SendSMSMessages_icoError;
        private Label SendSMSMessages_lblError;
    }
}
