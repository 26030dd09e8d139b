/*
 * Wraps one Microsoft Access database reached through OleDb. The int-returning methods report 0 on
 * success or a BulkWizardReturnValues code, and pass the exception text back by ref.
 * InitAccessConnection must run first: it builds the connection for the file and also creates the
 * data adapter that ExecuteAccessQuery later reuses. ChangePassword swaps in a new connection that
 * carries the password. CheckConnection, GetTablesAccess and ExecuteAccessQuery all read that one
 * shared connection field. Connections are opened only briefly and closed again, so no connection
 * stays open between calls.
 */
using System;

using System.Data.OleDb;
using System.IO;
using System.Data;

namespace WelmeTro.Core
{
    public class Access
    {
        #region members

        /// <summary>
        /// Shared by every method; it is replaced by InitAccessConnection and, for .accdb or .mdb
        /// files, by ChangePassword.
        /// </summary>
        OleDbConnection m_objOleDbAccessConnection;
        /// <summary>
        /// Created only in InitAccessConnection, so ExecuteAccessQuery needs that call to have
        /// happened first.
        /// </summary>
        OleDbDataAdapter m_objOleDbAccessAdapter;
        OleDbCommand m_objOleDbAccessCommand;

        /// <summary>
        /// Holds the last password given to ChangePassword; it is stored even when the extension
        /// there matches neither branch.
        /// </summary>
        public string m_strPassword = string.Empty;

        #endregion

        #region constructor, destructor
        public Access()
        {
            Logger.WriteLine(">> Access");
            Logger.WriteLine("<< Access");
        }
        #endregion

        #region public methods

        /// <summary>
        /// Returns 0 when the file can be opened. The connection string here carries no password,
        /// so a protected database fails, and its password error code is reported separately from
        /// other connection failures.
        /// </summary>
        public int InitAccessConnection(ref string strExceptionMessage, string strDatabase)
        {
            Logger.WriteLine(">> Access::InitAccessConnection");
            
            int nStatus = -1;
            m_objOleDbAccessAdapter = new OleDbDataAdapter();

            string strExtension = Path.GetExtension(strDatabase);

            // The extension test is case-sensitive: only ".accdb" picks the ACE provider, while
            // any other extension, ".ACCDB" and ".mdb" included, gets Jet 4.0.
            if (strExtension == ".accdb")
                m_objOleDbAccessConnection = new OleDbConnection(string.Format(@"Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0}; Persist Security Info=False;", strDatabase)); 
            else
                m_objOleDbAccessConnection = new OleDbConnection(string.Format(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};", strDatabase));

            try
            {
                // Opening and closing at once only proves that the file and provider work; the
                // connection is left closed for later calls.
                m_objOleDbAccessConnection.Open();
                m_objOleDbAccessConnection.Close();
                nStatus = 0;
            }
            catch (OleDbException oleExc)
            {
                strExceptionMessage = oleExc.Message;

                // Only the password error code counts as an authentication failure; every other
                // OleDb error is a plain connection failure.
                if (oleExc.ErrorCode == Constants.nErrorCodePassword)
                    nStatus = BulkWizardReturnValues.DatasourceAccessAuthenticationFailed.GetHashCode();
                else
                    nStatus = BulkWizardReturnValues.DatasourceAccessConnectionFailed.GetHashCode();
            }
            catch (InvalidOperationException invExc)
            {
                strExceptionMessage = invExc.Message;
                nStatus = BulkWizardReturnValues.DatasourceAccessConnectionFailed.GetHashCode();
            }
            catch (Exception exc)
            {
                strExceptionMessage = exc.Message;
                nStatus = BulkWizardReturnValues.DatasourceAccessConnectionFailed.GetHashCode();
            }
            Logger.WriteLine(string.Format("<< Access::InitAccessConnection, result:{0}", nStatus));
            return nStatus;
        }

        /// <summary>
        /// Reads every row of one table into a new DataTable. The name goes in square brackets with
        /// each ']' doubled, so a name like a]b becomes [a]]b] and cannot close the bracket early.
        /// </summary>
        public int ExecuteAccessQuery(ref string strExceptionMessage, ref DataTable dtResult, string strTable)
        {
            Logger.WriteLine(string.Format(">> Access::ExecuteAccessQuery"));
           
            int nStatus = -1;
            dtResult = new DataTable();
            
            m_objOleDbAccessCommand = new OleDbCommand(string.Format("SELECT * FROM [{0}]", strTable == null ? null : strTable.Replace("]", "]]")), m_objOleDbAccessConnection);
            m_objOleDbAccessAdapter.SelectCommand = m_objOleDbAccessCommand;

            try
            {
                // Fill opens the closed connection itself and closes it again afterwards, so no
                // explicit Open is needed here.
                m_objOleDbAccessAdapter.Fill(dtResult);
                nStatus = 0;
            }
            catch (Exception exc)
            {
                strExceptionMessage = exc.Message;
                nStatus = BulkWizardReturnValues.DatasourceAccessRecordRetrieveError.GetHashCode();
            }
            
            Logger.WriteLine(string.Format("<< Access::ExecuteAccessQuery, result:{0}", nStatus));
            return nStatus;
        }


        /// <summary>
        /// Lists the user tables as the provider's schema table; the caller's DataTable is replaced
        /// by the one the provider returns.
        /// </summary>
        public int GetTablesAccess(ref string strExceptionMessage, ref DataTable dtResult)
        {
            Logger.WriteLine(string.Format(">> Access:GetTablesAccess"));
            int nStatus = -1;
            dtResult = new DataTable();

            try
            {
                // The schema call needs an open connection, unlike Fill, so the connection is
                // opened and closed around it.
                m_objOleDbAccessConnection.Open();
                // The restriction array follows the Tables schema order (catalog, schema, table
                // name, table type). Only the type is set, so "TABLE" keeps ordinary tables and
                // leaves out views and system tables.
                dtResult = m_objOleDbAccessConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                m_objOleDbAccessConnection.Close();
                nStatus = 0;

            }
            catch (Exception exc)
            {
                strExceptionMessage = exc.Message;
                nStatus = BulkWizardReturnValues.DatasourceAccessTablesRetrieveError.GetHashCode();
            }
            
            Logger.WriteLine(string.Format("<< Access:GetTablesAccess, result:{0}", nStatus));
            return nStatus;
        }

        /// <summary>
        /// Rebuilds the connection with the password in Jet OLEDB:Database Password. Unlike
        /// InitAccessConnection, this makes a Jet connection only for ".mdb"; any other extension
        /// leaves the current connection as it was.
        /// </summary>
        public void ChangePassword(string strPassword, string strDatabase)
        {
            Logger.WriteLine(string.Format(">> Access:ChangePassword"));

            m_strPassword = strPassword;

            string strExtension = Path.GetExtension(strDatabase);

            if (strExtension == ".accdb")
                m_objOleDbAccessConnection = new OleDbConnection(string.Format(@"Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Jet OLEDB:Database Password={1};", strDatabase, strPassword));
            else if (strExtension == ".mdb")
                m_objOleDbAccessConnection = new OleDbConnection(string.Format(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Jet OLEDB:Database Password={1};", strDatabase, strPassword));

            Logger.WriteLine(string.Format("<< Access:ChangePassword"));
        }

        /// <summary>
        /// Retests whichever connection is current, mapping errors the same way as
        /// InitAccessConnection but through a single catch.
        /// </summary>
        public int CheckConnection(ref string strExceptionMessage)
        {
            int nResult = -1;
            Logger.WriteLine(">> Access:CheckConnection");
            

            try
            {
                m_objOleDbAccessConnection.Open();
                m_objOleDbAccessConnection.Close();
                nResult = 0;

            }
            catch (Exception exc)
            {
                strExceptionMessage = exc.Message;
                // The as-cast yields null for exceptions that are not OleDb ones, which then fall
                // to the general connection-failure code.
                OleDbException oleDbException = exc as OleDbException;
                if (oleDbException != null && oleDbException.ErrorCode == Constants.nErrorCodePassword)
                    nResult = BulkWizardReturnValues.DatasourceAccessAuthenticationFailed.GetHashCode();
                else
                    nResult = BulkWizardReturnValues.DatasourceAccessConnectionFailed.GetHashCode();
            }
            
            Logger.WriteLine(string.Format("<< Access:CheckConnection, result:{0}", nResult));
            return nResult;
        }
        #endregion
    }
}
