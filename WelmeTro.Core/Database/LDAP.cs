/*
 * Reads user entries from an LDAP directory into a DataTable. The constructor stores the path and
 * credentials and runs TestLDAPConnection, which builds the directory entry and searcher. That
 * test then takes the table's columns from the property names of the first matching user.
 * GetRecords reuses that searcher and column set, runs the full search and fills one row per
 * result through GetValue. The searcher and table are shared fields, so GetRecords depends on a
 * successful test having run first.
 */
using System.DirectoryServices;
using System.Data;
using System.Collections;

namespace WelmeTro.Core.Database
{
    public class LDAP
    {
        #region Fields (6) 

        DirectoryEntry m_deDirectory;
        DirectorySearcher m_dsSearcher;
        /// <summary>
        /// Shared table handed out by GetRecords; TestLDAPConnection fixes its columns and each
        /// GetRecords call rebuilds its rows.
        /// </summary>
        DataTable m_dtRecords;

        private string m_strConnectionstring = string.Empty;
        private string m_strUsername = string.Empty;
        private string m_strPassword = string.Empty;
        /// <summary>
        /// Filter for objects of class user, used by both the single test search and the full
        /// search, since the same searcher is reused.
        /// </summary>
        private string m_strFilter = "(&(objectClass=user))";

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// nResult receives TestLDAPConnection's status, so the caller checks that value; 0 means
        /// the search found at least one user.
        /// </summary>
        public LDAP(ref string strExceptionMessage, string strConnectionstring, string strUsername, string strPassword, ref int nResult)
        {
            Logger.WriteLine(">> LDAP");

            m_strConnectionstring = strConnectionstring;
            m_strUsername = strUsername;
            m_strPassword = strPassword;
            
            nResult = TestLDAPConnection(ref strExceptionMessage);

            Logger.WriteLine(string.Format("<< LDAP, result:{0}", nResult));
        }
        #endregion Constructors 

        #region Methods (3) 

        // Public Methods (2) 

        public int TestLDAPConnection(ref string strExceptionMessage)
        {
            Logger.WriteLine(string.Format(">> LDAP::TestLDAPConnection"));
            int nResult = -1;

            // A fresh table is made on each test, so calling the test again drops the earlier
            // columns and rows.
            m_dtRecords = new DataTable();

            // An empty username binds with the path alone; otherwise the username and password are
            // passed along with it.
            if (m_strUsername != string.Empty)
                m_deDirectory = new DirectoryEntry(m_strConnectionstring, m_strUsername, m_strPassword);
            else
                m_deDirectory = new DirectoryEntry(m_strConnectionstring);

            m_dsSearcher = new DirectorySearcher(m_deDirectory);
            m_dsSearcher.Filter = m_strFilter;

            SearchResult results;
            try
            {
                // FindOne performs the bind and the search, so connection and credential errors
                // surface here as exceptions.
                results = m_dsSearcher.FindOne();
            }
            catch (System.Exception exc)
            {
                strExceptionMessage = exc.Message;
                nResult = BulkWizardReturnValues.DatasourceLDAPError.GetHashCode();
                Logger.WriteLine(string.Format("<< LDAP::TestLDAPConnection result:{0}", nResult));
                return nResult;
            }

            // FindOne returns null when nothing matches: no user, no columns, so that is an error.
            if (results == null)
            {
                nResult = BulkWizardReturnValues.DatasourceLDAPError.GetHashCode();
                Logger.WriteLine(string.Format("<< LDAP::TestLDAPConnection result:{0}", nResult));
                return nResult;
            }

            ResultPropertyCollection fields = results.Properties;

            ICollection coll = fields.PropertyNames;
            IEnumerator ienum = coll.GetEnumerator();

            // Columns are named after the properties present on this first user only; a property
            // found on other users but not this one gets no column.
            while (ienum.MoveNext())
            {
                m_dtRecords.Columns.Add(ienum.Current.ToString());
            }

            nResult = 0;

            Logger.WriteLine(string.Format("<< LDAP::TestLDAPConnection result:{0}", nResult));
            return nResult;
        }

        public int GetRecords(ref string strExceptionMessage, ref DataTable dtRecords)
        {
            Logger.WriteLine(">> LDAP::GetRecords");
            int nResult = -1;
            // Clears only the rows; the columns from the last test stay. Because dtRecords is set
            // to this same table, a table returned by an earlier call loses its rows too.
            m_dtRecords.Rows.Clear();

            try
            {
                foreach (SearchResult sr in m_dsSearcher.FindAll())
                {
                    DataRow drRecord = m_dtRecords.NewRow();
                    for (int x = 0; x < m_dtRecords.Columns.Count; x++)
                        drRecord[x] = GetValue(sr, m_dtRecords.Columns[x].ColumnName);

                    m_dtRecords.Rows.Add(drRecord);
                }

                dtRecords = m_dtRecords;
                nResult = 0;
            }
            catch (System.Exception exc)
            {
                strExceptionMessage = exc.Message;
                nResult = BulkWizardReturnValues.DatasourceLDAPError.GetHashCode();
            }

            Logger.WriteLine(string.Format("<< LDAP::GetRecords, result:{0}", nResult));
            return nResult;
        }


        // Private Methods (1) 

        /// <summary>
        /// Helper function to get a string value out of an LDAP search result
        /// </summary>
        private string GetValue(SearchResult objSearchResult, string strPropertyName)
        {
            Logger.WriteLine(">> LDAP::GetValue");

            // The value is read through the entry's own properties rather than the search
            // result's, so one DirectoryEntry is fetched for each cell.
            DirectoryEntry directoryEntry = objSearchResult.GetDirectoryEntry();
            if (directoryEntry == null)
            {
                Logger.WriteLine("<< LDAP::GetValue, result:0");
                return string.Empty;
            }
            PropertyValueCollection collection = directoryEntry.Properties[strPropertyName];
            // Value is null when the entry holds nothing for that property, and that becomes an
            // empty string rather than DBNull.
            if (collection.Value == null)
            {
                Logger.WriteLine("<< LDAP::GetValue, result:0");
                return string.Empty;
            }

            string strResult = collection.Value.ToString();
            Logger.WriteLine("<< LDAP::GetValue, result:0");
            return strResult;
        }
        #endregion Methods 
    }
}
