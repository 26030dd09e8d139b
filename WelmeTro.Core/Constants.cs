/*
 * Holds shared constant values: file extensions for data source files, message length limits,
 * retry and per-tick send counts, the log file location and time stamp format, a connection
 * timeout, and registry root paths.
 */
namespace WelmeTro.Core
{
    public static class Constants
    {
        #region Const
        public const string strExcel2003Extension = ".xls";
        public const string strExcel2007Extension = ".xlsx";
        public const string strAccess2003Extension = ".mdb";
        public const string strAccess2007Extension = ".accdb";

        public const int nErrorCodePassword = -2147217843;

        public const string strCSVExtension = ".csv";
        public const string strTXTExtension = ".txt";
        public const string strCSVSchemaIniName = "schema.ini";
        /// <summary>
        /// This is the value that CSV.GetEncoding maps to the current culture's ANSI code page.
        /// </summary>
        public const string strCSVDecoding = "ANSI";

        public const string strParameter = "%";
        /// <summary>
        /// The limits are 160 characters in the default SMS alphabet and 70 when the message needs
        /// Unicode.
        /// </summary>
        public const int nDefaultMaxCharactersInMessage = 160;
        public const int nDefaultMaxCharacterInMessageUnicode = 70;
        public const int nMaxSMSRetry = 3;

        //Logging
        public const string strLogFile = "\\Sys\\Act\\BulkWizard.log";
        /// <summary>
        /// As a DateTime format, hh is the 12-hour hour, so 14:05:00 is written [02:05:00].
        /// </summary>
        public const string strDateTimeFormat = "[hh:mm:ss]";

        //PerTimerTick
        public const int nMessagesPerTick = 25;

        //Database connections
        public const int nConnectionTimeout = 30;

        //RegistryPaths
        public const string strRegSMSMessagingRoot = @"Software\BradeNor\SMS Messaging Server\";
        public const string strRegBulkWizardRoot = @"BulkWizard\";
        #endregion
    }
}
