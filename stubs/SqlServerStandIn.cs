// Stand-in for the account database's SQL Server: a TDS listener on 127.0.0.1, at a free port, that
// serves one in-memory SQLite database set up from the SQL scripts it is given. It answers PRELOGIN and
// LOGIN7, and runs each sp_executesql statement with its nvarchar parameters on SQLite, sending back
// integer columns, or SQLite's error as a server error. It handles only what SqlClient sends for the
// plug-in's command.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;

namespace Stubs
{
    public class SqlServerStandIn
    {
        readonly SqliteConnection db = new SqliteConnection("Data Source=:memory:");
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        public SqlServerStandIn(params string[] scripts)
        {
            db.Open();
            foreach (string script in scripts)
            {
                using (SqliteCommand cmd = new SqliteCommand(File.ReadAllText(script), db))
                {
                    cmd.ExecuteNonQuery();
                }
            }
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public string ConnectionString
        {
            get { return "Data Source=127.0.0.1," + ((IPEndPoint)listener.LocalEndpoint).Port + ";User ID=sa;Password=sa"; }
        }

        void Accept()
        {
            while (true)
            {
                NetworkStream s = listener.AcceptTcpClient().GetStream();
                new Thread(() => Serve(s)) { IsBackground = true }.Start();
            }
        }

        void Serve(NetworkStream s)
        {
            byte[] head = new byte[8];
            try
            {
                while (true)
                {
                    // A message spans packets until the header's status has EOM (0x01).
                    MemoryStream msg = new MemoryStream();
                    do
                    {
                        Read(s, head);
                        byte[] body = new byte[(head[2] << 8 | head[3]) - 8];
                        Read(s, body);
                        msg.Write(body, 0, body.Length);
                    } while ((head[1] & 1) == 0);
                    byte[] reply;
                    // Every PRELOGIN and LOGIN7 is answered without checking the credentials,
                    // unlike SQL Server, which rejects a wrong login. Any other message type is
                    // parsed as an sp_executesql RPC.
                    if (head[0] == 0x12)
                    {
                        // PRELOGIN: version, and no encryption.
                        reply = Hex("00001A0006 0100200001 0200210001 0300220000 0400220001 FF 0F0007D00000 02 00 00");
                    }
                    else if (head[0] == 0x10)
                    {
                        // LOGIN7: collation ENVCHANGE, LOGINACK, DONE.
                        reply = Hex("E3080007050904D0003400 AD0A00 01 74000004 00 00000000 FD00000000 0000000000000000");
                    }
                    else
                    {
                        reply = Execute(msg.ToArray());
                    }
                    byte[] packet = new byte[reply.Length + 8];
                    packet[0] = 0x04;
                    packet[1] = 0x01;
                    packet[2] = (byte)(packet.Length >> 8);
                    packet[3] = (byte)packet.Length;
                    packet[6] = 1;
                    reply.CopyTo(packet, 8);
                    s.Write(packet, 0, packet.Length);
                }
            }
            catch (IOException)
            {
                // The client has closed the connection.
            }
        }

        // An sp_executesql RPC: ALL_HEADERS, FFFF 0A00, 2 option bytes, then the statement, its declaration
        // and the parameters, each an nvarchar.
        byte[] Execute(byte[] m)
        {
            MemoryStream o = new MemoryStream();
            BinaryWriter w = new BinaryWriter(o);
            using (SqliteCommand cmd = new SqliteCommand(db))
            {
                int p = BitConverter.ToInt32(m, 0) + 6;
                for (int n = 0; p < m.Length; n++)
                {
                    string name = Encoding.Unicode.GetString(m, p + 1, m[p] * 2);
                    // name, status byte, E7, max length, collation
                    p += 1 + m[p] * 2 + 1 + 1 + 2 + 5;
                    int length = BitConverter.ToUInt16(m, p);
                    p += 2;
                    object value = DBNull.Value;
                    if (length != 0xFFFF)
                    {
                        value = Encoding.Unicode.GetString(m, p, length);
                        p += length;
                    }
                    if (n == 0)
                    {
                        cmd.CommandText = (string)value;
                    }
                    else if (n > 1)
                    {
                        cmd.Parameters.AddWithValue(name, value);
                    }
                }
                try
                {
                    lock (db)
                    {
                        using (SqliteDataReader r = cmd.ExecuteReader())
                        {
                            w.Write((byte)0x81);
                            w.Write((short)r.FieldCount);
                            for (int i = 0; i < r.FieldCount; i++)
                            {
                                // Every column is announced and sent as a 4-byte int, whatever its
                                // SQLite type, unlike SQL Server, which describes each column with
                                // its own type.
                                w.Write(Hex("00000000 0900 26 04 00"));
                            }
                            long rows = 0;
                            for (; r.Read(); rows++)
                            {
                                w.Write((byte)0xD1);
                                for (int i = 0; i < r.FieldCount; i++)
                                {
                                    w.Write((byte)4);
                                    w.Write(Convert.ToInt32(r[i]));
                                }
                            }
                            w.Write(Hex("FD 1000 C100"));
                            w.Write(rows);
                        }
                    }
                }
                catch (SqliteException e)
                {
                    // ERROR of class 16, then DONE with its error bit.
                    byte[] text = Encoding.Unicode.GetBytes(e.Message);
                    o.SetLength(0);
                    w.Write((byte)0xAA);
                    w.Write((short)(text.Length + 14));
                    // Every SQLite error goes out with number 50000 and class 16, unlike SQL
                    // Server, which reports each error with its own number and severity.
                    w.Write(50000);
                    w.Write((byte)1);
                    w.Write((byte)16);
                    w.Write((short)(text.Length / 2));
                    w.Write(text);
                    w.Write(Hex("00 00 00000000 FD 0200 C100 0000000000000000"));
                }
            }
            return o.ToArray();
        }

        static void Read(Stream s, byte[] buffer)
        {
            for (int got = 0, n; got < buffer.Length; got += n)
            {
                if ((n = s.Read(buffer, got, buffer.Length - got)) == 0)
                {
                    throw new IOException();
                }
            }
        }

        static byte[] Hex(string hex)
        {
            hex = hex.Replace(" ", "");
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return bytes;
        }
    }
}
