// STAND-IN (see Store.cs): the server's options, read from options.ini in the data folder.
using System.Collections.Generic;

namespace AXMMCFGLib
{
    public class XOptions
    {
        private Dictionary<string, string> m_options = new Dictionary<string, string>();

        public int LastError { get; private set; }

        public bool StandaloneProcessing
        {
            get { string strValue; return m_options.TryGetValue("StandaloneProcessing", out strValue) && strValue == "1"; }
        }

        public void Load()
        {
            LastError = Store.FolderExists ? Store.ERR_SUCCESS : Store.ERR_NO_DATA_FOLDER;
            if (LastError == Store.ERR_SUCCESS)
                m_options = Store.ReadOptions();
        }

        /// <summary>The trace log of the bulk wizard; empty when none is set.</summary>
        public string GetBulkWizardLogFile()
        {
            string strValue;
            if (!Store.FolderExists || !Store.ReadOptions().TryGetValue("BulkWizardLogFile", out strValue))
                return string.Empty;
            return strValue;
        }

        public string GetErrorDescription(int nError)
        {
            return Store.GetErrorDescription(nError);
        }
    }

    public class XOptionsClass : XOptions
    {
    }
}
