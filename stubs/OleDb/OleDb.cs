// STAND-IN: not System.Data's OLE DB classes nor the Jet/ACE providers (Mono's System.Data.OleDb
// only throws "OleDb is not implemented"). Compiled as source into WelmeTro.Core, where these
// internal types take the place of System.Data's. Only the members that WelmeTro.Core's Access, Excel and
// GenericDatabase classes call, for the providers Microsoft.Jet.OLEDB.4.0 and Microsoft.ACE.OLEDB.12.0:
// a workbook (Extended Properties 'Excel ...', HDR=YES/NO; sheets listed as Name$) is read with the
// served ExcelDataReader package, an Access file (.mdb, .accdb) with Debian's mdbtools (mdb-tables,
// mdb-export), all values as text. Statements: SELECT [DISTINCT] [TOP n] * FROM [name] (or name).
// Access database passwords are not checked. Errors are raised as OleDbException with the reader's message.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
    internal static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
    }

    internal sealed class OleDbException : ExternalException
    {
        /// <summary>
        /// Every error gets the same error code and no Errors collection here, whatever its cause;
        /// the real OleDbException carries the provider's error code and an Errors collection.
        /// </summary>
        internal OleDbException(string strMessage) : base(strMessage, unchecked((int)0x80004005)) { }
    }

    /// <summary>
    /// There are no Execute methods on this stub command, so a statement runs only through
    /// OleDbDataAdapter.Fill, unlike System.Data's OleDbCommand, which has ExecuteReader,
    /// ExecuteScalar and ExecuteNonQuery.
    /// </summary>
    internal sealed class OleDbCommand
    {
        public OleDbCommand() { }
        public OleDbCommand(string strCommandText, OleDbConnection objConnection) { CommandText = strCommandText; Connection = objConnection; }
        public string CommandText { get; set; }
        public OleDbConnection Connection { get; set; }
    }

    internal sealed class OleDbDataAdapter
    {
        public OleDbCommand SelectCommand { get; set; }

        /// <summary>Appends the statement's rows to dtTarget; opens and closes a closed connection itself.</summary>
        public int Fill(DataTable dtTarget)
        {
            OleDbConnection objConnection = SelectCommand == null ? null : SelectCommand.Connection;
            if (objConnection == null) throw new InvalidOperationException("Fill: SelectCommand.Connection property has not been initialized.");
            bool bWasClosed = objConnection.State == ConnectionState.Closed;
            if (bWasClosed) objConnection.Open();
            try
            {
                DataTable dtResult = objConnection.Select(SelectCommand.CommandText);
                dtTarget.Merge(dtResult, false, MissingSchemaAction.Add);
                return dtResult.Rows.Count;
            }
            finally
            {
                if (bWasClosed) objConnection.Close();
            }
        }
    }

    internal sealed class OleDbConnection
    {
        private static readonly Regex s_rxSelect = new Regex(@"^\s*SELECT\s+(?<distinct>DISTINCT\s+)?(TOP\s+(?<top>\d+)\s+)?\*\s+FROM\s+(\[(?<name>(?:[^\]]|\]\])+)\]|(?<name>[^\s\[\];]+))\s*;?\s*$", RegexOptions.IgnoreCase);

        private readonly string m_strFile;
        private readonly bool m_bWorkbook;
        private readonly bool m_bHeader = true;
        // Read on Open: sheet name -> its rows (workbook), or the table names (Access file).
        private Dictionary<string, List<object[]>> m_dictSheets;
        private List<string> m_lsTables;

        public OleDbConnection(string strConnectionString)
        {
            var objBuilder = new DbConnectionStringBuilder { ConnectionString = strConnectionString };
            object objValue;
            if (!objBuilder.TryGetValue("Provider", out objValue) || string.IsNullOrWhiteSpace(objValue as string))
                throw new ArgumentException("An OLE DB Provider was not specified in the ConnectionString.  An example would be, 'Provider=SQLOLEDB;'.");
            string strProvider = ((string)objValue).Trim();
            if (!strProvider.Equals("Microsoft.Jet.OLEDB.4.0", StringComparison.OrdinalIgnoreCase) && !strProvider.Equals("Microsoft.ACE.OLEDB.12.0", StringComparison.OrdinalIgnoreCase))
                throw new OleDbException(string.Format("The '{0}' provider is not registered on the local machine.", strProvider));
            m_strFile = objBuilder.TryGetValue("Data Source", out objValue) ? (string)objValue : string.Empty;
            if (objBuilder.TryGetValue("Extended Properties", out objValue))
            {
                foreach (string strPart in ((string)objValue).Split(';'))
                {
                    string[] astrPair = strPart.Split(new[] { '=' }, 2);
                    if (astrPair.Length == 1 && astrPair[0].Trim().StartsWith("Excel", StringComparison.OrdinalIgnoreCase)) m_bWorkbook = true;
                    if (astrPair.Length == 2 && astrPair[0].Trim().Equals("HDR", StringComparison.OrdinalIgnoreCase)) m_bHeader = !astrPair[1].Trim().Equals("NO", StringComparison.OrdinalIgnoreCase);
                }
            }
        }

        public ConnectionState State { get; private set; }

        public void Open()
        {
            if (State == ConnectionState.Open) throw new InvalidOperationException("The connection was not closed. The connection's current state is open.");
            if (m_bWorkbook) m_dictSheets = ReadWorkbook(m_strFile);
            else m_lsTables = RunMdbTool("mdb-tables", "-1", m_strFile).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.TrimEnd('\r')).ToList();
            State = ConnectionState.Open;
        }

        public void Close()
        {
            m_dictSheets = null;
            m_lsTables = null;
            State = ConnectionState.Closed;
        }

        /// <summary>TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME, TABLE_TYPE, sorted by name; restrictions on name (2) and type (3).</summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            if (State != ConnectionState.Open) throw new InvalidOperationException("GetOleDbSchemaTable requires an open and available Connection. The connection's current state is closed.");
            if (schema != OleDbSchemaGuid.Tables) throw new ArgumentException("Only OleDbSchemaGuid.Tables is supported.");
            // Only four columns are built, where the real Tables schema rowset also has
            // TABLE_GUID, DESCRIPTION, TABLE_PROPID, DATE_CREATED and DATE_MODIFIED.
            var dtSchema = new DataTable("Tables");
            foreach (string strColumn in new[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "TABLE_TYPE" })
                dtSchema.Columns.Add(strColumn, typeof(string));
            // Sheet names are given as Name$ without quotes even when they hold spaces, and every
            // Access object is listed with the type TABLE; the real providers quote such sheet
            // names and list system tables and queries under other types.
            IEnumerable<string> names = m_bWorkbook ? m_dictSheets.Keys.Select(s => s + "$") : m_lsTables;
            string strName = restrictions != null && restrictions.Length > 2 ? restrictions[2] as string : null;
            string strType = restrictions != null && restrictions.Length > 3 ? restrictions[3] as string : null;
            foreach (string strTable in names.OrderBy(s => s, StringComparer.OrdinalIgnoreCase))
            {
                if ((strName == null || strName.Equals(strTable, StringComparison.OrdinalIgnoreCase)) && (strType == null || strType == "TABLE"))
                    dtSchema.Rows.Add(DBNull.Value, DBNull.Value, strTable, "TABLE");
            }
            return dtSchema;
        }

        /// <summary>Runs one statement on the open connection.</summary>
        internal DataTable Select(string strStatement)
        {
            Match m = s_rxSelect.Match(strStatement ?? string.Empty);
            if (!m.Success) throw new OleDbException(string.Format("Statement not supported: '{0}'.", strStatement));
            string strName = m.Groups["name"].Value.Replace("]]", "]");
            DataTable dtResult = m_bWorkbook ? ReadSheet(strName) : ReadAccessTable(strName);
            if (m.Groups["distinct"].Success)
                dtResult = dtResult.DefaultView.ToTable(true, dtResult.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray());
            if (m.Groups["top"].Success)
            {
                int nTop = int.Parse(m.Groups["top"].Value, CultureInfo.InvariantCulture);
                while (dtResult.Rows.Count > nTop) dtResult.Rows.RemoveAt(dtResult.Rows.Count - 1);
            }
            return dtResult;
        }

        private static Dictionary<string, List<object[]>> ReadWorkbook(string strFile)
        {
            var dictSheets = new Dictionary<string, List<object[]>>(StringComparer.OrdinalIgnoreCase);
            try
            {
                using (var objStream = File.Open(strFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var objReader = ExcelDataReader.ExcelReaderFactory.CreateReader(objStream))
                {
                    do
                    {
                        var lsRows = new List<object[]>();
                        while (objReader.Read())
                        {
                            var aRow = new object[objReader.FieldCount];
                            for (int i = 0; i < aRow.Length; i++) aRow[i] = objReader.GetValue(i);
                            // A row with no values is dropped wherever it stands, where the real
                            // provider returns an empty row inside the used range as a row of
                            // nulls.
                            if (aRow.Any(o => o != null && o.ToString().Length > 0)) lsRows.Add(aRow);
                        }
                        dictSheets[objReader.Name] = lsRows;
                    } while (objReader.NextResult());
                }
            }
            catch (Exception exc)
            {
                throw new OleDbException(exc.Message);
            }
            return dictSheets;
        }

        /// <summary>A sheet as a table: each column typed by its values, text where they are mixed.</summary>
        private DataTable ReadSheet(string strName)
        {
            string strSheet = strName.Trim('\'');
            if (strSheet.EndsWith("$")) strSheet = strSheet.Substring(0, strSheet.Length - 1);
            List<object[]> lsRows;
            // Only names that end in $ are found here, so a named range of the workbook cannot be
            // read, unlike with the real provider.
            if (!strName.Trim('\'').EndsWith("$") || !m_dictSheets.TryGetValue(strSheet, out lsRows))
                throw new OleDbException(string.Format("Could not find the object '{0}'. Make sure the object exists and that you spell its name correctly.", strName));
            var dtResult = new DataTable(strSheet);
            int nColumns = lsRows.Count == 0 ? 0 : lsRows.Max(r => r.Length);
            int nFirst = m_bHeader && lsRows.Count > 0 ? 1 : 0;
            for (int i = 0; i < nColumns; i++)
            {
                string strColumn = nFirst == 1 && i < lsRows[0].Length && lsRows[0][i] != null ? lsRows[0][i].ToString() : string.Empty;
                if (strColumn.Length == 0 || dtResult.Columns.Contains(strColumn)) strColumn = "F" + (i + 1);
                // The column type is judged from every row, where the real provider guesses from
                // the first rows only, eight by default, and gives null for values that do not fit
                // the guessed type.
                var types = lsRows.Skip(nFirst).Select(r => i < r.Length ? r[i] : null).Where(o => o != null).Select(o => o.GetType()).Distinct().ToList();
                dtResult.Columns.Add(strColumn, types.Count == 1 ? types[0] : typeof(string));
            }
            foreach (object[] aRow in lsRows.Skip(nFirst))
            {
                DataRow row = dtResult.NewRow();
                for (int i = 0; i < aRow.Length; i++)
                {
                    if (aRow[i] == null) continue;
                    row[i] = dtResult.Columns[i].DataType == typeof(string) ? Convert.ToString(aRow[i], CultureInfo.InvariantCulture) : aRow[i];
                }
                dtResult.Rows.Add(row);
            }
            return dtResult;
        }

        private DataTable ReadAccessTable(string strTable)
        {
            string strCsv = RunMdbTool("mdb-export", "-b strip -T \"%Y-%m-%d %H:%M:%S\"", m_strFile, strTable);
            var objConfiguration = new CsvHelper.Configuration.Configuration(CultureInfo.InvariantCulture);
            var dtResult = new DataTable(strTable);
            using (var objParser = new CsvHelper.CsvParser(new StringReader(strCsv), objConfiguration))
            {
                string[] astrHeader = objParser.Read();
                foreach (string strColumn in astrHeader ?? new string[0]) dtResult.Columns.Add(strColumn, typeof(string));
                string[] astrRecord;
                while ((astrRecord = objParser.Read()) != null)
                    dtResult.Rows.Add(astrRecord.Select(s => s.Length == 0 ? (object)DBNull.Value : s).ToArray());
            }
            return dtResult;
        }

        /// <summary>Runs an mdbtools program on the file and returns its output; its error text becomes an OleDbException.</summary>
        private static string RunMdbTool(string strProgram, string strOptions, params string[] astrArguments)
        {
            var objInfo = new ProcessStartInfo(strProgram, strOptions + " " + string.Join(" ", astrArguments.Select(s => "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
                StandardErrorEncoding = Encoding.UTF8,
            };
            try
            {
                using (Process objProcess = Process.Start(objInfo))
                {
                    var taskError = objProcess.StandardError.ReadToEndAsync();
                    string strOutput = objProcess.StandardOutput.ReadToEnd();
                    objProcess.WaitForExit();
                    if (objProcess.ExitCode != 0)
                    {
                        string strError = string.Join(" ", taskError.Result.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
                        throw new OleDbException(strError.Length > 0 ? strError : string.Format("{0} ended with exit code {1}.", strProgram, objProcess.ExitCode));
                    }
                    return strOutput;
                }
            }
            catch (System.ComponentModel.Win32Exception exc)
            {
                throw new OleDbException(string.Format("{0}: {1}", strProgram, exc.Message));
            }
        }
    }
}
