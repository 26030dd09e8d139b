// STAND-IN: not the messaging server's COM library. This small class library carries only the
// members that the six parts call, and keeps the server's state in plain files in one folder,
// named by the environment variable AXMMCFG_DATA, so that separate programs see the same data:
//   options.ini   StandaloneProcessing=1|0 and BulkWizardLogFile=<path>
//   channels.txt  one channel a line: TYPE;ID;Description;Enabled (TYPE is SMTP, POP3, SMPP, HTTP or GSMMODEM)
//   messages.xml  the message database (a DataTable with its schema), nextid.txt its ID counter
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;

namespace AXMMCFGLib
{
    internal static class Store
    {
        public const int ERR_SUCCESS = 0;
        public const int ERR_NO_DATA_FOLDER = 15001;
        public const int ERR_NOT_OPEN = 15010;
        public const int ERR_INVALID_FILTER = 15011;
        public const int ERR_FILE = 15012;
        public const int ERR_NO_MORE_ITEMS = 15022;

        public static string Folder
        {
            get { return Environment.GetEnvironmentVariable("AXMMCFG_DATA") ?? string.Empty; }
        }

        public static bool FolderExists
        {
            get { return Folder != string.Empty && Directory.Exists(Folder); }
        }

        public static string PathOf(string strName)
        {
            return Path.Combine(Folder, strName);
        }

        public static string GetErrorDescription(int nError)
        {
            switch (nError)
            {
                case ERR_SUCCESS: return "Success";
                case ERR_NO_DATA_FOLDER: return "The data folder named by AXMMCFG_DATA does not exist.";
                case ERR_NOT_OPEN: return "The message database is not open.";
                case ERR_INVALID_FILTER: return "Invalid filter or sort expression.";
                case ERR_FILE: return "The data files could not be read or written.";
                case ERR_NO_MORE_ITEMS: return "No more items found.";
                default: return string.Format("Unknown error ({0}).", nError);
            }
        }

        /// <summary>Reads options.ini into a name/value map; a missing file gives an empty map.</summary>
        public static Dictionary<string, string> ReadOptions()
        {
            var options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string strFile = PathOf("options.ini");
            if (!File.Exists(strFile))
                return options;
            foreach (string strLine in File.ReadAllLines(strFile))
            {
                int nPos = strLine.IndexOf('=');
                if (nPos > 0)
                    options[strLine.Substring(0, nPos).Trim()] = strLine.Substring(nPos + 1).Trim();
            }
            return options;
        }

        /// <summary>Reads channels.txt into a table with the columns type, ID, description and enabled.</summary>
        public static DataTable ReadChannels()
        {
            DataTable dtChannels = new DataTable("channels");
            dtChannels.Columns.Add("type", typeof(string));
            dtChannels.Columns.Add("ID", typeof(int));
            dtChannels.Columns.Add("description", typeof(string));
            dtChannels.Columns.Add("enabled", typeof(bool));
            string strFile = PathOf("channels.txt");
            if (!File.Exists(strFile))
                return dtChannels;
            foreach (string strLine in File.ReadAllLines(strFile))
            {
                string[] fields = strLine.Split(';');
                if (fields.Length < 3 || strLine.TrimStart().StartsWith("#"))
                    continue;
                bool bEnabled = fields.Length < 4 || fields[3].Trim() == "1" || fields[3].Trim().ToLower() == "true";
                dtChannels.Rows.Add(fields[0].Trim().ToUpper(), int.Parse(fields[1].Trim()), fields[2].Trim(), bEnabled);
            }
            return dtChannels;
        }

        public static DataTable NewMessageTable()
        {
            DataTable dtMessages = new DataTable("message");
            dtMessages.Columns.Add("ID", typeof(int));
            foreach (string strName in new[] { "direction", "type", "status", "statusdetails", "bodyformat", "charset", "priority", "modifier", "channel" })
                dtMessages.Columns.Add(strName, typeof(int));
            foreach (string strName in new[] { "fromaddress", "toaddress", "ccaddress", "bccaddress", "subject", "body", "scheduledtime" })
                dtMessages.Columns.Add(strName, typeof(string));
            dtMessages.PrimaryKey = new[] { dtMessages.Columns["ID"] };
            return dtMessages;
        }

        public static DataTable ReadMessages()
        {
            DataTable dtMessages = NewMessageTable();
            string strFile = PathOf("messages.xml");
            if (File.Exists(strFile))
                dtMessages.ReadXml(strFile);
            return dtMessages;
        }

        public static void WriteMessages(DataTable dtMessages)
        {
            string strTemp = PathOf("messages.xml.tmp");
            dtMessages.WriteXml(strTemp, XmlWriteMode.WriteSchema);
            if (File.Exists(PathOf("messages.xml")))
                File.Delete(PathOf("messages.xml"));
            File.Move(strTemp, PathOf("messages.xml"));
        }

        /// <summary>
        /// Runs the action while holding messages.lock, so that programs writing at the same time do
        /// not lose each other's changes.
        /// </summary>
        public static void Locked(Action action)
        {
            string strLock = PathOf("messages.lock");
            FileStream objLock = null;
            for (int i = 0; objLock == null; i++)
            {
                try
                {
                    objLock = new FileStream(strLock, FileMode.CreateNew, FileAccess.Write, FileShare.None, 1, FileOptions.DeleteOnClose);
                }
                catch (IOException)
                {
                    // A lock left behind by a program that was killed is taken over after 10 seconds.
                    if (i > 200 || DateTime.UtcNow - File.GetLastWriteTimeUtc(strLock) > TimeSpan.FromSeconds(10))
                        File.Delete(strLock);
                    Thread.Sleep(50);
                }
            }
            try
            {
                action();
            }
            finally
            {
                objLock.Close();
                File.Delete(strLock);
            }
        }
    }
}
