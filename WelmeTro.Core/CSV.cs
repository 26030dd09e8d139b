/*
 * Reads a delimited text file into a DataTable with the LumenWorks CsvReader. The constructor only
 * checks that the file exists and stores the path, encoding name, delimiter and quote character.
 * Each read opens the file again. ReadCSVfile loads every row, and ReadCSVfileTop5 copies at most
 * the first five into the caller's table; both can drop duplicate rows. Parse errors reach
 * csvReader_ParseError, which records a message in m_strExceptionMessage; the read methods clear
 * that field first and check it after loading to choose the return code.
 */
using System;
using System.Data;
using System.Collections.Generic;
using LumenWorks.Framework.IO.Csv;
using System.IO;
using System.Globalization;
using System.Text;

namespace WelmeTro.Core
{
    public class CSV
    {
        /// <summary>
        /// The outcome comes back through nResult: 0 when the file exists, otherwise
        /// SMSbulk_TEXTFILE_NOTFOUND. On that path no field is set, so callers must check for 0
        /// before calling any read method.
        /// </summary>
        public CSV(string strPath, string strEncoding, string strFormat, string strTextFormat, bool bFirstRecordIsHeader, ref int nResult)
        {
            Logger.WriteLine(">> CSV");
            nResult = -1;

            if (System.IO.File.Exists(strPath) == false)
                nResult = SMSBulkErrors.SMSbulk_TEXTFILE_NOTFOUND;
            else
            {
                m_bFirstRecordIsHeader = bFirstRecordIsHeader;
                this.m_strPath = strPath;
                this.m_strFormat = strFormat;
                this.m_strEncoding = strEncoding;
                this.m_strTextFormat = strTextFormat;
                nResult = 0;
            }
            Logger.WriteLine(string.Format("<< CSV, result:{0}", nResult));
        }

        /// <summary>
        /// Returns ReadCSVfile's code unchanged. The parameter order differs from
        /// GetTop5RecordsFromCSV, where the header flag comes before the duplicate flag.
        /// </summary>
        public int GetRecordsFromCSV(ref string strExceptionMessage, ref DataTable dtRecords, bool bRemoveDuplicates, bool bFirstRecordIsHeader)
        {
            Logger.WriteLine(">> CSV::GetRecordsFromCSV");
            int nResult = -1;
            if ((nResult = ReadCSVfile(ref strExceptionMessage, ref dtRecords, bRemoveDuplicates, bFirstRecordIsHeader)) == 0)
            {
                nResult = 0;
            }
            Logger.WriteLine(string.Format("<< CSV::GetRecordsFromCSV result:{0}", nResult));
            return nResult;
        }

        /// <summary>
        /// Returns ReadCSVfileTop5's code unchanged.
        /// </summary>
        public int GetTop5RecordsFromCSV(ref string strExceptionMessage, ref DataTable dtRecords, bool bFirstRecordIsHeader, bool bRemoveDuplicates)
        {
            Logger.WriteLine(">> CSV::GetTop5RecordsFromCSV");
            int nResult = -1;
            if ((nResult = ReadCSVfileTop5(ref strExceptionMessage, ref dtRecords, bFirstRecordIsHeader, bRemoveDuplicates)) == 0)
            {
                nResult = 0;
            }
            Logger.WriteLine(string.Format("<< CSV::GetTop5RecordsFromCSV, result:{0}", nResult));
            return nResult;
        }

        /// <summary>
        /// Returns 0, or SMSBulk_ERROR_ALREADY_DEFINED with the recorded message when a parse error
        /// was handled. Unlike ReadCSVfileTop5, path resolution and file reading are not inside a
        /// try block, so I/O errors come out as exceptions rather than as a return code.
        /// </summary>
        public int ReadCSVfile(ref string strExceptionMessage, ref DataTable dtRecords, bool bRemoveDuplicates, bool bFirstRecordIsHeader)
        {
            Logger.WriteLine(">> CSV::ReadCSVfile");
            // Clears any message left by an earlier read, as ReadCSVfileTop5 does.
            m_strExceptionMessage = string.Empty;
            int nResult = -1;
            string strFullPath = System.IO.Path.GetFullPath(m_strPath);

            // Rows are cleared so that Load does not add to rows already in the caller's table.
            dtRecords.Clear();
            dtRecords.Dispose();
            // The whole file is read into memory, in m_strEncoding, before parsing. m_strFormat and m_strTextFormat
            // must each be exactly one character, or char.Parse throws.
            var csvReader = new CsvReader(new StringReader(System.IO.File.ReadAllText(strFullPath, GetEncoding())),
                                          bFirstRecordIsHeader,
                                          char.Parse(m_strFormat),
                                          char.Parse(m_strTextFormat),
                                          '"',
                                          '#',
                                          ValueTrimmingOptions.UnquotedOnly);
            // RaiseEvent sends each malformed record to csvReader_ParseError instead of throwing,
            // so the load continues. Fields are passed as delimiter, quote, escape '"' and comment
            // '#', and only unquoted values are trimmed.
            csvReader.DefaultParseErrorAction = ParseErrorAction.RaiseEvent;
            csvReader.ParseError += new EventHandler<ParseErrorEventArgs>(csvReader_ParseError);

            dtRecords.Load(csvReader);
            csvReader.Dispose();
            // ToTable(true, every column) keeps one row for each distinct combination of all
            // values. For example, (a,1),(a,1),(b,1) becomes (a,1),(b,1). The result is a new
            // table assigned back to the ref parameter.
            if (bRemoveDuplicates == true)
            {
                DataView view = new DataView(dtRecords);
                List<string> ColumnNames = new List<string>();

                foreach (DataColumn dcn in dtRecords.Columns)
                {
                    ColumnNames.Add(dcn.ColumnName);
                }
                dtRecords = view.ToTable(true, ColumnNames.ToArray());
            }

            // Rows that loaded are kept even when a message is set, so the caller receives both
            // the table and the error code.
            if (m_strExceptionMessage != string.Empty)
            {
                strExceptionMessage = m_strExceptionMessage;
                nResult = SMSBulkErrors.SMSBulk_ERROR_ALREADY_DEFINED;
            }
            else
            {
                nResult = 0;
            }
            Logger.WriteLine(string.Format("<< CSV::ReadCSVfile, result:{0}", nResult));
            return nResult;
        }

        /// <summary>
        /// Parses like ReadCSVfile into a temporary table, then copies at most five rows into
        /// dtRecords. Only GetFullPath is guarded: a failure there returns
        /// SMSBulk_FAILED_READ_TEXTFILE with the message, while errors from ReadAllText or from
        /// parsing still throw.
        /// </summary>
        public int ReadCSVfileTop5(ref string strExceptionMessage, ref DataTable dtRecords, bool bFirstRecordIsHeader, bool bRemoveDuplicates)
        {
            Logger.WriteLine(">> CSV::ReadCSVfileTop5");
            m_strExceptionMessage = string.Empty;
            int nResult = -1;
            string strFullPath = string.Empty;
            bool bPathResolved = false;

            try
            {
                strFullPath = System.IO.Path.GetFullPath(m_strPath);
                bPathResolved = true;
            }
            catch (Exception ex) { strExceptionMessage = ex.Message; nResult = SMSBulkErrors.SMSBulk_FAILED_READ_TEXTFILE; }

            if (bPathResolved)
            {
                DataTable dtAllRecords = new DataTable();

                var csvReader = new CsvReader(new StringReader(System.IO.File.ReadAllText(strFullPath, GetEncoding())),
                                              bFirstRecordIsHeader,
                                              char.Parse(m_strFormat),
                                              char.Parse(m_strTextFormat),
                                              '"',
                                              '#',
                                              ValueTrimmingOptions.UnquotedOnly);
                csvReader.DefaultParseErrorAction = ParseErrorAction.RaiseEvent;
                csvReader.ParseError += new EventHandler<ParseErrorEventArgs>(csvReader_ParseError);

                dtAllRecords.Load(csvReader);
                csvReader.Dispose();
                // Duplicates are removed before the five rows are taken, so the preview shows up
                // to five distinct rows.
                if (bRemoveDuplicates == true)
                {
                    DataView view = new DataView(dtAllRecords);
                    List<string> ColumnNames = new List<string>();

                    foreach (DataColumn dcn in dtAllRecords.Columns)
                    {
                        ColumnNames.Add(dcn.ColumnName);
                    }
                    dtAllRecords = view.ToTable(true, ColumnNames.ToArray());
                }

                dtRecords.Clear();
                dtRecords.Dispose();

                // Columns are rebuilt with the same names and types, so the loop below can copy
                // values by position.
                foreach (DataColumn dc in dtAllRecords.Columns)
                {
                    DataColumn dcTop5 = new DataColumn();
                    dcTop5.ColumnName = dc.ColumnName;
                    dcTop5.DataType = dc.DataType;
                    dtRecords.Columns.Add(dcTop5);
                }
                int nLoopCnt = -1;
                // More than 4 means five or more. For example, 12 rows give 5, 3 rows give 3, and
                // 0 rows copy nothing while the columns are still added.
                if (dtAllRecords.Rows.Count > 4)
                {
                    nLoopCnt = 5;
                }
                else
                {
                    nLoopCnt = dtAllRecords.Rows.Count;
                }

                for (int i = 0; i < nLoopCnt; i++)
                {
                    DataRow dNewRow = dtRecords.NewRow();
                    for (int j = 0; j < dtAllRecords.Columns.Count; j++)
                    {
                        dNewRow[j] = dtAllRecords.Rows[i][j];
                    }
                    dtRecords.Rows.Add(dNewRow);
                }
                dtAllRecords.Clear();
                dtAllRecords.Dispose();
                csvReader.Dispose();

                if (m_strExceptionMessage != string.Empty)
                {
                    strExceptionMessage = m_strExceptionMessage;
                    nResult = SMSBulkErrors.SMSBulk_ERROR_ALREADY_DEFINED;
                }
                else
                {
                    nResult = 0;
                }
            }
            Logger.WriteLine(string.Format("<< CSV::ReadCSVfileTop5, result:{0}", nResult));
            return nResult;
        }

        /// <summary>
        /// Only MalformedCsvException produces a message; other error types just skip the line.
        /// With an inner DuplicateNameException, the exception's own message is kept. With no inner
        /// exception, the SMSbulk_FAILED_PARSE_CSV text is formatted with the record and field
        /// index. An inner exception of any other type leaves the message as it was. Each call
        /// overwrites the field, so only the last error is reported.
        /// </summary>
        void csvReader_ParseError(object sender, ParseErrorEventArgs e)
        {
            if (e.Error.GetType() == typeof(MalformedCsvException))
            {
                if (e.Error.InnerException != null)
                {
                    if (e.Error.InnerException.GetType() == typeof(System.Data.DuplicateNameException))
                    {
                        m_strExceptionMessage = e.Error.Message;
                    }
                }
                else
                {
                    m_strExceptionMessage = string.Format(SMSBulkErrors.GetErrorMessage(SMSBulkErrors.SMSbulk_FAILED_PARSE_CSV, string.Empty), e.Error.CurrentRecordIndex, e.Error.CurrentFieldIndex);
                }
            }

            // AdvanceToNextLine drops the rest of the bad record and goes on reading, so Load
            // still completes.
            e.Action = ParseErrorAction.AdvanceToNextLine;
        }

        /// <summary>
        /// "ANSI" is the current culture's ANSI code page, for example 1252; any other value is an
        /// encoding name.
        /// </summary>
        private Encoding GetEncoding()
        {
            // Encoding.GetEncoding throws for a name it does not know, so a bad encoding string
            // surfaces as an exception from either read.
            return m_strEncoding == "ANSI" ? Encoding.GetEncoding(CultureInfo.CurrentCulture.TextInfo.ANSICodePage) : Encoding.GetEncoding(m_strEncoding);
        }

        private string m_strPath;
        private string m_strEncoding;
        /// <summary>
        /// The delimiter character, held as a one-character string.
        /// </summary>
        private string m_strFormat;
        /// <summary>
        /// The quote character, held as a one-character string.
        /// </summary>
        private string m_strTextFormat;
        private bool m_bFirstRecordIsHeader = true;
        /// <summary>
        /// Written by csvReader_ParseError during Load and read back by the read methods once Load
        /// returns.
        /// </summary>
        private string m_strExceptionMessage = string.Empty;
    }
}
