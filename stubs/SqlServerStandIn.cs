// A plain stand-in for SQL Server, for the tests and the example only: SQL Server cannot run on these
// machines. It speaks just enough TDS on loopback for SqlClient to pre-login without TLS, log in (no
// password check) and call a stored procedure, and answers each call with the rows held for its name.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs
{
    /// <summary>
    /// Listens on a free loopback port and serves each connection on a background thread. Int columns go
    /// out as INTN(4), string columns as NVARCHAR, DBNull as NULL; a name it holds nothing for gets SQL
    /// Server's error 2812.
    /// </summary>
    public class SqlServerStandIn
    {
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        /// <summary>
        /// The rows each stored procedure answers with, by its name; filled before any call.
        /// </summary>
        public Dictionary<string, DataTable> Results { get; } = new Dictionary<string, DataTable>(StringComparer.OrdinalIgnoreCase);

        public int Port { get; }

        public string ConnectionString
        {
            get { return "Data Source=127.0.0.1," + Port + ";User ID=shop;Password=shop;Pooling=false"; }
        }

        public SqlServerStandIn()
        {
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Start(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    Start(() => Serve(client));
                }
            });
        }

        static void Start(ThreadStart work)
        {
            new Thread(work) { IsBackground = true }.Start();
        }

        void Serve(TcpClient client)
        {
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    byte type;
                    byte[] message;
                    while ((message = Read(stream, out type)) != null)
                    {
                        if (type == 0x12)
                            Send(stream, PreLogin());
                        else if (type == 0x10)
                            Send(stream, Login());
                        else if (type == 0x03)
                            Send(stream, Call(message));
                        else
                            return;
                    }
                }
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// Reads one message, packet by packet, up to the packet whose status has bit 0 set.
        /// Gives null when the client has closed the connection.
        /// </summary>
        static byte[] Read(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            do
            {
                if (!Fill(stream, header))
                    return null;
                type = header[0];
                byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
                if (!Fill(stream, body))
                    return null;
                message.Write(body, 0, body.Length);
            } while ((header[1] & 1) == 0);
            return message.ToArray();
        }

        static bool Fill(Stream stream, byte[] buffer)
        {
            for (int read = 0, count; read < buffer.Length; read += count)
                if ((count = stream.Read(buffer, read, buffer.Length - read)) == 0)
                    return false;
            return true;
        }

        /// <summary>
        /// Sends an answer as packets of type 0x04 of at most 4096 bytes each.
        /// </summary>
        static void Send(Stream stream, byte[] payload)
        {
            const int Size = 4096 - 8;
            byte id = 1;
            for (int at = 0; ; at += Size)
            {
                int length = Math.Min(Size, payload.Length - at);
                bool last = at + length == payload.Length;
                stream.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, id++, 0 }, 0, 8);
                stream.Write(payload, at, length);
                if (last)
                    return;
            }
        }

        /// <summary>
        /// VERSION (6 bytes at offset 11) and ENCRYPTION (1 byte at 17: 0x02, not supported), then the end mark.
        /// </summary>
        static byte[] PreLogin()
        {
            return new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 15, 0, 0x07, 0xD0, 0, 0, 0x02 };
        }

        /// <summary>
        /// ENVCHANGE with the SQL collation, LOGINACK for TDS 7.4, then DONE.
        /// </summary>
        static byte[] Login()
        {
            MemoryStream answer = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(answer);
            writer.Write((byte)0xE3);
            writer.Write((ushort)8);
            writer.Write((byte)7);
            writer.Write((byte)5);
            writer.Write(Collation);
            writer.Write((byte)0);
            const string Program = "SqlServerStandIn";
            writer.Write((byte)0xAD);
            writer.Write((ushort)(1 + 4 + 1 + Program.Length * 2 + 4));
            writer.Write((byte)1);
            writer.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            WriteName(writer, Program);
            writer.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            WriteDone(writer, 0, 0);
            return answer.ToArray();
        }

        /// <summary>
        /// Answers an RPC with the rows held for the procedure's name, or with error 2812.
        /// </summary>
        byte[] Call(byte[] message)
        {
            int at = BitConverter.ToInt32(message, 0);
            string procedure = Encoding.Unicode.GetString(message, at + 2, BitConverter.ToUInt16(message, at) * 2);
            MemoryStream answer = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(answer);
            DataTable table;
            if (!Results.TryGetValue(procedure, out table))
            {
                string text = "Could not find stored procedure '" + procedure + "'.";
                writer.Write((byte)0xAA);
                writer.Write((ushort)(4 + 1 + 1 + 2 + text.Length * 2 + 1 + 1 + 4));
                writer.Write(2812);
                writer.Write((byte)62);
                writer.Write((byte)16);
                writer.Write((ushort)text.Length);
                writer.Write(Encoding.Unicode.GetBytes(text));
                writer.Write((byte)0);
                writer.Write((byte)0);
                writer.Write(1);
                WriteDone(writer, 0x02, 0);
                return answer.ToArray();
            }
            writer.Write((byte)0x81);
            writer.Write((ushort)table.Columns.Count);
            foreach (DataColumn column in table.Columns)
            {
                writer.Write(0);
                writer.Write((ushort)1);
                if (column.DataType == typeof(int))
                    writer.Write(new byte[] { 0x26, 4 });
                else
                {
                    writer.Write((byte)0xE7);
                    writer.Write((ushort)8000);
                    writer.Write(Collation);
                }
                WriteName(writer, column.ColumnName);
            }
            foreach (DataRow row in table.Rows)
            {
                writer.Write((byte)0xD1);
                foreach (DataColumn column in table.Columns)
                {
                    object value = row[column];
                    if (column.DataType == typeof(int))
                    {
                        writer.Write((byte)(value == DBNull.Value ? 0 : 4));
                        if (value != DBNull.Value)
                            writer.Write((int)value);
                    }
                    else if (value == DBNull.Value)
                        writer.Write((ushort)0xFFFF);
                    else
                    {
                        byte[] text = Encoding.Unicode.GetBytes((string)value);
                        writer.Write((ushort)text.Length);
                        writer.Write(text);
                    }
                }
            }
            WriteDone(writer, 0x10, table.Rows.Count);
            return answer.ToArray();
        }

        static void WriteName(BinaryWriter writer, string name)
        {
            writer.Write((byte)name.Length);
            writer.Write(Encoding.Unicode.GetBytes(name));
        }

        /// <summary>
        /// DONE: status, current command, row count.
        /// </summary>
        static void WriteDone(BinaryWriter writer, ushort status, long count)
        {
            writer.Write((byte)0xFD);
            writer.Write(status);
            writer.Write((ushort)0);
            writer.Write(count);
        }
    }
}
