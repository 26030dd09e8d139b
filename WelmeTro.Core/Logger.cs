/*
 * Appends indented, timestamped trace lines to one log file whose path is read from an options
 * object in the static constructor. An empty path leaves logging off, and every WriteLine then
 * returns at once. Messages starting with ">>" and "<<" mark entry and exit, raising and lowering
 * the indent so that nested calls shift right. Failures to open or write the file are swallowed.
 */
using System;
using System.Linq;
using System.IO;

using AXMMCFGLib;

namespace WelmeTro.Core
{
    public static class Logger
    {
        #region members
        private static string m_strDateTimeFormat = "";
        private static bool m_bIsEnabled = false;
        private static string m_strLogFile = "";
        /// <summary>
        /// Shared nesting depth, changed by "&gt;&gt;" and "&lt;&lt;" messages and never taken
        /// below zero.
        /// </summary>
        private static int m_nIndent = 0;
        /// <summary>
        /// Holds the result of Initialize from the static constructor: 0, or a code saying the
        /// options object could not be created or the file could not be made.
        /// </summary>
        public static int m_nLastError = -1;

        #endregion

        #region constructor, destructor
        static Logger()
        {
            m_nLastError = Initialize();
        }

        #endregion

        #region public methods

        public static int Initialize()
        {
            XOptionsClass objOptions = null;

            // Note: The Logger is also used for reading options. Due to this, the tasks below cannot
            // be logged by the logger itself :)
            try
            {
                objOptions = new XOptionsClass();
            }
            catch
            {
                return BulkWizardReturnValues.LogFlePathNotFoundInRegistry.GetHashCode();
            }

            m_strLogFile = objOptions.GetBulkWizardLogFile();

            if (m_strLogFile == string.Empty)
                return 0; // in this case we don't write log
            m_bIsEnabled = true;

            m_strDateTimeFormat = "[hh:mm:ss]";
               
            // An existing file is appended to, not emptied.
            if (File.Exists(m_strLogFile))
                return 0; // if log file exists, just return

            try
            {
                FileStream objStream = File.Create(m_strLogFile);

                objStream.Close();
                objStream = null;
                return 0; // if log file is created, just return

            }
            catch
            {
                // A file that cannot be created turns logging back off, so WriteLine will not try
                // to open a missing file.
                m_bIsEnabled = false;
                return BulkWizardReturnValues.LogFileCreateFailed.GetHashCode();
            }
        }

        public static void WriteLine(string strMessage)
        {
            string strLine = "";

            if (!m_bIsEnabled) 
                return; // No logging required
            
            // Decrementing before the padding puts an exit line at the same depth as its entry
            // line. For example, ">> A" writes at depth 0 and moves to 1, ">> B" writes with two
            // spaces and moves to 2, and "<< B" drops to 1 and writes with two spaces.
            if ((strMessage.Length > 2) && (strMessage.Substring(0, 2) == "<<"))
                m_nIndent += (m_nIndent > 0 ? -1 : 0);

            for (int i = 0; i < m_nIndent; i++)
                strLine += "  ";
            
            if ((strMessage.Length > 2) && (strMessage.Substring(0, 2) == ">>"))
                m_nIndent++;

            FileStream objStream = null;

            try
            {
                // The file is reopened in append mode for each line and closed after it, so
                // nothing stays open between calls; a file that cannot be opened drops the line.
                objStream = File.Open(m_strLogFile, FileMode.Append);
            }
            catch
            {
                return;
            }
                
            try
            {
                using (StreamWriter writer = new StreamWriter(objStream))
                {
                    writer.WriteLine(string.Format("[{0}] {1}{2}", DateTime.Now.ToString(), strLine, strMessage));
                    writer.Close();

                }
                objStream.Close();
            }
            catch
            {
            }
        }
        #endregion

        #region properties

        private static string strDateFormatstring
        {
            get { return m_strDateTimeFormat; }
        }

        public static bool IsEnabled
        {
            get { return m_bIsEnabled; }
            set { m_bIsEnabled=value; }
        }
        #endregion

    }
}
