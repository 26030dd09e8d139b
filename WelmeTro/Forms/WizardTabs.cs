/*
 * Keeps a single instance of each wizard page for the whole session and looks pages up by tab page
 * name. Pages navigate through GetTabClass, as MainTab does by returning
 * GetTabClass("tabMainDatasource") from GetNextPage, and ResetDataTab flags a page so that its
 * next Initialize reloads. All instances are built by static field initializers on first use of
 * the class. MainTab's constructor reads frmMain from Application.OpenForms, so that form and its
 * tab pages must exist by then.
 */
namespace WelmeTro.Forms
{
	/// <summary>
	/// Holds one shared instance of every wizard page and maps tab page names to them.
	/// </summary>
	public static class WizardTabs
	{
		//All tabpages on the wizard
		//IMPORTANT: When adding, removing or changing a tabpage update this class!
		public const string Wizard_MainTab =						"tabMain";
		/// <summary>
		/// Each value is a case label in both GetTabClass and ResetDataTab. A name left out of
		/// GetTabClass resolves to the data source page, and a name left out of ResetDataTab is
		/// never reset.
		/// </summary>
		public const string Wizard_MainDatasourceTab =				"tabMainDatasource";
		public const string Wizard_DbEngineSelectTab =				"tabDbEngineSelect";
		public const string Wizard_ExcelTab =						"tabExcel";
		public const string Wizard_RecordsOverviewTab =				"tabRecordsOverview";

		public const string Wizard_MSSQLTab =						"tabMSSQL";
		public const string Wizard_CSVTab =							"tabCSV";
		public const string Wizard_LDAPTab =						"tabLDAP";
		public const string Wizard_MySQLTab =						"tabMySQL";
		public const string Wizard_AccessTab =						"tabAccess";
		public const string Wizard_FormatSMSMessageTab =			"tabFormatSMSMessage";
		public const string Wizard_FormatEmailMessageTab =			"tabFormatEmailMessage";
		public const string Wizard_SMSMessagesOverviewTab =			"tabSMSMessagesOverview";
		public const string Wizard_EmailMessagesOverviewTab =		"tabEmailMessagesOverview";
		public const string Wizard_SendSMSMessagesTab =				"tabSendSMSMessages";
		public const string Wizard_GenericDatabaseTab =				"tabGenericDatabase";

		//Tab pages
		static MainTab					objMainTab = new MainTab();
		/// <summary>
		/// Static initializers run once, in textual order, so each page's constructor runs a single
		/// time per process. Event handlers wired in a constructor, as MainTab does, are therefore
		/// attached only once.
		/// </summary>
		static MainDatasourceTab		objMainDatasourceTab = new MainDatasourceTab();
		static DbEngineSelectTab		objDbEngineSelectTab = new DbEngineSelectTab();
		static ExcelTab					objExcelTab = new ExcelTab();
		static RecordsOverviewTab		objRecordsOverviewTab = new RecordsOverviewTab();

		static MSSQLTab					objMSSQLTab = new MSSQLTab();
		static CSVTab					objCSVTab = new CSVTab();
		static LDAPTab					objLDAPTab = new LDAPTab();
		static MySQLTab					objMySQLTab = new MySQLTab();
		static GenericDatabaseTab		objGenericDatabaseTab = new GenericDatabaseTab();
		static AccessTab				objAccessTab = new AccessTab();
		static SMSMessagesOverviewTab	objSMSMessagesOverviewTab = new SMSMessagesOverviewTab();
		static EmailMessagesOverviewTab	objEmailMessagesOverviewTab = new EmailMessagesOverviewTab();
		static FormatSMSMessageTab		objFormatSMSMessageTab = new FormatSMSMessageTab();
		static FormatEmailMessageTab	objFormatEmailMessageTab = new FormatEmailMessageTab();
		static SendSMSMessagesTab		objSendSMSMessagesTab = new SendSMSMessagesTab();
		
		
		/// <summary>
		/// Always returns the same instance for a name, so each page's state lasts for the whole
		/// session.
		/// </summary>
		public static iTab GetTabClass(string strTabName)
		{
			// Matching is exact and case-sensitive, and a null name reaches default:
			// GetTabClass("tabmain") returns the data source page, not MainTab.
			switch (strTabName)
			{
				case Wizard_MainTab:
					return objMainTab;
				case Wizard_MainDatasourceTab:
					return objMainDatasourceTab;
				case Wizard_DbEngineSelectTab:
					return objDbEngineSelectTab;
				case Wizard_ExcelTab:
					return objExcelTab;
                case Wizard_RecordsOverviewTab:
					return objRecordsOverviewTab;
				case Wizard_MSSQLTab:
					return objMSSQLTab;
				case Wizard_CSVTab:
					return objCSVTab;
				case Wizard_LDAPTab:
					return objLDAPTab;
				case Wizard_MySQLTab:
					return objMySQLTab;
				case Wizard_GenericDatabaseTab:
					return objGenericDatabaseTab;
				case Wizard_AccessTab:
					return objAccessTab;
				case Wizard_FormatSMSMessageTab:
					return objFormatSMSMessageTab;
				case Wizard_FormatEmailMessageTab:
					return objFormatEmailMessageTab;
				case Wizard_EmailMessagesOverviewTab:
					return objEmailMessagesOverviewTab;
				case Wizard_SMSMessagesOverviewTab:
					return objSMSMessagesOverviewTab;
				case Wizard_SendSMSMessagesTab:
					return objSendSMSMessagesTab;
				// An unknown name falls back to the data source page instead of returning null.
				default:
					return objMainDatasourceTab;
			}
		}

		/// <summary>
		/// Sets a page's reset flag so its next Initialize reloads its data.
		/// </summary>
		public static void ResetDataTab(string strTabName)
		{
			// Only a flag is set here, and the page's data is rebuilt when the page is next
			// initialized. For MainTab, the following Initialize clears the channel combo,
			// recounts the channels and rereads the stored settings.
			switch (strTabName)
			{
				case Wizard_MainTab:
					 // Acts on the same instance that GetTabClass returns for this name, so the
					 // flag is seen when that page is shown again.
					 objMainTab.ResetData();
					break;
				case Wizard_MainDatasourceTab:
					objMainDatasourceTab.ResetData();
					break;
				case Wizard_DbEngineSelectTab:
					objDbEngineSelectTab.ResetData();
					break;
				case Wizard_ExcelTab:
					objExcelTab.ResetData();
					break;
                case Wizard_RecordsOverviewTab:
					objRecordsOverviewTab.ResetData();
					break;
				case Wizard_MSSQLTab:
					objMSSQLTab.ResetData();
					break;
				case Wizard_CSVTab:
					objCSVTab.ResetData();
					break;
				case Wizard_LDAPTab:
					objLDAPTab.ResetData();
					break;
				case Wizard_MySQLTab:
					objMySQLTab.ResetData();
					break;
				case Wizard_GenericDatabaseTab:
					objGenericDatabaseTab.ResetData();
					break;
				case Wizard_AccessTab:
					objAccessTab.ResetData();
					break;
				case Wizard_FormatEmailMessageTab:
					objFormatEmailMessageTab.ResetData();
					break;
				case Wizard_FormatSMSMessageTab:
					objFormatSMSMessageTab.ResetData();
					break;
				case Wizard_SMSMessagesOverviewTab:
					objSMSMessagesOverviewTab.ResetData();
					break;
				case Wizard_EmailMessagesOverviewTab:
					objEmailMessagesOverviewTab.ResetData();
					break;
				case Wizard_SendSMSMessagesTab:
					objSendSMSMessagesTab.ResetData();
					break;
				// Names with no case here are ignored.
				default:
					break;
			}
		}
	}
}
