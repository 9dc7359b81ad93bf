// Stand-in for SQL Server: speaks on 127.0.0.1:PORT the part of TDS that SqlClient uses here and
// hands each statement to SQLite. The database named at login is FOLDER/NAME.db, made on first use
// from FOLDER/NAME.sql; its procedures are kept by name. Usage: SqlServer PORT FOLDER
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

var carpeta = args[1];
var escucha = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
escucha.Start();
while (true)
{
    var cliente = escucha.AcceptTcpClient();
    new Thread(() => Atender(cliente.GetStream())) { IsBackground = true }.Start();
}

void Atender(NetworkStream red)
{
    var sesion = new Sesion();
    var r = new MemoryStream();
    var o = new BinaryWriter(r);
    try
    {
        while (true)
        {
            var (tipo, m) = Leer(red);
            r.SetLength(0);
            try { Responder(o, sesion, tipo, m); }
            catch (Exception e)
            {
                r.SetLength(0);
                o.Write((byte)0xAA); // ERROR: número 50000, estado 1, clase 16
                o.Write((ushort)(14 + e.Message.Length * 2));
                o.Write(new byte[] { 0x50, 0xC3, 0, 0, 1, 16, (byte)e.Message.Length, (byte)(e.Message.Length >> 8) });
                o.Write(Encoding.Unicode.GetBytes(e.Message + "\0\0\0"));
                Done(o, 0xFD, 0x02, 0);
            }
            var d = r.ToArray();
            for (int i = 0, id = 1; ; id++)
            {
                int n = Math.Min(4088, d.Length - i);
                red.Write([4, (byte)(i + n == d.Length ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, (byte)id, 0]);
                red.Write(d, i, n);
                if ((i += n) == d.Length) break;
            }
        }
    }
    catch (IOException) { }
    finally { sesion.Db?.Dispose(); red.Dispose(); }
}

// Message types other than these four get an empty reply, where SQL Server would answer them.
void Responder(BinaryWriter o, Sesion s, byte tipo, byte[] m)
{
    if (tipo == 0x12) // PRELOGIN: VERSION, y ENCRYPTION = no soportado
        o.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 15, 0, 0, 0, 0, 0, 2 });
    else if (tipo == 0x10) // LOGIN7
    {
        // Only the database name is taken from the login; user and password are never checked,
        // unlike SQL Server.
        var nombre = Path.Combine(carpeta, Encoding.Unicode.GetString(m, BitConverter.ToUInt16(m, 68), BitConverter.ToUInt16(m, 70) * 2));
        lock (carpeta)
        {
            var nuevo = !File.Exists(nombre + ".db");
            s.Db = new SqliteConnection("Data Source=" + nombre + ".db");
            s.Db.Open();
            // Procedures are not stored in the database: each login re-reads the script and keeps
            // their bodies per session, and other statements run only when the .db file is new.
            foreach (var sql in Regex.Split(File.ReadAllText(nombre + ".sql"), @"(?im)^\s*GO\s*$"))
            {
                var p = Regex.Match(sql, @"(?is)CREATE\s+PROCEDURE\s+(\w+).*?\bAS\b(.*)");
                if (p.Success) s.Procedimientos[p.Groups[1].Value] = p.Groups[2].Value;
                else if (nuevo && sql.Trim() != "") Ejecutar(new BinaryWriter(Stream.Null), s.Db, sql, [], false);
            }
        }
        o.Write(new byte[] { 0xAD, 28, 0, 1, 0x74, 0, 0, 4, 9 }); // LOGINACK
        o.Write(Encoding.Unicode.GetBytes("SqlServer"));
        o.Write(new byte[] { 15, 0, 0, 0, 0xE3, 8, 0, 7, 5, 9, 4, 0xD0, 0, 0x34, 0 }); // ENVCHANGE: colación
        Done(o, 0xFD, 0, 0);
    }
    else if (tipo == 0x01) // SQL batch, tras ALL_HEADERS
        Ejecutar(o, s.Db, Encoding.Unicode.GetString(m, BitConverter.ToInt32(m, 0), m.Length - BitConverter.ToInt32(m, 0)), [], false);
    else if (tipo == 0x03) // RPC: un procedimiento por nombre, o sp_executesql (0xFFFF)
    {
        int i = BitConverter.ToInt32(m, 0), n = BitConverter.ToUInt16(m, i);
        string proc = n == 0xFFFF ? null : Encoding.Unicode.GetString(m, i + 2, n * 2);
        i += (n == 0xFFFF ? 4 : 2 + n * 2) + 2;
        var parametros = new List<SqliteParameter>();
        while (i < m.Length)
        {
            var nombre = Encoding.Unicode.GetString(m, i + 1, m[i] * 2);
            i += 2 + m[i] * 2;
            object valor;
            // Only NVARCHAR and INTN parameters are read; any other type fails the request, which
            // SQL Server would accept.
            if (m[i] == 0xE7) // NVARCHAR
            {
                int l = BitConverter.ToUInt16(m, i + 8);
                valor = l == 0xFFFF ? DBNull.Value : Encoding.Unicode.GetString(m, i + 10, l);
                i += 10 + l % 0xFFFF;
            }
            else if (m[i] == 0x26) // INTN
            {
                int l = m[i + 2];
                valor = l == 0 ? DBNull.Value : l == 1 ? m[i + 3] : l == 2 ? BitConverter.ToInt16(m, i + 3) : l == 4 ? BitConverter.ToInt32(m, i + 3) : BitConverter.ToInt64(m, i + 3);
                i += 3 + l;
            }
            else throw new NotSupportedException("Tipo de parámetro no soportado: " + m[i]);
            parametros.Add(new SqliteParameter(nombre, valor));
        }
        if (proc == null) Ejecutar(o, s.Db, (string)parametros[0].Value, parametros.Skip(2), true);
        else Ejecutar(o, s.Db, s.Procedimientos[proc], parametros, true);
    }
}

static (byte, byte[]) Leer(Stream red)
{
    var mensaje = new MemoryStream();
    var h = new byte[8];
    do
    {
        red.ReadExactly(h);
        var d = new byte[(h[2] << 8 | h[3]) - 8];
        red.ReadExactly(d);
        mensaje.Write(d);
    } while ((h[1] & 1) == 0);
    return (h[0], mensaje.ToArray());
}

static void Done(BinaryWriter o, byte token, ushort estado, long filas, ushort comando = 0)
{
    o.Write(token);
    o.Write(estado);
    o.Write(comando);
    o.Write(filas);
}

static void Ejecutar(BinaryWriter o, SqliteConnection db, string sql, IEnumerable<SqliteParameter> parametros, bool rpc)
{
    using var c = db.CreateCommand();
    // Only INT IDENTITY(1,1) is translated; other T-SQL reaches SQLite unchanged.
    c.CommandText = Regex.Replace(sql, @"(?i)INT\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)", "INTEGER");
    c.Parameters.AddRange(parametros);
    using var rd = c.ExecuteReader();
    do
    {
        if (rd.FieldCount == 0) continue;
        var entero = Enumerable.Range(0, rd.FieldCount).Select(k => rd.GetDataTypeName(k).Contains("INT", StringComparison.OrdinalIgnoreCase)).ToArray();
        o.Write((byte)0x81); // COLMETADATA: INTN de 4 bytes o NVARCHAR(4000) con colación
        o.Write((ushort)rd.FieldCount);
        for (int k = 0; k < rd.FieldCount; k++)
        {
            o.Write(0);
            o.Write((ushort)1);
            o.Write(entero[k] ? [0x26, 4] : new byte[] { 0xE7, 0x40, 0x1F, 9, 4, 0xD0, 0, 0x34 });
            o.Write((byte)rd.GetName(k).Length);
            o.Write(Encoding.Unicode.GetBytes(rd.GetName(k)));
        }
        int filas = 0;
        for (; rd.Read(); filas++)
        {
            o.Write((byte)0xD1); // ROW
            for (int k = 0; k < rd.FieldCount; k++)
            {
                var b = rd.IsDBNull(k) ? null : entero[k] ? BitConverter.GetBytes(rd.GetInt32(k)) : Encoding.Unicode.GetBytes(rd.GetString(k));
                if (entero[k]) o.Write((byte)(b?.Length ?? 0));
                else o.Write((ushort)(b?.Length ?? 0xFFFF));
                o.Write(b ?? []);
            }
        }
        Done(o, 0xFD, 0x11, filas, 0xC1);
    } while (rd.NextResult());
    if (rpc) o.Write(new byte[] { 0x79, 0, 0, 0, 0 }); // RETURNSTATUS
    Done(o, rpc ? (byte)0xFE : (byte)0xFD, 0x10, Math.Max(0, rd.RecordsAffected));
}

class Sesion
{
    public SqliteConnection Db;
    public Dictionary<string, string> Procedimientos = new(StringComparer.OrdinalIgnoreCase);
}
