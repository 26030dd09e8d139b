// STAND-IN (see Store.cs): the server's channels, read from channels.txt in the data folder.
using System.Data;

namespace AXMMCFGLib
{
    public interface IChannel
    {
        int ID { get; }
        string Description { get; }
        bool Enabled { get; }
    }

    public interface ISmtpChannel : IChannel { }
    public interface ISmppChannel : IChannel { }
    public interface IHttpChannel : IChannel { }
    public interface IGsmModemChannel : IChannel { }

    public class Channel : IChannel
    {
        public int ID { get; internal set; }
        public string Description { get; internal set; }
        public bool Enabled { get; internal set; }
    }

    public class SmtpChannel : Channel, ISmtpChannel { }
    public class Pop3Channel : Channel { }
    public class SmppChannel : Channel, ISmppChannel { }
    public class HttpChannel : Channel, IHttpChannel { }
    public class GsmModemChannel : Channel, IGsmModemChannel { }

    public interface IChannels
    {
        int LastError { get; }
        int CountChannels(int nType, string strFilter);
        object FindFirstSmtp(string strFilter);
        object FindNextSmtp();
        object FindFirstPop3(string strFilter);
        object FindNextPop3();
        object FindFirstSmpp(string strFilter);
        object FindNextSmpp();
        object FindFirstHttp(string strFilter);
        object FindNextHttp();
        object FindFirstGsmModem(string strFilter);
        object FindNextGsmModem();
    }

    public class Channels : IChannels
    {
        private static readonly string[] m_typeNames = { "", "SMTP", "POP3", "SMPP", "HTTP", "GSMMODEM" };
        private DataRow[] m_rows = new DataRow[0];
        private int m_nNext;

        public int LastError { get; private set; }

        private DataRow[] Select(int nType, string strFilter)
        {
            LastError = Store.FolderExists ? Store.ERR_SUCCESS : Store.ERR_NO_DATA_FOLDER;
            if (LastError != Store.ERR_SUCCESS)
                return new DataRow[0];
            string strRule = string.Format("type = '{0}'", m_typeNames[nType]);
            if (!string.IsNullOrEmpty(strFilter))
                strRule += " AND (" + strFilter + ")";
            try
            {
                return Store.ReadChannels().Select(strRule, "ID");
            }
            catch (System.Exception)
            {
                LastError = Store.ERR_INVALID_FILTER;
                return new DataRow[0];
            }
        }

        public int CountChannels(int nType, string strFilter)
        {
            return Select(nType, strFilter).Length;
        }

        private object FindFirst<T>(int nType, string strFilter) where T : Channel, new()
        {
            m_rows = Select(nType, strFilter);
            m_nNext = 0;
            return LastError == Store.ERR_SUCCESS ? FindNext<T>() : null;
        }

        private object FindNext<T>() where T : Channel, new()
        {
            if (m_nNext >= m_rows.Length)
            {
                LastError = Store.ERR_NO_MORE_ITEMS;
                return null;
            }
            DataRow row = m_rows[m_nNext++];
            LastError = Store.ERR_SUCCESS;
            return new T { ID = (int)row["ID"], Description = (string)row["description"], Enabled = (bool)row["enabled"] };
        }

        public object FindFirstSmtp(string strFilter) { return FindFirst<SmtpChannel>(1, strFilter); }
        public object FindNextSmtp() { return FindNext<SmtpChannel>(); }
        public object FindFirstPop3(string strFilter) { return FindFirst<Pop3Channel>(2, strFilter); }
        public object FindNextPop3() { return FindNext<Pop3Channel>(); }
        public object FindFirstSmpp(string strFilter) { return FindFirst<SmppChannel>(3, strFilter); }
        public object FindNextSmpp() { return FindNext<SmppChannel>(); }
        public object FindFirstHttp(string strFilter) { return FindFirst<HttpChannel>(4, strFilter); }
        public object FindNextHttp() { return FindNext<HttpChannel>(); }
        public object FindFirstGsmModem(string strFilter) { return FindFirst<GsmModemChannel>(5, strFilter); }
        public object FindNextGsmModem() { return FindNext<GsmModemChannel>(); }
    }

    public class ChannelsClass : Channels
    {
    }
}
