/*
 * Runs the MySQL and LDAP source classes against live servers and checks database and table
 * listing, record loading and the error codes and messages for bad credentials or an empty
 * directory. MariaDbConnections opens its own connection to read the server's connected-thread
 * count. The MySQL tests compare that count before and after repeated calls, and the SQL Server
 * tests use it too.
 */
using System.Data;
using System.Linq;
using WelmeTro.Core;
using WelmeTro.Core.Database;
using MySql.Data.MySqlClient;
using Xunit;

namespace WelmeTro.Tests
{
    /// <summary>
    /// The wizard's MySQL and LDAP sources, called as MySQLTab and LDAPTab call them, against the
    /// MariaDB (127.0.0.1:3306) and slapd (127.0.0.1:3389) that .ci/run starts.
    /// </summary>
    public class MySqlLdapSourcesTests
    {
        /// <summary>
        /// The port is a string because the MySQL methods take it as one.
        /// </summary>
        private const string Server = "127.0.0.1", Port = "3306";
        private const string Directory = "LDAP://127.0.0.1:3389/dc=example,dc=org";
        private const string Admin = "cn=admin,dc=example,dc=org";

        [Fact]
        public void MySqlListsDatabasesAndTablesAndLoadsATable()
        {
            var mysql = new MySQL();
            string strError = string.Empty;
            var dtDatabases = new DataTable();
            Assert.Equal(0, mysql.GetDatabasesSQL(ref strError, Server, "wizard", "wizard", ref dtDatabases, Port));
            // Column 0 of the returned table holds the database names.
            Assert.Contains("bulkwizard", dtDatabases.Rows.Cast<DataRow>().Select(r => r[0].ToString()));

            var dtTables = new DataTable();
            Assert.Equal(0, mysql.GetTablesDatabaseSQL(ref strError, Server, "wizard", "wizard", "bulkwizard", ref dtTables, Port));
            // Only the first row is checked, so "recipients" must be listed first.
            Assert.Equal("recipients", dtTables.Rows[0][0].ToString());

            var dtRecords = new DataTable();
            Assert.Equal(0, mysql.GetRecordsTableSQL(ref strError, Server, "wizard", "wizard", "bulkwizard", "recipients", ref dtRecords, Port));
            // Names are sorted before comparing, so the server's row order does not matter.
            Assert.Equal(new[] { "Ann", "Bob", "Cees" }, dtRecords.Rows.Cast<DataRow>().Select(r => r["Name"].ToString()).OrderBy(s => s));
            // DataTable.Select applies a filter expression and returns the matching rows.
            Assert.Equal("+31611111111", dtRecords.Select("Name = 'Ann'")[0]["Phone"]);
        }

        /// <summary>The MariaDB server's open connections, counted over one connection of its own.</summary>
        public static int MariaDbConnections()
        {
            // Pooling=false makes this probe connection really close on dispose, so it cannot
            // linger in a pool and raise the next count. The probe counts itself each time, so
            // differences between two calls cancel it out.
            using (var connection = new MySqlConnection("Host=127.0.0.1;Port=3306;User=wizard;Password=wizard;Pooling=false"))
            {
                connection.Open();
                return System.Convert.ToInt32(new MySqlCommand("SELECT VARIABLE_VALUE FROM information_schema.GLOBAL_STATUS WHERE VARIABLE_NAME = 'THREADS_CONNECTED'", connection).ExecuteScalar());
            }
        }

        [Fact]
        public void MySqlDatabaseListsShareOneConnection()
        {
            var mysql = new MySQL();
            string strError = string.Empty;
            int nBefore = MariaDbConnections();
            for (int i = 0; i < 10; i++)
            {
                var dtDatabases = new DataTable();
                Assert.Equal(0, mysql.GetDatabasesSQL(ref strError, Server, "wizard", "wizard", ref dtDatabases, Port));
            }
            // Ten calls may add at most one connection. A single shared connection passes, but one
            // connection per call would add 10.
            Assert.InRange(MariaDbConnections() - nBefore, 0, 1);
        }

        [Fact]
        public void MySqlWrongPasswordGivesTheConnectError()
        {
            string strError = string.Empty;
            var dtDatabases = new DataTable();
            Assert.Equal(SMSBulkErrors.SMSbulk_FAILED_OPEN_MYSQL_CONNECTION,
                new MySQL().GetDatabasesSQL(ref strError, Server, "wizard", "wrong", ref dtDatabases, Port));
            // strError carries the server's own message, which is checked for "Access denied".
            Assert.Contains("Access denied", strError);
        }

        /// <summary>
        /// The test runs twice: once with an admin bind and once with an empty user and password.
        /// Both must load the same three entries.
        /// </summary>
        [Theory]
        [InlineData(Admin, "wizard")]
        [InlineData("", "")]
        public void LdapLoadsTheUserEntries(string strUser, string strPassword)
        {
            string strError = string.Empty;
            int nResult = -1;
            var ldap = new LDAP(ref strError, Directory, strUser, strPassword, ref nResult);
            // strError is the failure message, so a failed run shows the directory's error text.
            Assert.True(nResult == 0, strError);

            var dtRecords = new DataTable();
            Assert.True(ldap.GetRecords(ref strError, ref dtRecords) == 0, strError);
            Assert.Equal(new[] { "Ann", "Bob", "Cees" }, dtRecords.Rows.Cast<DataRow>().Select(r => r["cn"].ToString()).OrderBy(s => s));
            DataRow drBob = dtRecords.Select("cn = 'Bob'")[0];
            Assert.Equal("+31622222222", drBob["telephoneNumber"]);
            Assert.Equal("bob@example.org", drBob["mail"]);
        }

        [Fact]
        public void LdapWrongPasswordGivesTheDirectoryError()
        {
            string strError = string.Empty;
            int nResult = -1;
            new LDAP(ref strError, Directory, Admin, "wrong", ref nResult);
            // The constructor reports the failure itself, and GetHashCode turns the enum member
            // into the int compared with nResult. The message must be exactly "Invalid
            // Credentials".
            Assert.Equal(BulkWizardReturnValues.DatasourceLDAPError.GetHashCode(), nResult);
            Assert.Equal("Invalid Credentials", strError);
        }

        [Fact]
        public void LdapWithoutUserEntriesGivesTheDirectoryError()
        {
            string strError = string.Empty;
            int nResult = -1;
            // The base is the groups branch, which holds no user entries, so construction already
            // fails before any GetRecords call.
            new LDAP(ref strError, "LDAP://127.0.0.1:3389/ou=groups,dc=example,dc=org", Admin, "wizard", ref nResult);
            Assert.Equal(BulkWizardReturnValues.DatasourceLDAPError.GetHashCode(), nResult);
        }
    }
}
