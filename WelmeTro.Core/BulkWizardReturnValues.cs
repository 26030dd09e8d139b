namespace WelmeTro.Core
{
    /// <summary>
    /// Result codes of the data source and log classes. Each value is the SMSBulkErrors code whose
    /// text describes it, so GetHashCode() can go straight to SMSBulkErrors.GetErrorMessage.
    /// </summary>
    public enum BulkWizardReturnValues
    {
        LogFileCreateFailed = SMSBulkErrors.SMSBulk_FAILED_CREATE_LOGFILE,
        LogFlePathNotFoundInRegistry = SMSBulkErrors.SMSbulk_SMSMESSAGINGSERVER_CLASS_FAILED_INITIALIZE,

        ExcelConnectionFailed = SMSBulkErrors.SMSbulk_FAILED_OPEN_EXCEL_CONNECTION,
        DatasourceExcelTablesRetrieveError = SMSBulkErrors.SMSBulk_FAILED_GET_EXCEL_SHEETS,
        DatasourceExcelRecordRetrieveError = SMSBulkErrors.SMSbulk_FAILED_EXECUTE_EXCEL_QUERY,

        DatasourceAccessConnectionFailed = SMSBulkErrors.SMSbulk_FAILED_OPEN_ACCESS_CONNECTION,
        DatasourceAccessAuthenticationFailed = SMSBulkErrors.SMSbulk_FAILED_ACCESS_PASSWORD,
        DatasourceAccessTablesRetrieveError = SMSBulkErrors.SMSbulk_FAILED_RETRIEVE_ACCESS_SCHEMA,
        DatasourceAccessRecordRetrieveError = SMSBulkErrors.SMSbulk_FAILED_EXECUTE_ACCESS_QUERY,

        DatasourceMSSQLConnectionFailed = SMSBulkErrors.SMSbulk_FAILED_OPEN_MSSQL_CONNECTION,
        DatasourceMSSQLDatabasesRetrieveError = SMSBulkErrors.SMSbulk_FAILED_EXECUTE_MSSQL_SCHEMA,
        DatasourceMSSQLRecordRetrieveError = SMSBulkErrors.SMSbulk_FAILED_EXECUTE_MSSQL_QUERY,

        DatasourceLDAPError = SMSBulkErrors.SMSbulk_FAILED_QUERY_LDAP,
    }
}
