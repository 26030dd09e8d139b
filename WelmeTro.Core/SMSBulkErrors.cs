/*
 * Turns the integer codes returned by the data readers, such as the CSV and MySQL classes, into
 * text for the user. GetErrorDescription is the single lookup: a switch with one case for each
 * positive constant declared below, and for any other code a call into the COM message database
 * created once by the static constructor. GetErrorMessage combines that description with exception
 * text, and GetQuestionMessage returns the confirmation texts whose {0} placeholder the caller
 * fills in. The CSV reader also calls GetErrorMessage with an empty exception text to get a format
 * template, so the braces in those texts must stay as they are.
 */
using AXMMCFGLib;

namespace WelmeTro.Core
{
    /// <summary>
    /// Maps error and question codes to user-facing text. Codes not listed here are looked up in
    /// the COM message database.
    /// </summary>
    public static class SMSBulkErrors
    {
        //Static
        static SMSBulkErrors()
        {
            // If the COM class is not registered, objMessageDB stays null. Unknown codes then fall
            // back to a fixed message instead of failing.
            try
            {
                // A static constructor runs once, before the first use of the class, so a failed
                // construction is not retried and objMessageDB stays null for the life of the
                // process.
                objMessageDB = new XMessageDBClass();
            }
            catch { }
        }

        /// <summary>
        /// With no exception text, only the description is returned. With
        /// SMSBulk_ERROR_ALREADY_DEFINED, the exception text is returned on its own. Otherwise both
        /// are returned, on separate lines.
        /// </summary>
        public static string GetErrorMessage(int iErrorCode, string strExceptionMessage)
        {
            string strMessage = string.Empty;

            // A null strExceptionMessage is not equal to string.Empty, so it goes to one of the
            // later branches, and string.Format prints null as nothing.
            if (strExceptionMessage == string.Empty)
            {
                strMessage = string.Format("{0}", GetErrorDescription(iErrorCode));
            }

            else if(strExceptionMessage != string.Empty && iErrorCode == SMSBulk_ERROR_ALREADY_DEFINED)
            {
                // The text is already a complete message, as the CSV parse-error handler produces,
                // so no description is added.
                strMessage = strExceptionMessage;
            }

            else
            {
                // For example, code 50002 with the text "Access denied" gives "Failed to read
                // textfile. \r\nException: Access denied".
                strMessage = string.Format("{0} \r\nException: {1}", GetErrorDescription(iErrorCode), strExceptionMessage);
            }

            return strMessage;
        }

        /// <summary>
        /// Question texts may contain {0} for the caller to fill in with string.Format, for example
        /// a message count.
        /// </summary>
        public static string GetQuestionMessage(int iErrorCode)
        {
            // No formatting is done here; the caller passes the result to string.Format with the
            // count.
            return GetErrorDescription(iErrorCode);
        }

        /// <summary>
        /// Each case returns its text directly, so strMessage is only used by the default branch.
        /// </summary>
        private static string GetErrorDescription(int iErrorCode)
        {
            string strMessage = string.Empty;

            switch (iErrorCode)
            {
                case SMSBulkErrors.SMSBulk_FAILED_CREATE_LOGFILE:
                    return "Failed to create logfile.";
                case SMSBulkErrors.SMSBulk_FAILED_READ_TEXTFILE:
                    return "Failed to read textfile.";
                case SMSBulkErrors.SMSBulk_FAILED_CREATE_SCHEMAINI:
                    return "Failed to create schema.ini. This is required to read text files. Please make sure you have read/write permissions on the folder.";
                case SMSBulkErrors.SMSBulk_FAILED_DELETE_SCHEMAINI:
                    return "Failed to delete schema.ini. This is required to read text files. Please make sure you have read/write permissions on the folder.";
                case SMSBulkErrors.SMSbulk_Invalid_EXCEL_EXTENSION:
                    return "Invalid Excel extension specified. Only .xls and .xlsx are supported.";
                case SMSBulkErrors.SMSbulk_FAILED_OPEN_EXCEL_CONNECTION:
                    return "Failed to open the Excel file.";
                case SMSBulkErrors.SMSBulk_FAILED_GET_EXCEL_SHEETS:
                    return "Failed to retrieve the Excel sheets from the selected document.";
                case SMSBulkErrors.SMSbulk_FAILED_EXECUTE_EXCEL_QUERY:
                    return "Syntax error was found in the Excel query.";
                case SMSBulkErrors.SMSbulk_FAILED_EXECUTE_MSSQL_QUERY:
                    return "Syntax error was found in the MS SQL query.";
                case SMSBulkErrors.SMSbulk_FAILED_EXECUTE_MSSQL_SCHEMA:
                    return "Unable to query MS SQL Schema's.";
                case SMSBulkErrors.SMSbulk_FAILED_OPEN_ACCESS_CONNECTION:
                    return "Failed to open the MS Access file.";
                case SMSBulkErrors.SMSbulk_FAILED_EXECUTE_ACCESS_QUERY:
                    return "Syntax error was found in the MS Access query.";
                case SMSBulkErrors.SMSbulk_FAILED_OPEN_MSSQL_CONNECTION:
                    return "Failed to open the MS SQL database connection.";
                case SMSBulkErrors.SMSbulk_FAILED_OPEN_MYSQL_CONNECTION:
                    return "Failed to open the MySQL database connection.";
                case SMSBulkErrors.SMSbulk_FAILED_RETRIEVE_MYSQL_DATABASE_LIST:
                    return "Failed to retrieve database list from MySQL.";
                case SMSBulkErrors.SMSbulk_FAILED_RETRIEVE_MYSQL_TABLE_LIST:
                    return "Failed to retrieve table list from the MySQL database.";
                case SMSBulkErrors.SMSbulk_TEXTFILE_NOTFOUND:
                    return "Selected text file does not exists.";
                case SMSBulkErrors.SMSbulk_SMSMESSAGINGSERVER_CLASS_FAILED_INITIALIZE:
                    return "ActiveX component [AxMmCfg64.dll] not registered on this computer. Either manually register this DLL on this machine, or reinstall the product.";
                case SMSBulkErrors.SMSbulk_FAILED_ACCESS_PASSWORD:
                    return "Incorrect password specified.";
                case SMSBulkErrors.SMSbulk_FAILED_RETRIEVE_ACCESS_SCHEMA:
                    return "Failed to retrieve MS Access schema`s.";
                case SMSBulkErrors.SMSbulk_FAILED_QUERY_LDAP:
                    return "Failed to connect to LDAP server. Incorrect user credentials, or server is not accessible.";
                case SMSBulkErrors.SMSbulk_FAILED_CREATE_SMS_MESSAGE:
                    // This text has {0}, {1} and {2} placeholders that the caller must supply.
                    return "While saving message {0} from {1}:{2} \r\nThe message database is currently set to an MS Access database.Migrating to an MS SQL or MySQL database may increase performance and stability.";
                case SMSBulkErrors.SMSbulk_NO_DELIMITER_SELECTED:
                    return "Please select a delimiter and a text qualifier to continue.";
                case SMSBulkErrors.SMSbulk_SMS_QUESTION_CONTINUE_CREATING_MESSAGES:
                    // {0} is the number of messages about to be created; the email question below
                    // uses the same placeholder.
                    return "{0} SMS message(s) will be created now. Are you sure?";
                case SMSBulkErrors.SMSbulk_EMAIL_QUESTION_CONTINUE_CREATING_MESSAGES:
                    return "{0} E-mail message(s) will be created now. Are you sure?";
                case SMSBulkErrors.SMSbulk_NO_RECORDS_FOUND_IN_DATASOURCE:
                    return "No records were found in the specified datasource.";
                case SMSBulkErrors.SMSbulk_NO_RECORDS_SELECTED:
                    return "No records were selected, please select at least 1 record.";
                case SMSBulkErrors.SMSbulk_FILL_IN_ALL_REQUIRED_FIELDS:
                    return "Please fill in all the required fields.";
                case SMSBulkErrors.SMSbulk_FAILED_EXECUTE_MYSQL_QUERY:
                    return "Syntax error was found in the MYSQL query.";
                case SMSBulkErrors.SMSbulk_NO_RECORDS_LEFT_AFTER_PARSING:
                    return "The was no datafound in the specified \"Reciepient:\" datafield.";
                case SMSBulkErrors.SMSbulk_NO_SMS_CHANNELS_AVAILABLE:
                    return "There are no SMS channels available.";
                case SMSBulkErrors.SMSbulk_NO_EMAIL_CHANNELS_AVAILABLE:
                    return "There are no E-Mail channels available.";
                case SMSBulkErrors.SMSbulk_WARNING_UNICODE_DETECTED:
                    // The text ends with a yes/no question, so it is meant to be shown as a
                    // confirmation and not as an error.
                    return "This message contains Unicode characters but the 'Character set' was set to 'Channel default'. To send messages with Unicode characters the 'Character set' should be set to 'Unicode'. \r\n\r\nAre you sure you want to send this message using the 'Channel default' character set?";
                case SMSBulkErrors.SMSbulk_INVALID_HEX_DATA:
                    return "Invalid Data Body. Hexadecimal format is required, e.g.: FF C0 B2.";
                case SMSBulkErrors.SMSbulk_FAILED_EXECUTE_GENERICDATABASE_QUERY:
                    return "Syntax error was found in the Generic database query.";
                case SMSBulkErrors.SMSbulk_FAILED_OPEN_GENERICDATABASE_CONNECTION:
                    return "Failed to open the Generic database connection.";
                case SMSbulk_FAILED_PARSE_CSV:
                    // The caller fills in the zero-based record index and field index.
                    return "Unable to parse CSV file, please check the CSV file at Row[{0}], Field[{1}]";
                default:
                    // Any failure from the COM lookup, including a null objMessageDB, gives the
                    // reinstall message.
                    try
                    {
                        // Every positive constant below has its own case, so only other codes
                        // reach this call, including 0 and the three negative codes.
                        strMessage = objMessageDB.GetErrorDescription(iErrorCode);
                    }
                    catch { strMessage = "A required class of the SMS Messaging Server failed to load. Reinstalling the SMS Messaging Server may solve this problem."; }
                    // Whatever text the COM lookup returns is passed on unchanged.
                    return strMessage;
            }
        }

        #region Constants
        /// <summary>
        /// The negative codes are outside the 50001 and above error range, so they cannot clash
        /// with it.
        /// </summary>
        public const int SMSBulk_ERROR_ALREADY_DEFINED = -102;

        /// <summary>
        /// These three are outcomes rather than errors, and none has a case in the switch, so
        /// asking for their text goes to the COM lookup.
        /// </summary>
        public const int SMSBulk_EXIT_APPLICATION = -101;
        public const int SMSBulk_CANCEL = -100;
        public const int SMSBulk_SUCCEESS = 0;

        // Global/Shared Errors
        public const int SMSBulk_FAILED_CREATE_LOGFILE = 50001;
        /// <summary>
        /// Case labels must be distinct constants, so two codes with the same value that both have
        /// cases will not compile; give each new code its own value.
        /// </summary>
        public const int SMSBulk_FAILED_READ_TEXTFILE = 50002;
        public const int SMSBulk_FAILED_CREATE_SCHEMAINI = 50003;
        public const int SMSBulk_FAILED_DELETE_SCHEMAINI = 50004;

        //Excel
        public const int SMSbulk_Invalid_EXCEL_EXTENSION = 50005;
        public const int SMSbulk_FAILED_OPEN_EXCEL_CONNECTION = 50006;
        public const int SMSBulk_FAILED_GET_EXCEL_SHEETS = 50007;
        public const int SMSbulk_FAILED_EXECUTE_EXCEL_QUERY = 50008;

        //MSSQL
        public const int SMSbulk_FAILED_EXECUTE_MSSQL_QUERY = 50009;
        public const int SMSbulk_FAILED_EXECUTE_MSSQL_SCHEMA = 50010;

        //ACCESS
        public const int SMSbulk_FAILED_OPEN_ACCESS_CONNECTION = 50011;
        public const int SMSbulk_FAILED_EXECUTE_ACCESS_QUERY = 50012;

        //OPEN / INIT CONNECTIONS
        public const int SMSbulk_FAILED_OPEN_MSSQL_CONNECTION = 50013;
        public const int SMSbulk_FAILED_OPEN_MYSQL_CONNECTION = 50014;

        //MYSQL
        public const int SMSbulk_FAILED_RETRIEVE_MYSQL_DATABASE_LIST = 50015;
        public const int SMSbulk_FAILED_RETRIEVE_MYSQL_TABLE_LIST = 50016;

        //CSV
        public const int SMSbulk_TEXTFILE_NOTFOUND = 50017;

        //GENERAL
        public const int SMSbulk_SMSMESSAGINGSERVER_CLASS_FAILED_INITIALIZE = 15002;
        
        //Access
        public const int SMSbulk_FAILED_ACCESS_PASSWORD = 50019;
        public const int SMSbulk_FAILED_RETRIEVE_ACCESS_SCHEMA = 50020;

        //LDAP
        public const int SMSbulk_FAILED_QUERY_LDAP = 50021;

        //Create message error
        public const int SMSbulk_FAILED_CREATE_SMS_MESSAGE = 50022;

        //CSV
        public const int SMSbulk_FILL_IN_ALL_REQUIRED_FIELDS = 50027;
        public const int SMSbulk_FAILED_EXECUTE_MYSQL_QUERY = 50028;
        /// <summary>
        /// Values are not declared in numeric order, since 50023 follows 50028, so scan the whole
        /// list before choosing a new value.
        /// </summary>
        public const int SMSbulk_NO_DELIMITER_SELECTED = 50023;

        //Warnings
        public const int SMSbulk_WARNING_UNICODE_DETECTED = 50024;

        //Wizard
        public const int SMSbulk_NO_RECORDS_FOUND_IN_DATASOURCE = 50025;
        public const int SMSbulk_NO_RECORDS_SELECTED = 50026;
        /// <summary>
        /// Returned when none of the data is left in the recipient field after parsing, which
        /// differs from 50025, where the source itself has no records.
        /// </summary>
        public const int SMSbulk_NO_RECORDS_LEFT_AFTER_PARSING = 50029;
        public const int SMSbulk_NO_EMAIL_CHANNELS_AVAILABLE = 50030;
        public const int SMSbulk_NO_SMS_CHANNELS_AVAILABLE = 50031;

        //INVALIDDATA
        public const int SMSbulk_INVALID_HEX_DATA = 50032;

        //GENERICDATABASE
        public const int SMSbulk_FAILED_OPEN_GENERICDATABASE_CONNECTION = 50033;
        public const int SMSbulk_FAILED_EXECUTE_GENERICDATABASE_QUERY = 50034;

        //CSV
        public const int SMSbulk_FAILED_PARSE_CSV = 50035;

        // Information messages
        public const int SMSbulk_SMS_QUESTION_CONTINUE_CREATING_MESSAGES = 50100;
        public const int SMSbulk_EMAIL_QUESTION_CONTINUE_CREATING_MESSAGES = 50101;

        #endregion
        #region Private Var
        /// <summary>
        /// Assigned only in the static constructor, and null when the COM class could not be
        /// created.
        /// </summary>
        static IXMessageDB objMessageDB;
        #endregion
    }
}
