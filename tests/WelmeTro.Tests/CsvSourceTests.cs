/*
 * Each test writes bytes to a temporary CSV file and opens it through CSV with ANSI encoding, a
 * comma separator, a double-quote qualifier and the flag `true`. It then checks what the preview
 * and full-read methods return. One test checks that accented text survives the ANSI read. The
 * other checks that a duplicated header name fails the preview but not a later full read of the
 * same object.
 */
using System.Data;
using System.IO;
using System.Text;
using WelmeTro.Core;
using Xunit;

namespace WelmeTro.Tests
{
    /// <summary>The CSV data source: the core CSV class as CSVTab calls it (ANSI, preview, then the full read).</summary>
    public class CsvSourceTests
    {
        /// <summary>
        /// Every call gets its own file: the GUID in "N" form gives 32 hex digits, so tests never
        /// share a path. nResult starts at -1, so a constructor that never sets it fails the
        /// assertion.
        /// </summary>
        private static CSV NewCsv(byte[] abContent)
        {
            string strFile = Path.Combine(Path.GetTempPath(), "csv-test-" + System.Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllBytes(strFile, abContent);
            int nResult = -1;
            var objCSV = new CSV(strFile, "ANSI", ",", "\"", true, ref nResult);
            Assert.Equal(0, nResult);
            return objCSV;
        }

        [Fact]
        public void AnsiFileKeepsItsAccents()
        {
            // Code page 1252 stores ë as one byte, so the test passes only if the ANSI read
            // decodes that byte back to the same character.
            CSV objCSV = NewCsv(Encoding.GetEncoding(1252).GetBytes("Name,Phone\nZo\u00eb,+31611111111\n"));
            string strError = string.Empty;
            var dtRecords = new DataTable();
            Assert.Equal(0, objCSV.GetRecordsFromCSV(ref strError, ref dtRecords, false, true));
            Assert.Equal("Zo\u00eb", dtRecords.Rows[0]["Name"]);
        }

        [Fact]
        public void PreviewErrorIsNotReportedAgainByTheFullRead()
        {
            CSV objCSV = NewCsv(Encoding.ASCII.GetBytes("Name,Name\nAnn,+31611111111\n"));
            string strError = string.Empty;
            var dtRecords = new DataTable();
            // The header line repeats "Name", and the preview rejects it with
            // SMSBulk_ERROR_ALREADY_DEFINED.
            Assert.Equal(SMSBulkErrors.SMSBulk_ERROR_ALREADY_DEFINED, objCSV.GetTop5RecordsFromCSV(ref strError, ref dtRecords, true, false));

            // Without the header row the two names are plain values.
            strError = string.Empty;
            // The object and dtRecords are reused from the failed preview. Both lines count as
            // data, so "Name,Name" plus "Ann,…" give exactly 2 rows.
            Assert.Equal(0, objCSV.GetRecordsFromCSV(ref strError, ref dtRecords, false, false));
            Assert.Equal(2, dtRecords.Rows.Count);
        }
    }
}
