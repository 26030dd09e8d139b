/*
 * Reads tables from an OLE DB source named by a connection string. InitGenericDatabaseConnection
 * must run first: it creates the connection and adapter kept in fields, then opens and closes the
 * connection once as a test. GetAllRecords and GetTop5Records build a SELECT for one table and
 * fill a new DataTable, and CheckConnection repeats the open/close test. Each method returns 0 on
 * success, or an SMSBulkErrors code with the exception message placed in the ref string.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace WelmeTro.Core
{
    public class GenericDatabase
    {
        public GenericDatabase()
        {
            Logger.WriteLine(">> GenericDatabase");
            Logger.WriteLine("<< GenericDatabase");

        }

        /// <summary>
        /// The connection is closed again right after the test and is not kept open between calls.
        /// </summary>
        public int InitGenericDatabaseConnection(ref string strExceptionMessage, string strConnectionString)
        {
            Logger.WriteLine(">> GenericDatabase::InitGenericDatabaseConnection");
            int nResult = -1;
            try
            {
                m_objOleDbConnection = new OleDbConnection(strConnectionString);
                m_objOleDbAdapter = new OleDbDataAdapter();

                m_objOleDbConnection.Open();
                m_objOleDbConnection.Close();

                nResult = 0;
            }
            catch (Exception ex) { strExceptionMessage = ex.Message; nResult = SMSBulkErrors.SMSbulk_FAILED_OPEN_GENERICDATABASE_CONNECTION; }

            Logger.WriteLine(string.Format("<< GenericDatabase::InitGenericDatabaseConnection, result:{0}", nResult));
            return nResult;
        }

        /// <summary>
        /// dtResult is replaced with a new table, so the caller's earlier table is left untouched.
        /// The command is built outside the try block, so calling this before a successful
        /// InitGenericDatabaseConnection throws instead of returning a code.
        /// </summary>
        public int GetAllRecords(ref string strExceptionMessage, ref DataTable dtResult, string strTable)
        {
            Logger.WriteLine(">> GenericDatabase::ExecuteAccessQuery");

            int nResult = -1;
            dtResult = new DataTable();

            // The table name is one bracketed identifier, its closing brackets doubled. The adapter
            // opens and closes the connection itself during Fill.
            m_objOleDbCommand = new OleDbCommand(string.Format("SELECT * FROM [{0}]", strTable.Replace("]", "]]")), m_objOleDbConnection);
            m_objOleDbAdapter.SelectCommand = m_objOleDbCommand;

            try
            {
                // Fill opens the closed connection, runs the query and closes it again.
                m_objOleDbAdapter.Fill(dtResult);
                nResult = 0;
            }
            catch (Exception ex) { strExceptionMessage = ex.Message; nResult = SMSBulkErrors.SMSbulk_FAILED_EXECUTE_GENERICDATABASE_QUERY; }

            Logger.WriteLine(string.Format("<< GenericDatabase::ExecuteAccessQuery, result:{0}", nResult));
            return nResult;
        }

        /// <summary>
        /// Works like GetAllRecords with a TOP 5 clause. Providers that do not accept TOP make Fill
        /// throw, which is returned as the query error code.
        /// </summary>
        public int GetTop5Records(ref string strExceptionMessage, ref DataTable dtResult, string strTable)
        {
            Logger.WriteLine(">> GenericDatabase::ExecuteAccessQuery");

            int nResult = -1;
            dtResult = new DataTable();

            // Brackets are escaped as in GetAllRecords. For example, the table Sheet]1 gives
            // SELECT TOP 5 * FROM [Sheet]]1].
            m_objOleDbCommand = new OleDbCommand(string.Format("SELECT TOP 5 * FROM [{0}]", strTable.Replace("]", "]]")), m_objOleDbConnection);
            m_objOleDbAdapter.SelectCommand = m_objOleDbCommand;

            try
            {
                m_objOleDbAdapter.Fill(dtResult);
                nResult = 0;
            }
            catch (Exception ex) { strExceptionMessage = ex.Message; nResult = SMSBulkErrors.SMSbulk_FAILED_EXECUTE_GENERICDATABASE_QUERY; }

            Logger.WriteLine(string.Format("<< GenericDatabase::ExecuteAccessQuery, result:{0}", nResult));
            return nResult;
        }

        /// <summary>
        /// Tests the same connection object, and so the same connection string, that
        /// InitGenericDatabaseConnection created.
        /// </summary>
        public int CheckConnection(ref string strExceptionMessage)
        {
            Logger.WriteLine(">> GenericDatabase:CheckConnection");
            int nResult = -1;
            try
            {
                m_objOleDbConnection.Open();
                m_objOleDbConnection.Close();

                nResult = 0;
            }
            catch (Exception ex) { strExceptionMessage = ex.Message; nResult = SMSBulkErrors.SMSbulk_FAILED_OPEN_GENERICDATABASE_CONNECTION; }
            Logger.WriteLine(string.Format("<< GenericDatabase:CheckConnection, result:{0}", nResult));
            return nResult;
        }       

        #region Var
        /// <summary>
        /// Set by InitGenericDatabaseConnection; the command field below is replaced on every
        /// query.
        /// </summary>
        OleDbConnection m_objOleDbConnection;
        OleDbDataAdapter m_objOleDbAdapter;
        OleDbCommand m_objOleDbCommand;
        #endregion
    }

}
