// STAND-IN FOR SQL SERVER, not part of the application.
// SQL Server cannot be had on these machines, so this small program listens on 127.0.0.1 and speaks
// just enough of SQL Server's wire protocol (TDS 7.4) for Mono's System.Data.SqlClient: pre-login,
// login, SQL batches, sp_executesql and stored procedure calls. Every statement and procedure runs
// on PostgreSQL through Npgsql, one PostgreSQL connection per client connection; a procedure is
// the PostgreSQL function of the same name, whose result columns come back as output parameters.
// Usage: dotnet SqlServer.dll <port> [Npgsql connection string with Host and Port]
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
int port = int.Parse(args[0]);
string pgBase = args.Length > 1 ? args[1] : "Host=127.0.0.1;Port=5433";
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port + ", PostgreSQL at " + pgBase);
while (true)
{
    TcpClient client = listener.AcceptTcpClient();
    new Thread(() => new TdsSession(client, pgBase).Run()) { IsBackground = true }.Start();
}

class TdsParam
{
    public string Name;
    public bool IsOutput;
    public byte Type;
    public int MaxLen;
    public object Value;
}

class TdsSession
{
    static readonly Encoding VarCharEncoding = Encoding.GetEncoding(1252);
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    static readonly DateTime DateBase = new DateTime(1900, 1, 1);
    const byte TypeInt = 0x26, TypeDateTime = 0x6F, TypeVarChar = 0xA7, TypeNVarChar = 0xE7;
    const byte TokenDone = 0xFD, TokenDoneProc = 0xFE, TokenDoneInProc = 0xFF;

    readonly TcpClient client;
    readonly NetworkStream stream;
    readonly string pgBase;
    readonly MemoryStream reply = new MemoryStream();
    NpgsqlConnection pg;

    public TdsSession(TcpClient client, string pgBase)
    {
        this.client = client;
        this.pgBase = pgBase;
        stream = client.GetStream();
    }

    public void Run()
    {
        try
        {
            while (true)
            {
                byte type;
                byte[] message = ReadMessage(out type);
                if (message == null) break;
                switch (type)
                {
                    case 0x12: PreLogin(); break;
                    case 0x10: Login(message); break;
                    case 0x01: Batch(message); break;
                    case 0x03: Rpc(message); break;
                    case 0x06: Done(TokenDone, 0x20, 0, 0); break;
                    // Any other packet type, such as a transaction manager request, ends the
                    // session, whereas SQL Server answers these.
                    default: throw new InvalidDataException("TDS packet type " + type + " is not handled");
                }
                Flush();
            }
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine(ex.Message);
        }
        finally
        {
            pg?.Dispose();
            client.Dispose();
        }
    }

    //*******************************
    //Packets
    //*******************************
    byte[] ReadMessage(out byte type)
    {
        var body = new MemoryStream();
        byte[] header = new byte[8];
        type = 0;
        while (true)
        {
            if (!ReadExactly(header)) return null;
            type = header[0];
            byte[] part = new byte[((header[2] << 8) | header[3]) - 8];
            if (!ReadExactly(part)) return null;
            body.Write(part);
            if ((header[1] & 0x01) != 0) return body.ToArray();
        }
    }

    bool ReadExactly(byte[] buffer)
    {
        int read = 0;
        while (read < buffer.Length)
        {
            int n = stream.Read(buffer, read, buffer.Length - read);
            if (n == 0) return false;
            read += n;
        }
        return true;
    }

    void Flush()
    {
        byte[] data = reply.ToArray();
        reply.SetLength(0);
        int offset = 0;
        byte packetId = 1;
        do
        {
            int size = Math.Min(8000 - 8, data.Length - offset);
            bool last = offset + size == data.Length;
            int length = size + 8;
            stream.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)(length >> 8), (byte)length, 0, 0, packetId++, 0 });
            stream.Write(data, offset, size);
            offset += size;
        } while (offset < data.Length);
    }

    void W(params byte[] bytes) => reply.Write(bytes);
    void W16(int value) => W((byte)value, (byte)(value >> 8));
    void W32(int value) => W(BitConverter.GetBytes(value));
    void WBVarChar(string value) { W((byte)value.Length); W(Encoding.Unicode.GetBytes(value)); }
    void WUSVarChar(string value) { W16(value.Length); W(Encoding.Unicode.GetBytes(value)); }

    void Done(byte token, int status, int command, long rows)
    {
        W(token);
        W16(status);
        W16(command);
        W(BitConverter.GetBytes(rows));
    }

    void Error(int number, byte severity, string message)
    {
        W(0xAA);
        W16(4 + 1 + 1 + 2 + message.Length * 2 + 1 + 2 + 1 + 4);
        W32(number);
        W(1, severity);
        WUSVarChar(message);
        WBVarChar("");
        WBVarChar("");
        W32(1);
    }

    //*******************************
    //Pre-login and login
    //*******************************
    void PreLogin()
    {
        // VERSION and ENCRYPTION = 0x02: the client then sends its login in the clear.
        W(0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF);
        W(0x0F, 0x00, 0x07, 0xD0, 0, 0, 0x02);
    }

    void Login(byte[] message)
    {
        string user = LoginField(message, 40);
        string database = LoginField(message, 68);
        try
        {
            // Only the login's user name and database are used. The login's password is never
            // read, whereas SQL Server checks it and rejects a wrong one.
            var builder = new NpgsqlConnectionStringBuilder(pgBase) { Username = user, Database = database };
            pg = new NpgsqlConnection(builder.ConnectionString);
            pg.Open();
        }
        catch (Exception ex)
        {
            pg = null;
            Error(18456, 14, "Login failed for user '" + user + "'. " + ex.Message);
            Done(TokenDone, 0x02, 0, 0);
            return;
        }
        W(0xE3, 0x08, 0x00, 0x07, 0x05);
        W(Collation);
        W(0x00);
        string program = "SQL Server stand-in";
        W(0xAD);
        W16(1 + 4 + 1 + program.Length * 2 + 4);
        W(0x01, 0x74, 0x00, 0x00, 0x04);
        WBVarChar(program);
        W(0x0F, 0x00, 0x07, 0xD0);
        Done(TokenDone, 0, 0, 0);
    }

    static string LoginField(byte[] message, int at)
    {
        int offset = BitConverter.ToUInt16(message, at);
        int length = BitConverter.ToUInt16(message, at + 2);
        return Encoding.Unicode.GetString(message, offset, length * 2);
    }

    //*******************************
    //Requests
    //*******************************
    void Batch(byte[] message)
    {
        int headers = BitConverter.ToInt32(message, 0);
        string sql = Encoding.Unicode.GetString(message, headers, message.Length - headers);
        // The ALL_HEADERS block, including any transaction descriptor, is skipped. The text
        // reaches PostgreSQL unchanged apart from NEWID, so T-SQL that PostgreSQL lacks fails here
        // where SQL Server would run it.
        Execute(sql, new List<TdsParam>(), false);
    }

    void Rpc(byte[] message)
    {
        int p = BitConverter.ToInt32(message, 0);
        int nameLength = BitConverter.ToUInt16(message, p);
        p += 2;
        string procedure = null;
        if (nameLength == 0xFFFF)
        {
            int procId = BitConverter.ToUInt16(message, p);
            // Only procedure id 10, sp_executesql, is served; other ids such as sp_prepare end the
            // session, whereas SQL Server runs them.
            if (procId != 10) throw new InvalidDataException("RPC procedure id " + procId + " is not handled");
            p += 2;
        }
        else
        {
            procedure = Encoding.Unicode.GetString(message, p, nameLength * 2);
            p += nameLength * 2;
        }
        p += 2;
        var parameters = new List<TdsParam>();
        while (p < message.Length)
        {
            parameters.Add(ReadParam(message, ref p));
        }

        if (procedure == null)
        {
            // The declaration list in the second parameter is ignored, and each value keeps its
            // own TDS type, whereas SQL Server types the parameters from that list.
            Execute((string)parameters[0].Value, parameters.Skip(2).ToList(), true);
        }
        else
        {
            CallProcedure(procedure, parameters);
        }
    }

    TdsParam ReadParam(byte[] m, ref int p)
    {
        var param = new TdsParam();
        int nameLength = m[p++];
        param.Name = Encoding.Unicode.GetString(m, p, nameLength * 2);
        p += nameLength * 2;
        param.IsOutput = (m[p++] & 0x01) != 0;
        param.Type = m[p++];
        switch (param.Type)
        {
            case TypeInt:
                param.MaxLen = m[p++];
                int intLength = m[p++];
                param.Value = intLength switch
                {
                    0 => null,
                    1 => (object)(int)m[p],
                    2 => (int)BitConverter.ToInt16(m, p),
                    4 => BitConverter.ToInt32(m, p),
                    _ => BitConverter.ToInt64(m, p)
                };
                p += intLength;
                break;
            case TypeDateTime:
                param.MaxLen = m[p++];
                int dateLength = m[p++];
                if (dateLength == 8)
                {
                    param.Value = DateBase.AddDays(BitConverter.ToInt32(m, p)).AddTicks(BitConverter.ToUInt32(m, p + 4) * 100000L / 3);
                }
                else if (dateLength == 4)
                {
                    param.Value = DateBase.AddDays(BitConverter.ToUInt16(m, p)).AddMinutes(BitConverter.ToUInt16(m, p + 2));
                }
                p += dateLength;
                break;
            case TypeVarChar:
            case TypeNVarChar:
                param.MaxLen = BitConverter.ToUInt16(m, p);
                p += 2 + Collation.Length;
                byte[] bytes = null;
                if (param.MaxLen == 0xFFFF)
                {
                    ulong total = BitConverter.ToUInt64(m, p);
                    p += 8;
                    if (total != ulong.MaxValue)
                    {
                        var chunks = new MemoryStream();
                        for (int chunk = BitConverter.ToInt32(m, p); chunk != 0; chunk = BitConverter.ToInt32(m, p))
                        {
                            chunks.Write(m, p + 4, chunk);
                            p += 4 + chunk;
                        }
                        p += 4;
                        bytes = chunks.ToArray();
                    }
                }
                else
                {
                    int length = BitConverter.ToUInt16(m, p);
                    p += 2;
                    if (length != 0xFFFF)
                    {
                        bytes = m[p..(p + length)];
                        p += length;
                    }
                }
                if (bytes != null) param.Value = (param.Type == TypeNVarChar ? Encoding.Unicode : VarCharEncoding).GetString(bytes);
                break;
            default:
                throw new InvalidDataException("parameter type " + param.Type + " is not handled");
        }
        return param;
    }

    static NpgsqlParameter ToPostgres(TdsParam param)
    {
        NpgsqlDbType type = param.Type switch
        {
            TypeInt => param.Value is long ? NpgsqlDbType.Bigint : NpgsqlDbType.Integer,
            TypeDateTime => NpgsqlDbType.Timestamp,
            _ => NpgsqlDbType.Text
        };
        return new NpgsqlParameter(param.Name.TrimStart('@'), type) { Value = param.Value ?? DBNull.Value };
    }

    NpgsqlCommand Command(string sql, IEnumerable<TdsParam> parameters)
    {
        // NEWID() is SQL Server's; PostgreSQL's gen_random_uuid() does the same.
        sql = Regex.Replace(sql, @"\bNEWID\s*\(\s*\)", "gen_random_uuid()", RegexOptions.IgnoreCase);
        var command = new NpgsqlCommand(sql, pg);
        command.Parameters.AddRange(parameters.Select(ToPostgres).ToArray());
        return command;
    }

    void Execute(string sql, List<TdsParam> parameters, bool inProc)
    {
        byte doneToken = inProc ? TokenDoneInProc : TokenDone;
        try
        {
            using var command = Command(sql, parameters);
            using var reader = command.ExecuteReader();
            bool more;
            do
            {
                long rows = reader.RecordsAffected;
                int doneCommand = 0;
                if (reader.FieldCount > 0)
                {
                    rows = WriteRows(reader);
                    doneCommand = 0xC1;
                }
                more = reader.NextResult();
                Done(doneToken, 0x10 | (more || inProc ? 0x01 : 0), doneCommand, Math.Max(rows, 0));
            } while (more);
        }
        catch (Exception ex)
        {
            // Every failure is sent as error 50000 at severity 16 with PostgreSQL's message, not
            // as SQL Server's own error number.
            Error(50000, 16, ex.Message);
            Done(doneToken, 0x02 | (inProc ? 0x01 : 0), 0, 0);
        }
        if (inProc)
        {
            W(0x79);
            W32(0);
            Done(TokenDoneProc, 0, 0, 0);
        }
    }

    long WriteRows(NpgsqlDataReader reader)
    {
        int count = reader.FieldCount;
        byte[] types = new byte[count];
        W(0x81);
        W16(count);
        for (int i = 0; i < count; i++)
        {
            Type fieldType = reader.GetFieldType(i);
            W(0, 0, 0, 0, 0x01, 0x00);
            // Columns that are neither integers nor timestamps, for example booleans or numerics,
            // go out as nvarchar text, whereas SQL Server sends bit or decimal.
            if (fieldType == typeof(int) || fieldType == typeof(short) || fieldType == typeof(long))
            {
                types[i] = TypeInt;
                W(TypeInt, (byte)(fieldType == typeof(long) ? 8 : 4));
            }
            else if (fieldType == typeof(DateTime))
            {
                types[i] = TypeDateTime;
                W(TypeDateTime, 8);
            }
            else
            {
                types[i] = TypeNVarChar;
                W(TypeNVarChar, 0x40, 0x1F);
                W(Collation);
            }
            WBVarChar(reader.GetName(i));
        }
        long rows = 0;
        while (reader.Read())
        {
            W(0xD1);
            for (int i = 0; i < count; i++)
            {
                WValue(types[i], reader.IsDBNull(i) ? null : reader.GetValue(i));
            }
            rows++;
        }
        return rows;
    }

    void WValue(byte type, object value)
    {
        if (type == TypeInt)
        {
            if (value == null) { W(0); return; }
            if (value is long wide) { W(8); W(BitConverter.GetBytes(wide)); return; }
            W(4);
            W32(Convert.ToInt32(value));
        }
        else if (type == TypeDateTime)
        {
            if (value == null) { W(0); return; }
            DateTime date = Convert.ToDateTime(value);
            W(8);
            W32((date.Date - DateBase).Days);
            W32((int)Math.Round(date.TimeOfDay.Ticks * 3 / 100000.0));
        }
        else
        {
            if (value == null) { W16(0xFFFF); return; }
            string text = Convert.ToString(value);
            byte[] bytes = (type == TypeVarChar ? VarCharEncoding : Encoding.Unicode).GetBytes(text);
            // Text longer than 8000 bytes is cut to fit the declared size, whereas SQL Server
            // would declare a max type and send the whole value.
            bytes = bytes[..Math.Min(bytes.Length, 8000)];
            W16(bytes.Length);
            W(bytes);
        }
    }

    void CallProcedure(string procedure, List<TdsParam> parameters)
    {
        var inputs = parameters.Where(x => !x.IsOutput).ToList();
        string arguments = string.Join(", ", inputs.Select(x => x.Name.TrimStart('@') + " => " + x.Name));
        var outputs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        try
        {
            using var command = Command("SELECT * FROM " + procedure + "(" + arguments + ")", inputs);
            using var reader = command.ExecuteReader();
            if (reader.Read())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    outputs[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                }
            }
        }
        catch (Exception ex)
        {
            Error(50000, 16, ex.Message);
            Done(TokenDoneProc, 0x02, 0, 0);
            return;
        }
        for (int ordinal = 0; ordinal < parameters.Count; ordinal++)
        {
            TdsParam param = parameters[ordinal];
            if (!param.IsOutput) continue;
            object value;
            outputs.TryGetValue(param.Name.TrimStart('@'), out value);
            W(0xAC);
            W16(ordinal);
            WBVarChar(param.Name);
            W(0x01, 0, 0, 0, 0, 0x01, 0x00, param.Type);
            if (param.Type == TypeInt || param.Type == TypeDateTime)
            {
                W((byte)param.MaxLen);
            }
            else
            {
                W16(param.MaxLen);
                W(Collation);
            }
            WValue(param.Type, value);
        }
        W(0x79);
        // The return status is always 0 here, whereas SQL Server returns the procedure's RETURN
        // value.
        W32(0);
        Done(TokenDoneProc, 0, 0, 0);
    }
}
