// Stand-in for a Microsoft SQL Server, which does not run here. A small TDS 7.4 listener on 127.0.0.1
// that Mono's managed SqlClient talks to: PRELOGIN is answered without encryption, LOGIN7 (SQL logins
// only; Windows authentication is not offered) opens a MariaDB connection as the login's user and
// password in the login's database, and every SQL batch runs on that connection. Results go back as
// COLMETADATA (all columns NVARCHAR), ROW and DONE tokens, failures as ERROR tokens.
// T-SQL that MariaDB lacks is rewritten first: [name] quoting becomes `name`, master..sysdatabases the
// schema list, INFORMATION_SCHEMA.TABLES the tables of the current database only.
// Usage: mono SqlServerStandIn.exe PORT   (or the environment variable SQLSERVER_STANDIN_PORT);
// MariaDB is reached at 127.0.0.1:3306 unless SQLSERVER_STANDIN_MARIADB names another host:port.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using MySql.Data.MySqlClient;

namespace SqlServerStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            string strPort = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_PORT");
            int nPort;
            if (!int.TryParse(strPort, out nPort))
            {
                Console.Error.WriteLine("usage: SqlServerStandIn.exe PORT (or set SQLSERVER_STANDIN_PORT)");
                return 2;
            }
            var listener = new TcpListener(IPAddress.Loopback, nPort);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + nPort);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => new Session(client).Run()) { IsBackground = true }.Start();
            }
        }
    }

    /// <summary>One client connection: reads TDS messages and answers each.</summary>
    sealed class Session
    {
        const int PacketSize = 4096;
        const byte TypeSqlBatch = 0x01, TypeAttention = 0x06, TypeLogin7 = 0x10, TypePrelogin = 0x12, TypeReply = 0x04;
        const ushort DoneMore = 0x0001, DoneError = 0x0002, DoneCount = 0x0010, DoneAttn = 0x0020;
        // SQL_Latin1_General_CP1_CI_AS: LCID 0x0409, case insensitive, sort id 52.
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        readonly TcpClient m_client;
        readonly NetworkStream m_stream;
        MySqlConnection m_objMariaDb;
        byte m_nPacketId;

        public Session(TcpClient client)
        {
            m_client = client;
            m_stream = client.GetStream();
        }

        public void Run()
        {
            try
            {
                byte nType;
                byte[] message;
                while ((message = ReadMessage(out nType)) != null)
                {
                    if (nType == TypePrelogin) Prelogin();
                    else if (nType == TypeLogin7) Login(message);
                    else if (nType == TypeSqlBatch) Batch(message);
                    else if (nType == TypeAttention) Send(Done(new BinaryWriter(new MemoryStream()), DoneAttn, 0));
                    else
                    {
                        var w = Tokens();
                        // Any other message type is refused with an error, including the RPC
                        // requests that SqlClient sends for commands with parameters and stored
                        // procedure calls, which SQL Server runs.
                        Error(w, 50000, 16, "The SQL Server stand-in does not serve TDS message type " + nType + ".");
                        Send(Done(w, DoneError, 0));
                    }
                }
            }
            catch (IOException) { }
            catch (Exception exc) { Console.WriteLine("session ended: " + exc); }
            finally
            {
                if (m_objMariaDb != null) m_objMariaDb.Dispose();
                m_client.Close();
            }
        }

        /// <summary>PRELOGIN: version 15.0, encryption not supported, instance ok, no MARS.</summary>
        void Prelogin()
        {
            var options = new List<KeyValuePair<byte, byte[]>>
            {
                new KeyValuePair<byte, byte[]>(0, new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }),
                new KeyValuePair<byte, byte[]>(1, new byte[] { 2 }),
                new KeyValuePair<byte, byte[]>(2, new byte[] { 0 }),
                new KeyValuePair<byte, byte[]>(3, new byte[0]),
                new KeyValuePair<byte, byte[]>(4, new byte[] { 0 }),
            };
            var w = Tokens();
            int nOffset = options.Count * 5 + 1;
            foreach (var option in options)
            {
                w.Write(option.Key);
                WriteBigEndian(w, (ushort)nOffset);
                WriteBigEndian(w, (ushort)option.Value.Length);
                nOffset += option.Value.Length;
            }
            w.Write((byte)0xFF);
            foreach (var option in options)
                w.Write(option.Value);
            Send(w);
        }

        /// <summary>LOGIN7: user, scrambled password and database from the offset table; the MariaDB login decides.</summary>
        void Login(byte[] login)
        {
            bool bIntegrated = (login[25] & 0x80) != 0;
            string strUser = LoginString(login, 40);
            string strPassword = LoginString(login, 44, true);
            string strDatabase = LoginString(login, 68);
            Console.WriteLine("login: user '{0}', database '{1}'{2}", strUser, strDatabase, bIntegrated ? ", integrated" : "");

            var w = Tokens();
            if (bIntegrated)
            {
                Error(w, 18452, 14, "Login failed. The login is from an untrusted domain and cannot be used with Integrated authentication.");
                Send(Done(w, DoneError, 0));
                return;
            }
            var builder = new MySqlConnectionStringBuilder();
            string[] mariaDb = (Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_MARIADB") ?? "127.0.0.1:3306").Split(':');
            builder.Server = mariaDb[0];
            builder.Port = uint.Parse(mariaDb[1]);
            builder.UserID = strUser;
            builder.Password = strPassword;
            builder.Database = strDatabase;
            builder.SslMode = MySqlSslMode.Disabled;
            builder.CharacterSet = "utf8mb4";
            builder.Pooling = false;
            try
            {
                m_objMariaDb = new MySqlConnection(builder.ConnectionString);
                m_objMariaDb.Open();
            }
            catch (Exception exc)
            {
                m_objMariaDb = null;
                Error(w, 18456, 14, string.Format("Login failed for user '{0}'. {1}", strUser, exc.Message));
                Send(Done(w, DoneError, 0));
                return;
            }

            string strCurrent = strDatabase == string.Empty ? "master" : strDatabase;
            EnvChange(w, 1, strCurrent, "master");
            EnvChange(w, 7, Collation, new byte[0]);
            EnvChange(w, 4, PacketSize.ToString(CultureInfo.InvariantCulture), PacketSize.ToString(CultureInfo.InvariantCulture));
            // LOGINACK: T-SQL interface, TDS 7.4, program name and version 15.0.2000.
            string strProgram = "SQL Server stand-in";
            w.Write((byte)0xAD);
            w.Write((ushort)(1 + 4 + 1 + strProgram.Length * 2 + 4));
            w.Write((byte)1);
            w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            BVarChar(w, strProgram);
            w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            Send(Done(w, 0, 0));
        }

        /// <summary>SQL batch: skips ALL_HEADERS, runs the rewritten text on MariaDB and returns every result set.</summary>
        void Batch(byte[] batch)
        {
            int nHeaders = BitConverter.ToInt32(batch, 0);
            string strSql = Encoding.Unicode.GetString(batch, nHeaders, batch.Length - nHeaders);
            string strMariaDb = Rewrite(strSql);
            Console.WriteLine("batch: {0}\n   as: {1}", strSql, strMariaDb);

            var w = Tokens();
            if (m_objMariaDb == null)
            {
                Error(w, 18456, 14, "Login failed: the connection has not logged in.");
                Send(Done(w, DoneError, 0));
                return;
            }
            try
            {
                using (var command = new MySqlCommand(strMariaDb, m_objMariaDb))
                using (MySqlDataReader reader = command.ExecuteReader())
                {
                    bool bResultSet = false, bMore = true;
                    while (bMore)
                    {
                        if (reader.FieldCount == 0)
                        {
                            bMore = reader.NextResult();
                            continue;
                        }
                        bResultSet = true;
                        // COLMETADATA: every column NVARCHAR(4000), nullable.
                        w.Write((byte)0x81);
                        w.Write((ushort)reader.FieldCount);
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            w.Write((uint)0);
                            w.Write((ushort)0x0001);
                            w.Write((byte)0xE7);
                            w.Write((ushort)8000);
                            w.Write(Collation);
                            BVarChar(w, reader.GetName(i));
                        }
                        long nRows = 0;
                        while (reader.Read())
                        {
                            w.Write((byte)0xD1);
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                if (reader.IsDBNull(i))
                                {
                                    w.Write((ushort)0xFFFF);
                                    continue;
                                }
                                string strValue = Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture);
                                // Values longer than 4000 characters are cut off here, whereas SQL
                                // Server sends the column's whole value.
                                if (strValue.Length > 4000) strValue = strValue.Substring(0, 4000);
                                w.Write((ushort)(strValue.Length * 2));
                                w.Write(Encoding.Unicode.GetBytes(strValue));
                            }
                            nRows++;
                        }
                        bMore = reader.NextResult();
                        Done(w, (ushort)(DoneCount | (bMore ? DoneMore : 0)), nRows);
                    }
                    if (!bResultSet)
                        Done(w, DoneCount, Math.Max(reader.RecordsAffected, 0));
                }
            }
            catch (Exception exc)
            {
                var objMySql = exc as MySqlException;
                // The reported error numbers are MariaDB's own (or 50000), so they do not match
                // the numbers SQL Server gives for the same failure.
                Error(w, objMySql != null && objMySql.Number != 0 ? objMySql.Number : 50000, 16, exc.Message);
                Done(w, DoneError, 0);
            }
            Send(w);
        }

        /// <summary>T-SQL to MariaDB: [name] quoting outside string literals, and the two catalog views SQLServer.cs reads.</summary>
        static string Rewrite(string strSql)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < strSql.Length; i++)
            {
                char c = strSql[i];
                if (c == '\'')
                {
                    int j = i + 1;
                    while (j < strSql.Length && (strSql[j] != '\'' || (j + 1 < strSql.Length && strSql[j + 1] == '\'')))
                        j += strSql[j] == '\'' ? 2 : 1;
                    sb.Append(strSql, i, Math.Min(j + 1, strSql.Length) - i);
                    i = j;
                }
                else if (c == '[')
                {
                    var name = new StringBuilder();
                    int j = i + 1;
                    for (; j < strSql.Length && (strSql[j] != ']' || (j + 1 < strSql.Length && strSql[j + 1] == ']')); j++)
                    {
                        name.Append(strSql[j]);
                        if (strSql[j] == ']') j++;
                    }
                    sb.Append('`').Append(name.Replace("`", "``")).Append('`');
                    i = j;
                }
                else
                    sb.Append(c);
            }
            string strResult = Regex.Replace(sb.ToString(), @"\bmaster\s*\.\s*(dbo\s*)?\.\s*sysdatabases\b",
                "(SELECT SCHEMA_NAME AS name FROM information_schema.SCHEMATA) AS sysdatabases", RegexOptions.IgnoreCase);
            return Regex.Replace(strResult, @"\bINFORMATION_SCHEMA\s*\.\s*TABLES\b",
                "(SELECT * FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE()) AS TABLES", RegexOptions.IgnoreCase);
        }

        /// <summary>A LOGIN7 string from its offset/length pair; the password's bytes are unscrambled (XOR 0xA5, then nibbles swapped).</summary>
        static string LoginString(byte[] login, int nPos, bool bPassword = false)
        {
            int nOffset = BitConverter.ToUInt16(login, nPos), nChars = BitConverter.ToUInt16(login, nPos + 2);
            byte[] bytes = new byte[nChars * 2];
            Array.Copy(login, nOffset, bytes, 0, bytes.Length);
            if (bPassword)
                for (int i = 0; i < bytes.Length; i++)
                {
                    int b = bytes[i] ^ 0xA5;
                    bytes[i] = (byte)(((b & 0x0F) << 4) | (b >> 4));
                }
            return Encoding.Unicode.GetString(bytes);
        }

        static BinaryWriter Tokens() { return new BinaryWriter(new MemoryStream()); }

        static void Error(BinaryWriter w, int nNumber, byte nClass, string strMessage)
        {
            string strServer = "127.0.0.1";
            w.Write((byte)0xAA);
            w.Write((ushort)(4 + 1 + 1 + 2 + strMessage.Length * 2 + 1 + strServer.Length * 2 + 1 + 4));
            w.Write(nNumber);
            w.Write((byte)1);
            w.Write(nClass);
            w.Write((ushort)strMessage.Length);
            w.Write(Encoding.Unicode.GetBytes(strMessage));
            BVarChar(w, strServer);
            BVarChar(w, string.Empty);
            // The line number is always 1 and the server name fixed, whereas SQL Server reports
            // the batch line that failed and its own instance name.
            w.Write(1);
            Console.WriteLine("error {0}: {1}", nNumber, strMessage);
        }

        static BinaryWriter Done(BinaryWriter w, ushort nStatus, long nRows)
        {
            w.Write((byte)0xFD);
            w.Write(nStatus);
            w.Write((ushort)0xC1);
            w.Write(nRows);
            return w;
        }

        static void EnvChange(BinaryWriter w, byte nType, string strNew, string strOld)
        {
            w.Write((byte)0xE3);
            w.Write((ushort)(1 + 1 + strNew.Length * 2 + 1 + strOld.Length * 2));
            w.Write(nType);
            BVarChar(w, strNew);
            BVarChar(w, strOld);
        }

        static void EnvChange(BinaryWriter w, byte nType, byte[] newValue, byte[] oldValue)
        {
            w.Write((byte)0xE3);
            w.Write((ushort)(1 + 1 + newValue.Length + 1 + oldValue.Length));
            w.Write(nType);
            w.Write((byte)newValue.Length);
            w.Write(newValue);
            w.Write((byte)oldValue.Length);
            w.Write(oldValue);
        }

        static void BVarChar(BinaryWriter w, string strValue)
        {
            w.Write((byte)strValue.Length);
            w.Write(Encoding.Unicode.GetBytes(strValue));
        }

        static void WriteBigEndian(BinaryWriter w, ushort nValue)
        {
            w.Write((byte)(nValue >> 8));
            w.Write((byte)nValue);
        }

        /// <summary>Reads packets up to the one marked end-of-message; null when the client has gone.</summary>
        byte[] ReadMessage(out byte nType)
        {
            nType = 0;
            var message = new MemoryStream();
            byte[] header = new byte[8];
            while (true)
            {
                if (!ReadExactly(header)) return null;
                nType = header[0];
                byte[] payload = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadExactly(payload)) return null;
                message.Write(payload, 0, payload.Length);
                if ((header[1] & 0x01) != 0) return message.ToArray();
            }
        }

        bool ReadExactly(byte[] buffer)
        {
            for (int nRead = 0, n; nRead < buffer.Length; nRead += n)
                if ((n = m_stream.Read(buffer, nRead, buffer.Length - nRead)) == 0) return false;
            return true;
        }

        /// <summary>Sends the written tokens as a reply message, split into packets of the negotiated size.</summary>
        void Send(BinaryWriter w)
        {
            byte[] data = ((MemoryStream)w.BaseStream).ToArray();
            int nPos = 0;
            do
            {
                int nChunk = Math.Min(PacketSize - 8, data.Length - nPos);
                bool bLast = nPos + nChunk == data.Length;
                int nLength = nChunk + 8;
                m_stream.Write(new byte[] { TypeReply, (byte)(bLast ? 1 : 0), (byte)(nLength >> 8), (byte)nLength, 0, 0, ++m_nPacketId, 0 }, 0, 8);
                m_stream.Write(data, nPos, nChunk);
                nPos += nChunk;
            } while (nPos < data.Length);
        }
    }
}
