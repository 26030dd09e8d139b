/*
 * Reads worksheets of an Excel workbook through OleDb. The constructor picks the Jet provider for
 * .xls or ACE for .xlsx and passes the header flag as HDR. It opens the connection once as a test
 * and, on success, creates the command and adapter that every query shares; it then closes the
 * connection. GetRecordsFromExcel, GetTop5RecordsFromExcel and GetExcelColumnnames each build a
 * SELECT on a bracketed sheet name and run it through ExecuteExcelQuery, whose adapter opens and
 * closes the connection by itself. GetExcelSheets reads the schema directly, so the caller opens
 * the connection with OpenExcelConnection before it and closes it with CloseExcelConnection after.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;

namespace WelmeTro.Core
{
    public class Excel
    {
        #region members

        /// <summary>
        /// Stays null when the extension is neither .xls nor .xlsx, which is why
        /// CloseExcelConnection checks for null.
        /// </summary>
        private OleDbConnection m_objOleDbExcelConnection = null;
        private OleDbDataAdapter m_objOleDbExcelAdapter = null;
        /// <summary>
        /// The command and adapter exist only if the constructor's test open succeeded; every query
        /// method relies on them.
        /// </summary>
        private OleDbCommand m_objOleDbExcelCommand = null;

        #endregion

        #region constructor, destructor

        /// <summary>
        /// nResult ends as 0, the invalid-extension code or OpenExcelConnection's failure code. For
        /// example, "data.XLSX" lowercases to ".xlsx" and gets the ACE provider, with HDR=YES when
        /// bFirstRecordIsHeader is true.
        /// </summary>
        public Excel(string strFile, bool bFirstRecordIsHeader, ref int nResult, ref string strExceptionMessage)
        {
            Logger.WriteLine(">> Excel");

            nResult = -1;

            string strExtension = Path.GetExtension(strFile).ToLowerInvariant();
            string strFirstRecordIsHeader = string.Empty;
            bool bValidExtension = true;
            
            if (bFirstRecordIsHeader) strFirstRecordIsHeader = "YES"; else strFirstRecordIsHeader = "NO";

            // The extension is compared in lower case, so ".XLS" is a workbook too.
            // IMEX=1 in both connection strings makes columns with mixed types be read as text.
            if (strExtension == ".xls")
                m_objOleDbExcelConnection = new OleDbConnection(string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Extended Properties='Excel 8.0;HDR={1};IMEX=1'", strFile, strFirstRecordIsHeader));
            else if (strExtension == ".xlsx")
                m_objOleDbExcelConnection = new OleDbConnection(string.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Extended Properties='Excel 12.0 Xml;HDR={1};IMEX=1';", strFile, strFirstRecordIsHeader));
            else
            {
	            nResult = SMSBulkErrors.SMSbulk_Invalid_EXCEL_EXTENSION; // data file not a valid Excel file
	            bValidExtension = false;
            }

            // The short-circuit skips the open once the extension is rejected, so the extension
            // error stays in nResult instead of being overwritten.
            if (bValidExtension && (nResult = OpenExcelConnection(ref strExceptionMessage)) == 0)
            {
                m_objOleDbExcelCommand = new OleDbCommand();
                m_objOleDbExcelAdapter = new OleDbDataAdapter();

                m_objOleDbExcelCommand.Connection = m_objOleDbExcelConnection;
                nResult = 0;
            }

            // Runs on every path, so the constructor always returns with no open connection.
            CloseExcelConnection();

            Logger.WriteLine(string.Format("<< Excel, result:{0}", nResult));
        }
        #endregion

        #region public methods

        /// <summary>
        /// Opens the shared connection and leaves it open, returning 0 or ExcelConnectionFailed;
        /// pair it with CloseExcelConnection.
        /// </summary>
        public int OpenExcelConnection(ref string strExceptionMessage)
        {
            Logger.WriteLine(string.Format(">> Excel::OpenExcelConnection"));
            
            try
            {
                this.m_objOleDbExcelConnection.Open();
                Logger.WriteLine(string.Format("<< Excel::OpenExcelConnection"));
                return 0;
            }
            catch (Exception exc)
            {
                strExceptionMessage = exc.Message;
                Logger.WriteLine(string.Format("<< Excel::OpenExcelConnection, result:{0}", BulkWizardReturnValues.ExcelConnectionFailed.GetHashCode()));
                return BulkWizardReturnValues.ExcelConnectionFailed.GetHashCode();
            }

        }

        public void CloseExcelConnection()
        {
            Logger.WriteLine(string.Format(">> Excel::CloseExcelConnection"));

            if (this.m_objOleDbExcelConnection != null) this.m_objOleDbExcelConnection.Close();
            Logger.WriteLine(string.Format("<< Excel::CloseExcelConnection, result:0"));
            
        }

        public int GetExcelSheets(ref List<string> lsSheets, ref string strExceptionMessage)
        {
            Logger.WriteLine(string.Format(">> Excel::GetExcelSheets"));

            lsSheets = new List<string>();
            try
            {
                // GetOleDbSchemaTable needs an open connection, unlike the adapter's Fill; with no
                // restrictions, every table the provider reports is listed.
                DataTable dtSchema = m_objOleDbExcelConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                foreach (DataRow sheet in dtSchema.Rows)
                {
                    lsSheets.Add(sheet["TABLE_NAME"].ToString());
                }

                Logger.WriteLine(string.Format("<< Excel::GetExcelSheets"));
                return 0;
            }
            catch (Exception exc)
            {
                strExceptionMessage = exc.Message;
                Logger.WriteLine(string.Format("<< Excel::GetExcelSheets, result:{0}", BulkWizardReturnValues.DatasourceExcelTablesRetrieveError.GetHashCode()));
                return BulkWizardReturnValues.DatasourceExcelTablesRetrieveError.GetHashCode();
            }
        }

        /// <summary>
        /// dtResult must be an existing table, because Fill adds rows to it rather than replacing
        /// it; passing a table that already holds rows appends to them. The command text is
        /// overwritten on each call, since all queries share one command.
        /// </summary>
        public int ExecuteExcelQuery(string strQuery, ref DataTable dtResult, ref string strExceptionMessage)
        {
            Logger.WriteLine(string.Format(">> Excel::ExecuteExcelQuery"));

            int nResult = -1;

            m_objOleDbExcelCommand.CommandText = strQuery;
            m_objOleDbExcelAdapter.SelectCommand = m_objOleDbExcelCommand;

            try
            {
                // Fill opens the closed connection for the query and closes it afterwards.
                m_objOleDbExcelAdapter.Fill(dtResult);
                nResult = 0;
            }
            catch (Exception exc)
            {
                strExceptionMessage = exc.Message;
                nResult = BulkWizardReturnValues.DatasourceExcelRecordRetrieveError.GetHashCode();
            }
            
            Logger.WriteLine(string.Format("<< Excel::ExecuteExcelQuery, result:{0}", nResult));
            return nResult;
        }

        /// <summary>
        /// With bRemoveDuplicates, DISTINCT keeps one copy of any rows that match in every column.
        /// </summary>
        public int GetRecordsFromExcel(ref DataTable dtRecords, string strSheet, Boolean bRemoveDuplicates, ref string strExceptionMessage)
        {
            Logger.WriteLine(string.Format(">> Excel::ExecuteExcelQuery"));

            String strQuery = string.Empty;

            if (bRemoveDuplicates)
            {
                // The sheet name goes inside the brackets exactly as given, so a name from
                // GetExcelSheets can be passed on unchanged.
                strQuery = string.Format("SELECT DISTINCT * FROM [{0}]", strSheet);
            }
            else
            {
                strQuery = string.Format("SELECT * FROM [{0}]", strSheet);
            }

            int nResult = ExecuteExcelQuery(strQuery, ref dtRecords, ref strExceptionMessage);

            Logger.WriteLine(string.Format("<< Excel::ExecuteExcelQuery, result:{0}", nResult));
            return nResult;
        }


        /// <summary>
        /// TOP 5 returns at most the first five data rows, and fewer if the sheet is shorter.
        /// </summary>
        public int GetTop5RecordsFromExcel(ref DataTable dtRecords, ref string strExceptionMessage, string strSheet)
        {
            Logger.WriteLine(string.Format(">> Excel::GetTop5RecordsFromExcel"));

            String strQuery = string.Empty;
            strQuery = string.Format("SELECT TOP 5 * FROM [{0}]", strSheet);

            int nResult = ExecuteExcelQuery(strQuery, ref dtRecords, ref strExceptionMessage);

            Logger.WriteLine(string.Format("<< Excel::GetTop5RecordsFromExcel, result:{0}", nResult));
            return nResult;
        }

        /// <summary>
        /// The list is not cleared, so columns are added to whatever it already holds. A failed
        /// query returns its error code.
        /// </summary>
        public int GetExcelColumnnames(ref List<string> lsDataColumns, string strSheet, ref string strExceptionMessage)
        {
            Logger.WriteLine(string.Format(">> Excel::GetExcelColumnnames"));

            int nResult = -1;

            // TOP 1 fetches a single row only so that the result carries the sheet's column names,
            // which follow the HDR setting chosen in the constructor.
            string strQuery = string.Format("SELECT TOP 1 * FROM [{0}]", strSheet);
            DataTable dtResult = new DataTable();

            if ((nResult = ExecuteExcelQuery(strQuery, ref dtResult, ref strExceptionMessage)) == 0)
            {
                foreach (DataColumn colItem in dtResult.Columns)
                {
                    // lsDataColumns must already exist, since this method only adds to it.
                    lsDataColumns.Add(colItem.ColumnName);
                }
            }

            Logger.WriteLine(string.Format("<< Excel::GetExcelColumnnames, result:{0}", nResult));
            return nResult;
        }
        #endregion
    }
}
