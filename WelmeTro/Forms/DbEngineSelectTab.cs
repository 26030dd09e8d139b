/*
 * Runs the wizard step where the user picks one of four database engines with radio buttons; Next
 * then leads to the page for that engine. The choice is restored from the registry every time the
 * step is shown and is saved when Validate runs, which always returns 0. Next is enabled on every
 * visit, whatever is selected.
 */
namespace WelmeTro.Forms
{
    using System.Windows.Forms;
    using WelmeTro.Core;

    public class DbEngineSelectTab : iTab
    {
        #region private members...
        private frmMain m_Form;
        private TabPage m_Tab;
        /// <summary>
        /// Raised by ResetData and only read through BResetData.
        /// </summary>
        private bool bResetData = false;
        private RadioButton rbMSSQL;
        private RadioButton rbMySQL;
        private RadioButton rbAccess;
        private RadioButton rbGenericDatabase;
        #endregion

        #region construction...
        /// <summary>
        /// Finds frmMain and its tabDbEngineSelect page and binds the radio buttons by name. No
        /// event handlers are attached, so the selection only takes effect when GetNextPage or
        /// Validate reads it.
        /// </summary>
        public DbEngineSelectTab()
        {
            Logger.WriteLine(">> " + this.GetType().Name);

            m_Form = Application.OpenForms[@"frmMain"] as frmMain;
            m_Tab = m_Form.tcContainer.TabPages[@"tabDbEngineSelect"];

            rbMSSQL = m_Tab.Controls[@"Engine_rbMSSQL"] as RadioButton;
            rbMySQL = m_Tab.Controls[@"Engine_rbMySQL"] as RadioButton;
            rbAccess = m_Tab.Controls[@"Engine_rbAccess"] as RadioButton;
            rbGenericDatabase = m_Tab.Controls[@"Engine_rbGenericDatabase"] as RadioButton;

            Logger.WriteLine("<< " + this.GetType().Name + string.Format(", result:{0}", 0));
        } // end constructor
        #endregion

        #region member properties...
        public bool BResetData
        {
            get
            {
                return bResetData;
            }
        }
        #endregion

        #region iTab implementations...
        /// <summary>
        /// Unlike the CSV step, settings are reloaded on every visit. A selection changed without
        /// passing Validate is therefore replaced by the saved value when the page is shown again,
        /// if a recognised value was saved.
        /// </summary>
        public int Initialize()
        {
            Logger.WriteLine(">> DbEngineSelectTab::Initialize");
            // setup the control state...

            // update the header panel...
            m_Form.lblHeaderText.Text = "Select a Database Engine";

            // select the current tab...
            m_Form.tcContainer.SelectedTab = m_Form.tcContainer.TabPages[@"tabDbEngineSelect"];

            // allow the next button on any pass...
            m_Form.btnNext.Enabled = true;

            // load the saved settings...
            ReadRegSettings();

            Logger.WriteLine("<< DbEngineSelectTab::Initialize" + string.Format(", result:{0}", 0));
            return 0;
        } // end function

        public void ResetData()
        {
            Logger.WriteLine(">> DbEngineSelectTab::ResetData");
            // set the reset state...
            bResetData = true;

            Logger.WriteLine("<< DbEngineSelectTab::ResetData" + string.Format(", result:{0}", 0));
        } // end function

        public iTab GetPreviousPage()
        {
            Logger.WriteLine(">> DbEngineSelectTab::GetPreviousPage");

            Logger.WriteLine("<< DbEngineSelectTab::GetPreviousPage" + string.Format(", result:{0}", 0));
            return WizardTabs.GetTabClass(@"tabMainDatasource");
        } // end function

        /// <summary>
        /// Tests Access, MSSQL, MySQL and the generic option in that order and returns the page for
        /// the first checked button. With none checked, it falls back to tabMainDatasource.
        /// </summary>
        public iTab GetNextPage()
        {
            Logger.WriteLine(">> DbEngineSelectTab::GetNextPage");

            Logger.WriteLine("<< DbEngineSelectTab::GetNextPage" + string.Format(", result:{0}", 0));

            if (rbAccess.Checked)
            {
                return WizardTabs.GetTabClass(@"tabAccess");
            }
            else if (rbMSSQL.Checked)
            {
                return WizardTabs.GetTabClass(@"tabMSSQL");
            }
            else if (rbMySQL.Checked)
            {
                return WizardTabs.GetTabClass(@"tabMySQL");
            }
            else if (rbGenericDatabase.Checked)
            {
                return WizardTabs.GetTabClass(@"tabGenericDatabase");
            }

            return WizardTabs.GetTabClass(@"tabMainDatasource");
        } // end function

        /// <summary>
        /// Writes a fixed name for whichever engine is checked. If none is checked, nothing is
        /// written and any earlier saved value stays in place.
        /// </summary>
        private void SaveRegSettings()
        {
            RegistryEditer.SetKeyFolder(RegistryKeys.DbEngineSelect.DbEngineSelectTab);

            if (rbAccess.Checked == true)
            {
                RegistryEditer.Write(RegistryKeys.DbEngineSelect.DbEngineSelect, @"Access");
            }
            else if (rbGenericDatabase.Checked == true)
            {
                RegistryEditer.Write(RegistryKeys.DbEngineSelect.DbEngineSelect, @"GenericDatabase");
            }
            else if (rbMSSQL.Checked == true)
            {
                RegistryEditer.Write(RegistryKeys.DbEngineSelect.DbEngineSelect, @"Mssql");
            }
            else if (rbMySQL.Checked == true)
            {
                RegistryEditer.Write(RegistryKeys.DbEngineSelect.DbEngineSelect, @"Mysql");
            }
        } // end function

        /// <summary>
        /// Checks the button whose name matches the saved value, which clears the other buttons in
        /// the same container. An empty or unknown value leaves the current selection as it is.
        /// </summary>
        private void ReadRegSettings()
        {
            RegistryEditer.SetKeyFolder(RegistryKeys.DbEngineSelect.DbEngineSelectTab);

            string strValue = string.Empty;
            RegistryEditer.Read(RegistryKeys.DbEngineSelect.DbEngineSelect.ToString(), ref strValue);

            if (strValue == @"Access")
            {
                rbAccess.Checked = true;
            }
            else if (strValue == @"GenericDatabase")
            {
                rbGenericDatabase.Checked = true;
            }
            else if (strValue == @"Mssql")
            {
                rbMSSQL.Checked = true;
            }
            else if (strValue == @"Mysql")
            {
                rbMySQL.Checked = true;
            }
        } // end function

        /// <summary>
        /// Only saves the selection and returns 0, so leaving this step can never fail.
        /// </summary>
        public int Validate()
        {
            Logger.WriteLine(">> DbEngineSelectTab::Validate");

            // save the settings from thi spage...
            SaveRegSettings();

            int nRetVal = 0;

            Logger.WriteLine("<< DbEngineSelectTab::Validate" + string.Format(", result:{0}", nRetVal));
            return nRetVal;
        } // end function
        #endregion
    }
}
