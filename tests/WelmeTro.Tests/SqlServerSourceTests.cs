using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using WelmeTro.Core;
using Xunit;

namespace WelmeTro.Tests
{
    /// <summary>The SQL Server stand-in on 127.0.0.1 (port SQLSERVER_STANDIN_PORT, else 14330): the one .ci/run starts, or one started here.</summary>
    public sealed class SqlServerStandIn : IDisposable
    {
        public readonly string Server;
        private readonly Process m_process;

        public SqlServerStandIn()
        {
            // The port comes from SQLSERVER_STANDIN_PORT when it is set, otherwise 14330.
            // int.Parse throws on a value that is not a number.
            int nPort = int.Parse(Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_PORT") ?? "14330");
            // "host,port" is SQL Server's form for an address with a port.
            Server = "127.0.0.1," + nPort;
            // If something is already listening, it is reused and m_process stays null, so Dispose
            // kills nothing.
            if (Listening(nPort))
                return;
            // The first SqlServerStandIn.exe found at any depth under stubs/SqlServer/bin is used.
            // First throws if there is none.
            string strExe = Directory.GetFiles(Path.Combine(TestStore.RepoRoot, "stubs", "SqlServer", "bin"), "SqlServerStandIn.exe", SearchOption.AllDirectories).First();
            m_process = Process.Start(new ProcessStartInfo("mono", "\"" + strExe + "\" " + nPort) { UseShellExecute = false });
            // Polls up to 100 times, 200 ms apart, so about 20 seconds. If the port never opens,
            // the constructor returns anyway and the tests fail on connect.
            for (int i = 0; i < 100 && !Listening(nPort); i++)
                Thread.Sleep(200);
        }

        private static bool Listening(int nPort)
        {
            // The port counts as listening only if a TCP connection to it succeeds.
            try { using (new TcpClient("127.0.0.1", nPort)) return true; }
            catch (SocketException) { return false; }
        }

        public void Dispose()
        {
            // Only a process this fixture started, and that is still running, gets killed.
            if (m_process != null && !m_process.HasExited)
                m_process.Kill();
        }
    }

    /// <summary>The MS SQL Server data source: the core SQLServer class as MSSQLTab calls it, with a SQL login, against the stand-in.</summary>
    public class SqlServerSourceTests : IClassFixture<SqlServerStandIn>
    {
        private readonly string m_strServer;

        /// <summary>
        /// Through IClassFixture, xUnit builds one SqlServerStandIn for all tests in this class and
        /// passes it in here.
        /// </summary>
        public SqlServerSourceTests(SqlServerStandIn standIn)
        {
            m_strServer = standIn.Server;
        }

        [Fact]
        public void SqlLoginListsDatabasesAndTablesAndLoadsTheRows()
        {
            var objSQL = new SQLServer();
            string strError = string.Empty;
            DataTable dtDatabases = new DataTable(), dtTables = new DataTable(), dtRecords = new DataTable();

            Assert.Equal(0, objSQL.GetDatabasesSQL(m_strServer, "wizard", "wizard", ref dtDatabases, ref strError, false));
            Assert.Contains("bulkwizard", dtDatabases.Rows.Cast<DataRow>().Select(r => r.ItemArray[0].ToString()));
            Assert.Equal(0, objSQL.GetTablesDatabaseSQL(m_strServer, "wizard", "wizard", "bulkwizard", ref dtTables, ref strError, false));
            Assert.Contains("recipients", dtTables.Rows.Cast<DataRow>().Select(r => r.ItemArray[0].ToString()));
            Assert.Equal(0, objSQL.GetRecordsTableSQL(m_strServer, "wizard", "wizard", "bulkwizard", "recipients", ref dtRecords, ref strError, false));

            Assert.Equal(new[] { "ID", "Name", "Phone", "Email" }, dtRecords.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // The names are not sorted, so the rows must come back as Ann, Bob, Cees, and Rows[0]
            // is Ann.
            Assert.Equal(new[] { "Ann", "Bob", "Cees" }, dtRecords.Rows.Cast<DataRow>().Select(r => r["Name"].ToString()));
            Assert.Equal("+31611111111", dtRecords.Rows[0]["Phone"].ToString());
        }

        [Fact]
        public void DatabaseListsShareOneConnection()
        {
            // Each login to the stand-in holds one MariaDB connection while it is open.
            var objSQL = new SQLServer();
            string strError = string.Empty;
            int nBefore = MySqlLdapSourcesTests.MariaDbConnections();
            for (int i = 0; i < 10; i++)
            {
                DataTable dtDatabases = new DataTable();
                Assert.Equal(0, objSQL.GetDatabasesSQL(m_strServer, "wizard", "wizard", ref dtDatabases, ref strError, false));
            }
            // Ten listings may add at most one backend connection. One connection per login would
            // add 10.
            Assert.InRange(MySqlLdapSourcesTests.MariaDbConnections() - nBefore, 0, 1);
        }

        [Fact]
        public void WrongPasswordGivesTheLoginError()
        {
            var objSQL = new SQLServer();
            string strError = string.Empty;
            DataTable dtDatabases = new DataTable();

            int nResult = objSQL.GetDatabasesSQL(m_strServer, "wizard", "not-the-password", ref dtDatabases, ref strError, false);

            // GetHashCode gives the int the method returns for a failed connection.
            Assert.Equal(BulkWizardReturnValues.DatasourceMSSQLConnectionFailed.GetHashCode(), nResult);
            // strError must begin with the server's login-failure text for the user.
            Assert.StartsWith("Login failed for user 'wizard'.", strError);
        }
    }
}
