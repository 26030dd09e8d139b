/*
 * Tests the Excel, Access and GenericDatabase classes in the call order their tabs use. The order
 * is: open a connection, list sheets or tables, preview or load rows, then close. Workbook and
 * SharedData build paths to the sample files. NotADatabase makes a plain-text file with a database
 * extension, so the open-failure paths can be tested. Every method reports through an int result
 * and a ref error string, and the tests assert both.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using WelmeTro.Core;
using Xunit;

namespace WelmeTro.Tests
{
    /// <summary>The OLE DB data sources (Excel sheet, Access table, generic connection string), through WelmeTro.Core's classes as their tabs call them.</summary>
    public class OleDbSourcesTests
    {
        /// <summary>
        /// Workbook looks inside the repository's test folder, while SharedData goes one level
        /// above the repository root into shared/data.
        /// </summary>
        private static string Workbook(string strName) { return Path.Combine(TestStore.RepoRoot, "tests", "WelmeTro.Tests", "Workbooks", strName); }
        private static string SharedData(string strName) { return Path.Combine(TestStore.RepoRoot, "..", "shared", "data", strName); }

        /// <summary>
        /// The extension lets the classes treat the file as a workbook or database, but the text
        /// content is not one, so opening must fail.
        /// </summary>
        private static string NotADatabase(string strExtension)
        {
            string strFile = Path.Combine(Path.GetTempPath(), "oledb-test-" + System.Guid.NewGuid().ToString("N") + strExtension);
            File.WriteAllText(strFile, "this is plain text\n");
            return strFile;
        }

        [Theory]
        [InlineData("recipients.xlsx")]
        [InlineData("recipients.xls")]
        public void ExcelSheetsAreListedPreviewedAndLoaded(string strFile)
        {
            int nResult = -1;
            string strError = string.Empty;
            var objExcel = new Excel(Workbook(strFile), true, ref nResult, ref strError);
            Assert.Equal(0, nResult);

            // ExcelTab.FillExcelSheets: open, list the sheets, preview the first one, close.
            Assert.Equal(0, objExcel.OpenExcelConnection(ref strError));
            var lsSheets = new List<string>();
            Assert.Equal(0, objExcel.GetExcelSheets(ref lsSheets, ref strError));
            // OLE DB lists each worksheet with a trailing "$", here in the order Recipients then
            // Remarks.
            Assert.Equal(new[] { "Recipients$", "Remarks$" }, lsSheets);
            var dtPreview = new DataTable();
            Assert.Equal(0, objExcel.GetTop5RecordsFromExcel(ref dtPreview, ref strError, lsSheets[0]));
            objExcel.CloseExcelConnection();
            // Column names come from the sheet's header row. The preview holds 4 rows, below the
            // five its name allows.
            Assert.Equal(new[] { "ID", "Name", "Phone", "Email" }, dtPreview.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(4, dtPreview.Rows.Count);

            // ExcelTab.Validate with "skip duplicates".
            var dtRecords = new DataTable();
            Assert.Equal(0, objExcel.OpenExcelConnection(ref strError));
            // The four previewed rows shrink to three phone numbers here, so one row's phone
            // repeats an earlier one and is dropped, keeping first-seen order.
            Assert.Equal(0, objExcel.GetRecordsFromExcel(ref dtRecords, lsSheets[0], true, ref strError));
            objExcel.CloseExcelConnection();
            Assert.Equal(new[] { "+4917011111", "+4917022222", "+4917033333" }, dtRecords.Rows.Cast<DataRow>().Select(r => r["Phone"].ToString()));
        }

        [Fact]
        public void ExcelExtensionInCapitalsOpensAndAWrongSheetFailsTheColumnList()
        {
            // The copy's extension is in capitals, so the constructor must accept ".XLSX" as well
            // as ".xlsx".
            string strFile = Path.Combine(Path.GetTempPath(), "oledb-test-" + System.Guid.NewGuid().ToString("N") + ".XLSX");
            File.Copy(Workbook("recipients.xlsx"), strFile);
            int nResult = -1;
            string strError = string.Empty;
            var objExcel = new Excel(strFile, true, ref nResult, ref strError);
            Assert.Equal(0, nResult);

            var lsColumns = new List<string>();
            // No OpenExcelConnection call comes first, so GetExcelColumnnames works without a
            // connection opened beforehand.
            Assert.Equal(0, objExcel.GetExcelColumnnames(ref lsColumns, "Recipients$", ref strError));
            Assert.Equal(new[] { "ID", "Name", "Phone", "Email" }, lsColumns);
            // The list is reused, and a sheet that does not exist makes the call return nonzero.
            // The list's content after the failure is not checked.
            Assert.NotEqual(0, objExcel.GetExcelColumnnames(ref lsColumns, "Nothing$", ref strError));
        }

        [Fact]
        public void ExcelFileThatIsNoWorkbookFailsToOpen()
        {
            int nResult = -1;
            string strError = string.Empty;
            new Excel(NotADatabase(".xlsx"), true, ref nResult, ref strError);
            // The constructor itself reports the open failure and fills strError.
            Assert.Equal(SMSBulkErrors.SMSbulk_FAILED_OPEN_EXCEL_CONNECTION, nResult);
            Assert.NotEmpty(strError);
        }

        [Theory]
        [InlineData("nwind.mdb", "Customers", 91)]
        [InlineData("ASampleDatabase.accdb", "Asset Items", 65)]
        public void AccessTablesAreListedAndLoaded(string strFile, string strTable, int nRows)
        {
            var objAccess = new Access();
            string strError = string.Empty;
            DataTable dtTables = new DataTable(), dtRecords = new DataTable();

            Assert.Equal(0, objAccess.InitAccessConnection(ref strError, SharedData(strFile)));
            Assert.Equal(0, objAccess.GetTablesAccess(ref strError, ref dtTables));
            // In the OLE DB tables schema, column index 2 is TABLE_NAME.
            var lsTables = dtTables.Rows.Cast<DataRow>().Select(r => r.ItemArray[2].ToString()).ToList();
            Assert.Contains(strTable, lsTables);
            // Access system tables, whose names start with "MSys", must not appear in the list.
            Assert.DoesNotContain(lsTables, s => s.StartsWith("MSys"));

            Assert.Equal(0, objAccess.ExecuteAccessQuery(ref strError, ref dtRecords, strTable));
            Assert.Equal(nRows, dtRecords.Rows.Count);
        }

        [Fact]
        public void AccessFileThatIsNoDatabaseFailsToConnect()
        {
            string strError = string.Empty;
            Assert.Equal(SMSBulkErrors.SMSbulk_FAILED_OPEN_ACCESS_CONNECTION, new Access().InitAccessConnection(ref strError, NotADatabase(".mdb")));
            // The text comes from the provider's failure to open the plain-text file.
            Assert.Contains("Couldn't open database", strError);
        }

        [Fact]
        public void GenericConnectionStringPreviewsAndLoadsATable()
        {
            var objGeneric = new GenericDatabase();
            string strError = string.Empty;
            var dtRecords = new DataTable();

            // GenericDatabaseTab's Connect, then its Validate.
            Assert.Equal(0, objGeneric.InitGenericDatabaseConnection(ref strError, "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + SharedData("nwind.mdb") + ";"));
            Assert.Equal(0, objGeneric.GetAllRecords(ref strError, ref dtRecords, "Shippers"));
            // The second call on the same table still yields exactly three rows, so GetAllRecords
            // replaces dtRecords' rows rather than appending to them.
            Assert.Equal(0, objGeneric.GetAllRecords(ref strError, ref dtRecords, "Shippers"));
            Assert.Equal(new[] { "Speedy Express", "United Package", "Federal Shipping" }, dtRecords.Rows.Cast<DataRow>().Select(r => r["CompanyName"].ToString()));

            // A table name with a space is one name, not SQL text.
            Assert.Equal(0, objGeneric.GetTop5Records(ref strError, ref dtRecords, "Order Details"));
            // The preview of "Order Details" caps at 5 rows, and the full read of the same reused
            // table then gives 2155.
            Assert.Equal(5, dtRecords.Rows.Count);
            Assert.Equal(0, objGeneric.GetAllRecords(ref strError, ref dtRecords, "Order Details"));
            Assert.Equal(2155, dtRecords.Rows.Count);
        }

        [Fact]
        public void WrongConnectionStringFailsWithItsMessage()
        {
            string strError = string.Empty;
            Assert.Equal(SMSBulkErrors.SMSbulk_FAILED_OPEN_GENERICDATABASE_CONNECTION,
                         new GenericDatabase().InitGenericDatabaseConnection(ref strError, "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=/nonexistent/nwind.mdb;"));
            // GetErrorMessage combines the code with strError, and the result must contain "File
            // not found".
            Assert.Contains("File not found", SMSBulkErrors.GetErrorMessage(SMSBulkErrors.SMSbulk_FAILED_OPEN_GENERICDATABASE_CONNECTION, strError));
        }
    }
}
