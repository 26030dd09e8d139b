/*
 * Lets the user choose the kind of data source (database, Excel, CSV or LDAP) with four radio
 * buttons and routes the wizard to the matching setup tab. `Initialize` restores the last choice
 * from the registry, and `Validate` writes the current choice back. `GetNextPage` then maps the
 * checked button to a tab name through `WizardTabs`.
 */
using System.Windows.Forms;

using WelmeTro.Core;

namespace WelmeTro.Forms
{
    public class MainDatasourceTab : iTab
    {
        private frmMain m_Form;
        private System.Windows.Forms.TabPage m_Tab;
        /// <summary>
        /// Starts false. `ResetData` sets it and `BResetData` exposes it, but nothing in this class
        /// reads it.
        /// </summary>
        private bool m_bResetData = false;

        //controls on this page
        private System.Windows.Forms.RadioButton rbDatabase;
        private System.Windows.Forms.RadioButton rbExcel;
        private System.Windows.Forms.RadioButton rbCsv;
        private System.Windows.Forms.RadioButton rbLDAP;

        public MainDatasourceTab()
        {
            Logger.WriteLine(">> MainDatasourceTab");
            m_Form = (frmMain)Application.OpenForms["frmMain"];
            m_Tab = m_Form.tcContainer.TabPages["tabMainDatasource"];
            rbDatabase = (RadioButton)m_Tab.Controls["MainDatasource_rbDatabase"];
            rbExcel = (RadioButton)m_Tab.Controls["MainDatasource_rbExcel"];
            rbCsv = (RadioButton)m_Tab.Controls["MainDatasource_rbCsv"];
            rbLDAP = (RadioButton)m_Tab.Controls["MainDatasource_rbLDAP"];

            Logger.WriteLine("<< MainDatasourceTab, result:0");
        }

        public bool BResetData
        {
            get { return m_bResetData; }
        }

        //show the tab, call if user clicked btnNext/btnBack
        public int Initialize()
        {
            Logger.WriteLine(">> MainDatasourceTab::Initialize");
            m_Form.lblHeaderText.Text = "Select a Datasource";
            m_Form.tcContainer.SelectedTab = m_Form.tcContainer.TabPages["tabMainDatasource"];
            // Next is always enabled here. If no button is checked, `GetNextPage` returns this
            // same page.
            m_Form.btnNext.Enabled = true;
            // Restores the stored choice each time the page is shown.
            ReadRegSettings();
            Logger.WriteLine("<< MainDatasourceTab::Initialize, result:0");
            return 0;
        }

        //reset bResetData
        public void ResetData()
        {
            Logger.WriteLine(">> MainDatasourceTab::ResetData");
            m_bResetData = true;
            Logger.WriteLine("<< MainDatasourceTab::ResetData, result:0");
        }

        //get the tab that should be shown if user clicks btnBack
        public iTab GetPreviousPage()
        {
            Logger.WriteLine(">> MainDatasourceTab::GetPreviousPage");
            Logger.WriteLine("<< MainDatasourceTab::GetPreviousPage, result:0");
            return WizardTabs.GetTabClass("tabMain");
        }

        //get the tab that should be shown if user clicks btnNext
        public iTab GetNextPage()
        {
            Logger.WriteLine(">> MainDatasourceTab::GetNextPage");
            Logger.WriteLine("<< MainDatasourceTab::GetNextPage, result:0");
            //if user choosed database, he needs to varify settings now
            if (rbDatabase.Checked)
            {
                return WizardTabs.GetTabClass("tabDbEngineSelect");
            }
            else if (rbExcel.Checked)
            {
                return WizardTabs.GetTabClass("tabExcel");
            }
            else if (rbCsv.Checked)
            {
                return WizardTabs.GetTabClass("tabCSV");
            }
            else if (rbLDAP.Checked)
            {
                return WizardTabs.GetTabClass("tabLDAP");
            }
            else
                return WizardTabs.GetTabClass("tabMainDatasource");
        }

        /// <summary>
        /// Writes one of four fixed strings that `ReadRegSettings` compares against, so the two
        /// methods must use the same spellings. With no button checked, nothing is written and the
        /// earlier value stays.
        /// </summary>
        private void SaveRegSettings()
        {
            RegistryEditer.SetKeyFolder(RegistryKeys.MainDatasource.MainDatasourceTab);
            if (rbCsv.Checked)
            {
                RegistryEditer.Write(RegistryKeys.MainDatasource.MainDatasource, "Csv");
            }
            else if (rbDatabase.Checked)
            {
                RegistryEditer.Write(RegistryKeys.MainDatasource.MainDatasource, "Database");
            }
            else if (rbExcel.Checked)
            {
                RegistryEditer.Write(RegistryKeys.MainDatasource.MainDatasource, "Excel");
            }
            else if (rbLDAP.Checked)
            {
                RegistryEditer.Write(RegistryKeys.MainDatasource.MainDatasource, "Ldap");
            }
        }

        /// <summary>
        /// A missing or unknown stored value checks no button and leaves the current state as it
        /// is.
        /// </summary>
        private void ReadRegSettings()
        {
            RegistryEditer.SetKeyFolder(RegistryKeys.MainDatasource.MainDatasourceTab);
            string strValue = string.Empty;

            RegistryEditer.Read(RegistryKeys.MainDatasource.MainDatasource, ref strValue);
            if (strValue == "Csv")
            {
                rbCsv.Checked = true;
            }
            else if (strValue == "Database")
            {
                rbDatabase.Checked = true;
            }
            else if (strValue == "Excel")
            {
                rbExcel.Checked = true;
            }
            else if (strValue == "Ldap")
            {
                rbLDAP.Checked = true;
            }
        }

        /// <summary>
        /// Only writes log lines.
        /// </summary>
        public void SetInactive()
        {
            Logger.WriteLine(">> MainDatasourceTab::SetInactive");
            Logger.WriteLine("<< MainDatasourceTab::SetInactive, result:0");
        }

        //validate data and show next tab
        public int Validate()
        {
            Logger.WriteLine(">> MainDatasourceTab::Validate");
            int iRet = 0;

            // Enables Back and stores the choice before returning; the result is always 0.
            m_Form.btnBack.Enabled = true;
            SaveRegSettings();

            Logger.WriteLine(string.Format("<< MainDatasourceTab::Validate, result:{0}", iRet));
            return iRet;
        }
    }
}
