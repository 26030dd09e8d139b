/*
 * Wraps the MySQL connector to list the databases on a server, list the tables of one database,
 * and read every row of one table into a DataTable supplied by the caller. Each public method puts
 * host, port, user, password and Constants.nConnectionTimeout into a connection string, runs one
 * command through a MySqlDataAdapter, and returns 0 or an SMSBulkErrors code, with the exception
 * text in strExceptionMessage. The connection, command and adapter fields are replaced on every
 * call, so the methods can be called in any order.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;

namespace WelmeTro.Core
{
    /// <summary>
    /// Lists MySQL databases and tables and reads table records. Each call builds a new connection
    /// from the parameters it is given.
    /// </summary>
    public class MySQL
    {
        /// <summary>
        /// Only logs; there is no state to set up, so the logged result is always 0.
        /// </summary>
        public MySQL()
        {
            Logger.WriteLine(">> MySQL");
            Logger.WriteLine(string.Format("<< MySQL, result:{0}", 0));
        }

        /// <summary>
        /// Opens the connection explicitly so that a connect failure
        /// (SMSbulk_FAILED_OPEN_MYSQL_CONNECTION) is reported separately from a listing failure.
        /// dtResult must be non-null, because Fill adds rows to it.
        /// </summary>
        public int GetDatabasesSQL(ref string strExceptionMessage, string strServer, string strUsername, string strPassword, ref DataTable dtResult, string strPort)
        {
            Logger.WriteLine(">> MySQL::GetDatabasesSQL");
            // Every path below assigns either 0 or an error code, so -1 is never returned.
            int nResult = -1;
            // Keeps the listing and the Close call from running when Open failed.
            bool bConnected = false;
            // The connection string has no database, since SHOW DATABASES does not need one. The
            // timeout is Constants.nConnectionTimeout, in seconds.
            m_objMySqlConnection = new MySqlConnection(string.Format("Host={0};Port={1};User={2};Password={3}; Connection Timeout = {4}",
                                                                      strServer,
                                                                      strPort,
                                                                      strUsername,
                                                                      strPassword,
                                                                      Constants.nConnectionTimeout));

            try
            {
                // Any exception here, such as a refused connection or bad credentials, is caught
                // and reported as a connect failure.
                m_objMySqlConnection.Open();
                bConnected = true;
            }
            catch (Exception ex) { strExceptionMessage = ex.Message; nResult = SMSBulkErrors.SMSbulk_FAILED_OPEN_MYSQL_CONNECTION; }

            if (bConnected)
            {
                try
                {
                    MySqlCommand cmd = new MySqlCommand();
                    // The server lists only the databases this user is allowed to see, in a single
                    // column named Database.
                    cmd.CommandText = "SHOW DATABASES";
                    cmd.Connection = m_objMySqlConnection;

                    m_objMySqlAdapter = new MySqlDataAdapter(cmd);
                    // Fill adds to any rows already in dtResult, so a table reused across calls
                    // keeps the earlier rows as well.
                    m_objMySqlAdapter.Fill(dtResult);

                    nResult = 0;
                }
                catch (Exception ex) { strExceptionMessage = ex.Message; nResult = SMSBulkErrors.SMSbulk_FAILED_RETRIEVE_MYSQL_DATABASE_LIST; }
                // The catch above does not return, so Close runs after both a successful and a
                // failed listing.
                m_objMySqlConnection.Close();
            }

            Logger.WriteLine(string.Format("<< MySQL::GetDatabasesSQL, result:{0}", nResult));
            return nResult;
        }

        /// <summary>
        /// Fill opens the connection itself, so a connect failure here is reported as
        /// SMSbulk_FAILED_RETRIEVE_MYSQL_TABLE_LIST.
        /// </summary>
        public int GetTablesDatabaseSQL(ref string strExceptionMessage, string strServer, string strUsername, string strPassword, string strDatabase, ref DataTable dtResult, string strPort)
        {
            Logger.WriteLine(">> MySQL::GetTablesDatabaseSQL");
            int nResult = -1;

            // One try covers building the connection, the command and the Fill, so every failure
            // here gets the same table-list code.
            try
            {
                m_objMySqlConnection = new MySqlConnection(string.Format("Host={0};Port={1};Database={2};User={3};Password={4};Connection Timeout = {5}",
                                                                         strServer,
                                                                         strPort,
                                                                         strDatabase,
                                                                         strUsername,
                                                                         strPassword,
                                                                         Constants.nConnectionTimeout));
                m_objMySqlCommand = new MySqlCommand();
                // The result is one column named after the database, Tables_in_ followed by the
                // database name, so callers should read it by position.
                m_objMySqlCommand.CommandText = "SHOW TABLES";
                m_objMySqlCommand.Connection = m_objMySqlConnection;

                m_objMySqlAdapter = new MySqlDataAdapter(m_objMySqlCommand);
                // The adapter opens the closed connection and closes it again when Fill ends, so
                // no explicit Open or Close is needed.
                m_objMySqlAdapter.Fill(dtResult);

                nResult = 0;
            }
            catch (Exception ex) { strExceptionMessage = ex.Message; nResult = SMSBulkErrors.SMSbulk_FAILED_RETRIEVE_MYSQL_TABLE_LIST; }

            Logger.WriteLine(string.Format("<< MySQL::GetTablesDatabaseSQL, result:{0}", nResult));
            return nResult;
        }

        /// <summary>
        /// Reads every row of strTable into dtResult; any failure, including a connect failure,
        /// returns SMSbulk_FAILED_EXECUTE_MYSQL_QUERY.
        /// </summary>
        public int GetRecordsTableSQL(ref string strExceptionMessage, string strServer, string strUsername, string strPassword, string strDatabase, string strTable, ref DataTable dtResult, string strPort)
        {
            Logger.WriteLine(">> MySQL::GetRecordsTableSQL");
            int nResult = -1;

            try
            {
                m_objMySqlConnection = new MySqlConnection(string.Format("Host={0};Port={1};Database={2};User={3};Password={4};Connection Timeout = {5}",
                                                                         strServer,
                                                                         strPort,
                                                                         strDatabase,
                                                                         strUsername,
                                                                         strPassword,
                                                                         Constants.nConnectionTimeout));
                m_objMySqlCommand = new MySqlCommand();
                // Doubling each backtick keeps a table name containing ` inside one quoted
                // identifier. For example, a`b becomes `a``b`.
                m_objMySqlCommand.CommandText = string.Format("SELECT * FROM `{0}`", strTable.Replace("`", "``"));
                m_objMySqlCommand.Connection = m_objMySqlConnection;

                m_objMySqlAdapter = new MySqlDataAdapter(m_objMySqlCommand);
                // Column names and types in dtResult come from the table as the server describes
                // it.
                m_objMySqlAdapter.Fill(dtResult);

                nResult = 0;
            }
            catch (Exception ex) { strExceptionMessage = ex.Message; nResult = SMSBulkErrors.SMSbulk_FAILED_EXECUTE_MYSQL_QUERY; }

            Logger.WriteLine(string.Format("<< MySQL::GetRecordsTableSQL, result:{0}", nResult));
            return nResult;
        }

        /// <summary>
        /// These fields only hold the objects of the most recent call and are overwritten by each
        /// method.
        /// </summary>
        private MySqlConnection m_objMySqlConnection;
        private MySqlCommand m_objMySqlCommand;
        private MySqlDataAdapter m_objMySqlAdapter;
    }
}
