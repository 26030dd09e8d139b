// STAND-IN: not the LumenWorks CSV reader (not served by NuGet). Only the members that WelmeTro.Core's CSV
// class uses, as a data reader that DataTable.Load reads; the parsing itself is done by the served
// CsvHelper package. A malformed record is reported through ParseError and skipped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;

namespace LumenWorks.Framework.IO.Csv
{
    public enum ParseErrorAction
    {
        RaiseEvent,
        AdvanceToNextLine,
        ThrowException
    }

    public enum ValueTrimmingOptions
    {
        None,
        UnquotedOnly,
        QuotedOnly,
        All
    }

    public class MalformedCsvException : Exception
    {
        public MalformedCsvException(string strMessage, long nCurrentRecordIndex, int nCurrentFieldIndex, Exception innerException)
            : base(strMessage, innerException)
        {
            CurrentRecordIndex = nCurrentRecordIndex;
            CurrentFieldIndex = nCurrentFieldIndex;
        }

        public long CurrentRecordIndex { get; private set; }
        public int CurrentFieldIndex { get; private set; }
    }

    public class ParseErrorEventArgs : EventArgs
    {
        public ParseErrorEventArgs(MalformedCsvException error, ParseErrorAction action)
        {
            Error = error;
            Action = action;
        }

        public MalformedCsvException Error { get; private set; }
        public ParseErrorAction Action { get; set; }
    }

    public class CsvReader : DbDataReader
    {
        private readonly CsvHelper.CsvParser m_objParser;
        private readonly bool m_bHasHeaders;
        private string[] m_headers;
        private string[] m_current;
        private string[] m_pending;
        private long m_nRecordIndex = -1;
        private int m_nBadField = -1;
        private bool m_bClosed;

        public CsvReader(TextReader reader, bool hasHeaders, char delimiter, char quote, char escape, char comment, ValueTrimmingOptions trimmingOptions)
        {
            // Every trimming option other than None maps to the same CsvHelper setting, so
            // UnquotedOnly, QuotedOnly and All trim alike here, unlike LumenWorks, which trims
            // only the kind of value the option names.
            var objConfiguration = new CsvHelper.Configuration.Configuration(CultureInfo.InvariantCulture)
            {
                Delimiter = delimiter.ToString(),
                Quote = quote,
                Escape = escape,
                Comment = comment,
                AllowComments = true,
                IgnoreBlankLines = true,
                TrimOptions = trimmingOptions == ValueTrimmingOptions.None ? CsvHelper.Configuration.TrimOptions.None : CsvHelper.Configuration.TrimOptions.Trim,
                BadDataFound = context => { if (m_nBadField < 0) m_nBadField = context.CurrentIndex; }
            };
            m_objParser = new CsvHelper.CsvParser(reader, objConfiguration);
            m_bHasHeaders = hasHeaders;
        }

        public ParseErrorAction DefaultParseErrorAction { get; set; } = ParseErrorAction.ThrowException;

        public event EventHandler<ParseErrorEventArgs> ParseError;

        /// <summary>Reports an error as the default action says; true when the record is to be skipped.</summary>
        private bool HandleParseError(MalformedCsvException error)
        {
            ParseErrorAction action = DefaultParseErrorAction;
            if (action == ParseErrorAction.RaiseEvent)
            {
                var args = new ParseErrorEventArgs(error, ParseErrorAction.ThrowException);
                if (ParseError != null)
                    ParseError(this, args);
                action = args.Action;
            }
            if (action == ParseErrorAction.ThrowException)
                throw error;
            return true;
        }

        /// <summary>Reads the header on first use; without one the columns are Column1, Column2, ...</summary>
        private string[] Headers
        {
            get
            {
                if (m_headers != null)
                    return m_headers;
                string[] first = m_objParser.Read() ?? new string[0];
                if (!m_bHasHeaders)
                {
                    m_pending = first;
                    m_headers = new string[first.Length];
                    for (int i = 0; i < first.Length; i++)
                        m_headers[i] = "Column" + (i + 1);
                    return m_headers;
                }
                m_headers = first;
                var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < m_headers.Length; i++)
                {
                    if (names.Add(m_headers[i]))
                        continue;
                    string strMessage = string.Format("The header field '{0}' is used more than once.", m_headers[i]);
                    HandleParseError(new MalformedCsvException(strMessage, -1, i, new DuplicateNameException(strMessage)));
                    m_headers[i] += "_" + (i + 1);
                    names.Add(m_headers[i]);
                }
                return m_headers;
            }
        }

        public override bool Read()
        {
            int nFieldCount = Headers.Length;
            while (true)
            {
                m_nBadField = -1;
                string[] record = m_pending ?? m_objParser.Read();
                m_pending = null;
                if (record == null)
                {
                    m_current = null;
                    return false;
                }
                m_nRecordIndex++;
                int nBadField = m_nBadField >= 0 ? m_nBadField : record.Length != nFieldCount ? Math.Min(record.Length, nFieldCount) : -1;
                if (nBadField < 0)
                {
                    m_current = record;
                    return true;
                }
                HandleParseError(new MalformedCsvException(string.Format("The CSV appears to be corrupt near record '{0}' field '{1}'.", m_nRecordIndex, nBadField), m_nRecordIndex, nBadField, null));
            }
        }

        public override DataTable GetSchemaTable()
        {
            DataTable dtSchema = new DataTable("SchemaTable");
            dtSchema.Columns.Add(SchemaTableColumn.ColumnName, typeof(string));
            dtSchema.Columns.Add(SchemaTableColumn.ColumnOrdinal, typeof(int));
            dtSchema.Columns.Add(SchemaTableColumn.DataType, typeof(Type));
            dtSchema.Columns.Add(SchemaTableColumn.AllowDBNull, typeof(bool));
            dtSchema.Columns.Add(SchemaTableColumn.ColumnSize, typeof(int));
            for (int i = 0; i < Headers.Length; i++)
                dtSchema.Rows.Add(Headers[i], i, typeof(string), true, -1);
            return dtSchema;
        }

        public override int FieldCount { get { return Headers.Length; } }
        public override string GetName(int ordinal) { return Headers[ordinal]; }
        public override Type GetFieldType(int ordinal) { return typeof(string); }
        public override string GetDataTypeName(int ordinal) { return typeof(string).Name; }
        /// <summary>
        /// A name that is not found gives -1, so the indexer by name then fails on the array, where
        /// the data reader contract has GetOrdinal throw IndexOutOfRangeException.
        /// </summary>
        public override int GetOrdinal(string name) { return Array.FindIndex(Headers, h => string.Equals(h, name, StringComparison.OrdinalIgnoreCase)); }
        public override string GetString(int ordinal) { return m_current[ordinal]; }
        public override object GetValue(int ordinal) { return m_current[ordinal]; }
        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public override bool IsDBNull(int ordinal) { return false; }

        public override int GetValues(object[] values)
        {
            int nCount = Math.Min(values.Length, m_current.Length);
            Array.Copy(m_current, values, nCount);
            return nCount;
        }

        public override int Depth { get { return 0; } }
        /// <summary>
        /// This is true even for an input with no records, where a data reader reports whether it
        /// holds any row.
        /// </summary>
        public override bool HasRows { get { return true; } }
        public override bool IsClosed { get { return m_bClosed; } }
        public override int RecordsAffected { get { return -1; } }
        public override bool NextResult() { return false; }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }

        public override void Close()
        {
            if (!m_bClosed)
                m_objParser.Dispose();
            m_bClosed = true;
        }

        protected override void Dispose(bool disposing)
        {
            Close();
            base.Dispose(disposing);
        }

        // Typed getters: the reader holds text only.
        public override bool GetBoolean(int ordinal) { throw new NotSupportedException(); }
        public override byte GetByte(int ordinal) { throw new NotSupportedException(); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { throw new NotSupportedException(); }
        public override char GetChar(int ordinal) { throw new NotSupportedException(); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { throw new NotSupportedException(); }
        public override DateTime GetDateTime(int ordinal) { throw new NotSupportedException(); }
        public override decimal GetDecimal(int ordinal) { throw new NotSupportedException(); }
        public override double GetDouble(int ordinal) { throw new NotSupportedException(); }
        public override float GetFloat(int ordinal) { throw new NotSupportedException(); }
        public override Guid GetGuid(int ordinal) { throw new NotSupportedException(); }
        public override short GetInt16(int ordinal) { throw new NotSupportedException(); }
        public override int GetInt32(int ordinal) { throw new NotSupportedException(); }
        public override long GetInt64(int ordinal) { throw new NotSupportedException(); }
    }
}
