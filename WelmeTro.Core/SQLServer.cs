/*
 * Each of the three methods takes its server and credentials as arguments and builds a new
 * connection. It fills the caller's DataTable with one query's rows and returns 0, or an error
 * code from BulkWizardReturnValues with the exception text copied to strExceptionMessage. The
 * member fields are overwritten on every call, so no call depends on an earlier one. Only
 * GetDatabasesSQL opens and closes the connection itself; the other two leave that to the adapter.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace WelmeTro.Core
{
    /// <summary>
    /// Loads databases, tables and rows from a SQL server. Every call builds a new connection from
    /// the values passed in.
    /// </summary>
    public class SQLServer
    {
        #region members

        /// <summary>
        /// Reassigned by each method, so these hold only the objects of the most recent call and
        /// carry nothing from one call to the next.
        /// </summary>
        SqlConnection m_objSqlConnection;
        SqlCommand m_objSqlCommand;
        SqlDataAdapter m_objSqlAdapter;

        #endregion

        #region constructor, destructor
        /// <summary>
        /// Only logs; no connection exists until one of the methods runs.
        /// </summary>
        public SQLServer()
        {
            Logger.WriteLine(">> SQLServer");
            Logger.WriteLine("<< SQLServer, result:0");
        }
        #endregion

        #region public methods
        public int GetDatabasesSQL(string strServer, string strUsername, string strPassword, ref DataTable dtResult, ref string strExceptionMessage, bool bWindowsAuthentication)
        {
            Logger.WriteLine(">> SQLServer::GetDatabasesSQL");
            int nResult = -1;

            // The bool becomes "True" or "False". With True, the user name and password are
            // ignored and Windows authentication is used.
            m_objSqlConnection = new SqlConnection(string.Format("user id={0};password={1};server={2};Trusted_Connection={3};", strUsername, strPassword, strServer, bWindowsAuthentication));

            // Opening separately lets a failed connect return DatasourceMSSQLConnectionFailed
            // instead of a retrieve error. The early return skips Close because nothing was
            // opened.
            try
            {
                m_objSqlConnection.Open();
            }
            catch (Exception exc)
            {
                strExceptionMessage = exc.Message;
                nResult = BulkWizardReturnValues.DatasourceMSSQLConnectionFailed.GetHashCode();
                Logger.WriteLine(string.Format("<< SQLServer::GetDatabasesSQL, result:{0}", nResult));
                return nResult;
            }

            try
            {
                SqlCommand objCommand = new SqlCommand();
                // The result table gets a single column, name, with one row per database the
                // server lists.
                objCommand.CommandText = "SELECT name FROM master..sysdatabases";
                objCommand.Connection = m_objSqlConnection;

                m_objSqlAdapter = new SqlDataAdapter(objCommand);
                // Fill appends to dtResult, so rows already in the caller's table stay. A null
                // table throws and is reported as a retrieve error.
                m_objSqlAdapter.Fill(dtResult);

                nResult = 0;
            }
            catch (Exception exc)
            {
                strExceptionMessage = exc.Message;
                nResult = BulkWizardReturnValues.DatasourceMSSQLDatabasesRetrieveError.GetHashCode();
            }
            // Reached after success and after a failed query, because the catch above does not
            // return, so the opened connection is closed in both cases.
            m_objSqlConnection.Close();

            Logger.WriteLine(string.Format("<< SQLServer::GetDatabasesSQL, result:{0}", nResult));
            return nResult;
        }

        public int GetTablesDatabaseSQL(string strServer, string strUsername, string strPassword, string strDatabase, ref DataTable dtResult, ref string strExceptionMessage, bool bWindowsAuthentication)
        {
            Logger.WriteLine(">> SQLServer::GetTablesDatabaseSQL");
            
            int nResult = -1;

            try
            {
                // Fill opens and closes the connection itself, so connection errors are reported
                // as a database retrieve error.
                m_objSqlConnection = new SqlConnection(string.Format("Data Source={0}; Initial Catalog={1}; User Id={2}; Password={3};Trusted_Connection={4};", strServer, strDatabase, strUsername, strPassword, bWindowsAuthentication));

                m_objSqlCommand = new SqlCommand();
                // Also lists views, because the query does not filter on TABLE_TYPE.
                m_objSqlCommand.CommandText = "SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES";
                m_objSqlCommand.Connection = m_objSqlConnection;

                m_objSqlAdapter = new SqlDataAdapter(m_objSqlCommand);
                // As above, Fill appends to dtResult rather than replacing its rows.
                m_objSqlAdapter.Fill(dtResult);
                nResult = 0;
            }
            catch (Exception exc)
            {
                strExceptionMessage = exc.Message;
                // This is the same code the database list uses on failure, so the code alone does
                // not tell which of the two methods failed.
                nResult = BulkWizardReturnValues.DatasourceMSSQLDatabasesRetrieveError.GetHashCode();
            }


            Logger.WriteLine(string.Format("<< SQLServer::GetTablesDatabaseSQL, result:{0}", nResult));
            return nResult;
        }

        /// <summary>
        /// strTable is read as a single identifier: "dbo.Users" becomes [dbo.Users], one name
        /// containing a dot rather than schema dbo and table Users, and "a]b" becomes [a]]b].
        /// </summary>
        public int GetRecordsTableSQL(string strServer, string strUsername, string strPassword, string strDatabase, string strTable, ref DataTable dtResult, ref string strExceptionMessage, bool bWindowsAuthentication)
        {
            Logger.WriteLine(">> SQLServer::GetRecordsTableSQL");
            int nResult = -1;

            try
            {
                m_objSqlConnection = new SqlConnection(string.Format("Data Source={0}; Initial Catalog={1}; User Id={2}; Password={3};Trusted_Connection={4};", strServer, strDatabase, strUsername, strPassword, bWindowsAuthentication));
                
		        m_objSqlCommand = new SqlCommand();
                // Closing bracket characters are doubled so the table name stays a single
                // bracketed identifier. A null table name throws and is reported as a record
                // retrieve error.
                m_objSqlCommand.CommandText = "SELECT * FROM [" + strTable.Replace("]", "]]") + "]";
                m_objSqlCommand.Connection = m_objSqlConnection;
                
                m_objSqlAdapter = new SqlDataAdapter(m_objSqlCommand);
                m_objSqlAdapter.Fill(dtResult);

                nResult = 0;
            }
            catch (Exception exc)
            {
                strExceptionMessage = exc.Message;
                // Unlike the two methods above, a failure here has its own record retrieve code.
                nResult = BulkWizardReturnValues.DatasourceMSSQLRecordRetrieveError.GetHashCode();
            }

            Logger.WriteLine(string.Format("<< SQLServer::GetRecordsTableSQL, result:{0}", nResult)); 
            return nResult; 
        }
        #endregion
    }
}
