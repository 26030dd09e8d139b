// STAND-IN (see Store.cs): the message database, kept in messages.xml in the data folder. Filters
// and sort orders are DataTable expressions, e.g. "direction=1 AND status=2" or "ID = 5".
using System;
using System.Data;
using System.IO;
using System.Linq;

namespace AXMMCFGLib
{
    public interface IXMessage
    {
        int ID { get; }
        int DirectionID { get; set; }
        int TypeID { get; set; }
        int StatusID { get; set; }
        int StatusDetailsID { get; set; }
        int BodyFormatID { get; set; }
        int CharsetID { get; set; }
        int Priority { get; set; }
        int Modifier { get; set; }
        int ChannelID { get; set; }
        string FromAddress { get; set; }
        string ToAddress { get; set; }
        string CcAddress { get; set; }
        string BccAddress { get; set; }
        string Subject { get; set; }
        string Body { get; set; }
    }

    public class XMessage : IXMessage
    {
        public int ID { get; internal set; }
        public int DirectionID { get; set; }
        public int TypeID { get; set; }
        public int StatusID { get; set; }
        public int StatusDetailsID { get; set; }
        public int BodyFormatID { get; set; }
        public int CharsetID { get; set; }
        public int Priority { get; set; }
        public int Modifier { get; set; }
        public int ChannelID { get; set; }
        public string FromAddress { get; set; } = string.Empty;
        public string ToAddress { get; set; } = string.Empty;
        public string CcAddress { get; set; } = string.Empty;
        public string BccAddress { get; set; } = string.Empty;
        public string Subject { get; set; } = string.Empty;
        public string Body { get; set; } = string.Empty;
        public string ScheduledTime { get; set; } = string.Empty;

        // The same values under their other names.
        public int Direction { get { return DirectionID; } set { DirectionID = value; } }
        public int Type { get { return TypeID; } set { TypeID = value; } }
        public int Status { get { return StatusID; } set { StatusID = value; } }
        public int BodyFormat { get { return BodyFormatID; } set { BodyFormatID = value; } }

        internal void ToRow(DataRow row)
        {
            row["ID"] = ID; row["direction"] = DirectionID; row["type"] = TypeID; row["status"] = StatusID;
            row["statusdetails"] = StatusDetailsID; row["bodyformat"] = BodyFormatID; row["charset"] = CharsetID;
            row["priority"] = Priority; row["modifier"] = Modifier; row["channel"] = ChannelID;
            row["fromaddress"] = FromAddress; row["toaddress"] = ToAddress; row["ccaddress"] = CcAddress;
            row["bccaddress"] = BccAddress; row["subject"] = Subject; row["body"] = Body; row["scheduledtime"] = ScheduledTime;
        }

        internal static XMessage FromRow(DataRow row)
        {
            return new XMessage
            {
                ID = (int)row["ID"], DirectionID = (int)row["direction"], TypeID = (int)row["type"], StatusID = (int)row["status"],
                StatusDetailsID = (int)row["statusdetails"], BodyFormatID = (int)row["bodyformat"], CharsetID = (int)row["charset"],
                Priority = (int)row["priority"], Modifier = (int)row["modifier"], ChannelID = (int)row["channel"],
                FromAddress = row["fromaddress"].ToString(), ToAddress = row["toaddress"].ToString(), CcAddress = row["ccaddress"].ToString(),
                BccAddress = row["bccaddress"].ToString(), Subject = row["subject"].ToString(), Body = row["body"].ToString(),
                ScheduledTime = row["scheduledtime"].ToString()
            };
        }
    }

    public interface IXMessageDB
    {
        string GetErrorDescription(int nError);
    }

    public class XMessageDB : IXMessageDB
    {
        private bool m_bOpen;
        private XMessage[] m_found = new XMessage[0];
        private int m_nNext;

        public int LastError { get; private set; }
        public string Module { get { return "AXMMCFGLib (stand-in)"; } }
        public string Build { get { return "1.0.0"; } }
        public string Version { get { return "1.0"; } }

        public void Open(bool bReadWrite)
        {
            m_bOpen = Store.FolderExists;
            LastError = m_bOpen ? Store.ERR_SUCCESS : Store.ERR_NO_DATA_FOLDER;
        }

        public void Close()
        {
            m_bOpen = false;
            m_found = new XMessage[0];
            LastError = Store.ERR_SUCCESS;
        }

        /// <summary>Runs one read or change of the store; false (with LastError set) when it failed.</summary>
        private bool Run(Action action)
        {
            if (!m_bOpen)
            {
                LastError = Store.ERR_NOT_OPEN;
                return false;
            }
            try
            {
                Store.Locked(action);
                LastError = Store.ERR_SUCCESS;
                return true;
            }
            catch (Exception exc) when (exc is EvaluateException || exc is SyntaxErrorException || exc is IndexOutOfRangeException)
            {
                LastError = Store.ERR_INVALID_FILTER;
            }
            catch (Exception)
            {
                LastError = Store.ERR_FILE;
            }
            return false;
        }

        /// <summary>A new message with a new ID; it is stored by Save.</summary>
        public object Create()
        {
            XMessage objMessage = null;
            Run(() =>
            {
                string strCounter = Store.PathOf("nextid.txt");
                int nID = File.Exists(strCounter) ? int.Parse(File.ReadAllText(strCounter).Trim()) : 1;
                File.WriteAllText(strCounter, (nID + 1).ToString());
                objMessage = new XMessage { ID = nID };
            });
            return objMessage;
        }

        public void Save(ref object objMessage)
        {
            XMessage objRecord = (XMessage)objMessage;
            Run(() =>
            {
                DataTable dtMessages = Store.ReadMessages();
                DataRow row = dtMessages.Rows.Find(objRecord.ID);
                if (row == null)
                {
                    row = dtMessages.NewRow();
                    objRecord.ToRow(row);
                    dtMessages.Rows.Add(row);
                }
                else
                    objRecord.ToRow(row);
                Store.WriteMessages(dtMessages);
            });
        }

        public void Delete(string strFilter)
        {
            Run(() =>
            {
                DataTable dtMessages = Store.ReadMessages();
                foreach (DataRow row in dtMessages.Select(strFilter))
                    row.Delete();
                Store.WriteMessages(dtMessages);
            });
        }

        public int Count(string strFilter)
        {
            int nCount = 0;
            Run(() => nCount = Store.ReadMessages().Select(strFilter).Length);
            return nCount;
        }

        /// <summary>
        /// Takes the messages that match the filter, in the given order (by ID when none), at most
        /// nMax of them when nMax is above 0, and returns the first; null with LastError set when
        /// there is none.
        /// </summary>
        public object FindFirstMessage(string strFilter, string strOrder, int nMax)
        {
            m_found = new XMessage[0];
            m_nNext = 0;
            if (!Run(() =>
            {
                DataRow[] rows = Store.ReadMessages().Select(strFilter, string.IsNullOrEmpty(strOrder) ? "ID" : strOrder);
                m_found = rows.Take(nMax > 0 ? nMax : rows.Length).Select(XMessage.FromRow).ToArray();
            }))
                return null;
            return FindNextMessage();
        }

        public object FindNextMessage()
        {
            if (m_nNext >= m_found.Length)
            {
                LastError = Store.ERR_NO_MORE_ITEMS;
                return null;
            }
            LastError = Store.ERR_SUCCESS;
            return m_found[m_nNext++];
        }

        public string GetErrorDescription(int nError)
        {
            return Store.GetErrorDescription(nError);
        }
    }

    public class XMessageDBClass : XMessageDB
    {
    }
}
