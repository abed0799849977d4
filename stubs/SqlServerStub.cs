// Stand-in for SQL Server, not the real server: a TDS listener on the loopback address that speaks just enough
// of the protocol for the library's own SqlClient calls, keeps the ProjectRequest table in memory, and does what
// the procedures of src/DbContext/ProjectRequest.sql do. Anything else gets an error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStub
{
    public class Program
    {
        // SQL_Latin1_General_CP1_CI_AS: varchar values are in code page 1252
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        static readonly string[] Columns = { "ClientName", "Email", "PhoneNumber", "ProjectType", "Description", "UserIP" };
        static readonly Dictionary<int, byte[]> Rows = new Dictionary<int, byte[]>();

        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]));
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public static void Start(int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        static void Serve(TcpClient client)
        {
            using (client)
            {
                Stream s = client.GetStream();
                try
                {
                    while (true)
                    {
                        byte type;
                        byte[] m = Read(s, out type);
                        BinaryWriter w = new BinaryWriter(new MemoryStream());
                        if (type == 0x12)
                            w.Write(new byte[] { 1, 0, 6, 0, 1, 0xFF, 2 }); // ENCRYPTION: not supported
                        else if (type == 0x10)
                        {
                            // The login packet's user, password and database are never read, so
                            // any login succeeds, unlike SQL Server, which authenticates it.
                            w.Write(new byte[] { 0xE3, 8, 0, 7, 5 }); // ENVCHANGE collation
                            w.Write(Collation);
                            w.Write(new byte[] { 0, 0xAD, 12, 0, 1, 0x74, 0, 0, 4, 1, (byte)'S', 0, 12, 0, 0, 0 }); // LOGINACK TDS 7.4
                            Done(w, 0xFD, 0);
                        }
                        else
                        {
                            try { Rpc(type, m, w); }
                            catch (Exception e) { w = Error(e.Message); }
                        }
                        Send(s, ((MemoryStream)w.BaseStream).ToArray());
                    }
                }
                catch (IOException) { }
            }
        }

        static void Rpc(byte type, byte[] m, BinaryWriter w)
        {
            if (type != 3)
                throw new Exception("The stand-in takes only stored procedure calls.");
            int p = BitConverter.ToInt32(m, 0); // past ALL_HEADERS
            string proc = Encoding.Unicode.GetString(m, p + 2, 2 * BitConverter.ToUInt16(m, p));
            p += 4 + 2 * BitConverter.ToUInt16(m, p);
            Dictionary<string, string> args = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            int? id = null;
            while (p < m.Length)
            {
                string name = Encoding.Unicode.GetString(m, p + 1, 2 * m[p]);
                p += 2 + 2 * m[p];
                byte t = m[p++];
                if (t == 0x26)
                {
                    if (name == "@Identifier" && m[p + 1] == 4)
                        id = BitConverter.ToInt32(m, p + 2);
                    p += 2 + m[p + 1];
                    continue;
                }
                if (t != 0xE7 && t != 0xA7)
                    throw new Exception("Unsupported type 0x" + t.ToString("X2") + " of parameter " + name + ".");
                bool plp = BitConverter.ToUInt16(m, p) == 0xFFFF;
                // Skips the two-byte maximum length and the five collation bytes. The parameter's
                // own collation is ignored and varchar text is always read as code page 1252,
                // unlike SQL Server, which uses the collation sent.
                p += 7;
                long length = plp ? BitConverter.ToInt64(m, p) : BitConverter.ToUInt16(m, p);
                p += plp ? 8 : 2;
                if (plp ? length == -1 : length == 0xFFFF)
                    continue;
                MemoryStream value = new MemoryStream();
                if (plp)
                {
                    for (int chunk; (chunk = BitConverter.ToInt32(m, p)) > 0; p += 4 + chunk)
                        value.Write(m, p + 4, chunk);
                    p += 4;
                }
                else
                {
                    value.Write(m, p, (int)length);
                    p += (int)length;
                }
                args[name] = (t == 0xE7 ? Encoding.Unicode : Encoding.GetEncoding(1252)).GetString(value.ToArray());
            }
            if (id == null)
                throw new Exception("Procedure " + proc + " expects parameter '@Identifier', which was not supplied.");
            if (proc == "ProjectRequest_Save")
            {
                BinaryWriter row = new BinaryWriter(new MemoryStream());
                row.Write((byte)0xD1);
                row.Write(0); // RequestId, set below
                row.Write(id.Value);
                foreach (string column in Columns)
                {
                    string v;
                    byte[] text = args.TryGetValue("@" + column, out v) ? Encoding.Unicode.GetBytes(v) : null;
                    if (text == null)
                    {
                        row.Write(-1L); // PLP null
                        continue;
                    }
                    row.Write((long)text.Length);
                    if (text.Length > 0)
                    {
                        row.Write(text.Length);
                        row.Write(text);
                    }
                    row.Write(0);
                }
                DateTime now = DateTime.Now;
                row.Write((now.Date - new DateTime(1900, 1, 1)).Days);
                row.Write((int)(now.TimeOfDay.Ticks * 3 / 100000));
                byte[] saved = ((MemoryStream)row.BaseStream).ToArray();
                int newId;
                lock (Rows)
                {
                    if (Rows.ContainsKey(id.Value))
                        throw new Exception("Violation of UNIQUE KEY constraint. Cannot insert duplicate key in object 'dbo.ProjectRequest'. The duplicate key value is (" + id + ").");
                    // Identities come from the row count. A failed duplicate insert consumes none,
                    // unlike SQL Server, where a failed insert can still use up an identity value.
                    newId = Rows.Count + 1; // IDENTITY(1,1)
                    BitConverter.GetBytes(newId).CopyTo(saved, 1);
                    Rows[id.Value] = saved;
                }
                w.Write(new byte[] { 0xAC, 7, 0 }); // RETURNVALUE of the output parameter
                BVarChar(w, "@NewItemID");
                w.Write(new byte[] { 1, 0, 0, 0, 0, 0, 0, 0x26, 4, 4 });
                w.Write(newId);
            }
            else if (proc == "ProjectRequest_LoadByIdentifier")
            {
                w.Write((byte)0x81); // COLMETADATA: int and datetime as fixed types, strings as nvarchar(max)
                w.Write((ushort)(Columns.Length + 3));
                w.Write(new byte[] { 0, 0, 0, 0, 0, 0, 0x38 });
                BVarChar(w, "RequestId");
                w.Write(new byte[] { 0, 0, 0, 0, 0, 0, 0x38 });
                BVarChar(w, "Identifier");
                foreach (string column in Columns)
                {
                    w.Write(new byte[] { 0, 0, 0, 0, 1, 0, 0xE7, 0xFF, 0xFF });
                    w.Write(Collation);
                    BVarChar(w, column);
                }
                w.Write(new byte[] { 0, 0, 0, 0, 0, 0, 0x3D });
                BVarChar(w, "DateCreated");
                byte[] found;
                lock (Rows)
                    Rows.TryGetValue(id.Value, out found);
                if (found != null)
                    w.Write(found);
            }
            else
                throw new Exception("Could not find stored procedure '" + proc + "'.");
            Done(w, 0xFE, 0);
        }

        static BinaryWriter Error(string message)
        {
            BinaryWriter w = new BinaryWriter(new MemoryStream());
            w.Write((byte)0xAA);
            // Every error carries number 50000, state 1 and class 16, whatever the cause, unlike
            // SQL Server, which gives each error its own number, such as a key violation.
            w.Write((ushort)(14 + 2 * message.Length));
            w.Write(50000);
            w.Write(new byte[] { 1, 16 }); // state, class
            w.Write((ushort)message.Length);
            w.Write(Encoding.Unicode.GetBytes(message));
            w.Write(new byte[6]); // no server name, no procedure name, line 0
            Done(w, 0xFE, 2);
            return w;
        }

        static void Done(BinaryWriter w, byte token, ushort status)
        {
            w.Write(token);
            w.Write(status);
            w.Write((ushort)0);
            w.Write(0L);
        }

        static void BVarChar(BinaryWriter w, string text)
        {
            w.Write((byte)text.Length);
            w.Write(Encoding.Unicode.GetBytes(text));
        }

        static byte[] Read(Stream s, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            do
            {
                Fill(s, header);
                type = header[0];
                byte[] data = new byte[(header[2] << 8 | header[3]) - 8];
                Fill(s, data);
                message.Write(data, 0, data.Length);
            } while ((header[1] & 1) == 0);
            return message.ToArray();
        }

        static void Fill(Stream s, byte[] buffer)
        {
            for (int n = 0, r; n < buffer.Length; n += r)
                if ((r = s.Read(buffer, n, buffer.Length - n)) == 0)
                    throw new EndOfStreamException();
        }

        // Sends a reply in packets of the default size, 4096 bytes
        static void Send(Stream s, byte[] data)
        {
            for (int offset = 0; ; offset += 4088)
            {
                int n = Math.Min(4088, data.Length - offset);
                bool last = offset + n == data.Length;
                s.Write(new byte[] { 4, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, 1, 0 }, 0, 8);
                s.Write(data, offset, n);
                if (last)
                    return;
            }
        }
    }
}
