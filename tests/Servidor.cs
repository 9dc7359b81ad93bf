using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using log4net.Appender;

namespace RemitoGenerico.Tests
{
    // Runs the SQL Server stand-in on a free port over a fresh copy of database/ and points Config at it.
    public class Servidor : IDisposable
    {
        public static readonly MemoryAppender Log = new MemoryAppender();
        private readonly Process proceso;
        public readonly string Seguimiento, Contable;

        static Servidor() { log4net.Config.BasicConfigurator.Configure(Log); }

        public Servidor()
        {
            // Four levels up from the test binaries, where database/ and stubs/ are looked for.
            string raiz = AppDomain.CurrentDomain.BaseDirectory + "/../../../../", carpeta = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(carpeta);
            foreach (string sql in Directory.GetFiles(raiz + "database", "*.sql"))
                File.Copy(sql, Path.Combine(carpeta, Path.GetFileName(sql)));
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            int puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            proceso = Process.Start("dotnet", raiz + "stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll " + puerto + " " + carpeta);
            // Tries every 100 ms and rethrows after about a hundred failures, roughly ten seconds.
            for (int i = 0; ; i++)
                try { new TcpClient("127.0.0.1", puerto).Close(); break; }
                catch (SocketException) { if (i > 100) throw; Thread.Sleep(100); }
            Seguimiento = "Data Source=127.0.0.1," + puerto + ";Initial Catalog=Seguimiento;User ID=sa";
            Contable = Seguimiento.Replace("Seguimiento", "Contable");
            Apuntar(Seguimiento, Contable);
        }

        // Config keeps the first values that it reads; the tests put theirs in their place.
        public static void Apuntar(string seguimiento, string contable)
        {
            // If Config renames either field, GetField returns null and SetValue throws
            // NullReferenceException; null values are stored as they are.
            typeof(Config).GetField("_connectionStringSeguimiento", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, seguimiento);
            typeof(Config).GetField("_connectionStringContable", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, contable);
        }

        public void Ejecutar(string conexion, string sql)
        {
            // Opens a new connection for each call and runs the whole text as one command, several
            // statements included.
            using (SqlConnection c = new SqlConnection(conexion))
            {
                c.Open();
                new SqlCommand(sql, c).ExecuteNonQuery();
            }
        }

        public void Dispose() { proceso.Kill(); }
    }
}
