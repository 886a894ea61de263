/*
 * Runs INIT.CheckDBConnection against a Python TDS stub started with user admin, password tajne
 * and the databases BAZA_DANYCH and INNA. SqlStub starts the stub once for the DbTests class
 * through IClassFixture and kills it on Dispose. Each test writes a connection string into Config
 * under CONNECTION_STRINGS, ConnectionString in a fresh folder and checks the result.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;
using ADMIN;

namespace Tests
{
    /// <summary>
    /// Starts stubs/sqlserver/tds_stub.py on a free port for the tests of INIT.CheckDBConnection.
    /// </summary>
    public sealed class SqlStub : IDisposable
    {
        public readonly int Port = WolnyPort();
        private readonly Process proces;

        public SqlStub()
        {
            string skrypt = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                "..", "..", "..", "..", "stubs", "sqlserver", "tds_stub.py"));
            proces = Process.Start(new ProcessStartInfo("python3",
                $"\"{skrypt}\" {Port} --user admin --password tajne --db BAZA_DANYCH --db INNA") {
                UseShellExecute = false, RedirectStandardOutput = true });
            // Waits for the stub's first line of output before any test connects.
            proces.StandardOutput.ReadLine();
        }

        public static int WolnyPort()
        {
            // Port 0 lets the OS choose a free port; the listener is stopped at once, so nothing
            // listens there unless the stub takes it, and NothingListeningGivesFalse relies on
            // that.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            proces.Kill();
            proces.WaitForExit();
        }
    }

    public class DbTests : IClassFixture<SqlStub>
    {
        private readonly SqlStub stub;

        public DbTests(SqlStub stub)
        {
            this.stub = stub;
        }

        private static bool Sprawdz(string connectionString)
        {
            TempFolder.New();
            Config.WriteValue("CONNECTION_STRINGS", "ConnectionString", connectionString);
            return INIT.CheckDBConnection();
        }

        private string Serwer(int port, string baza, string haslo)
        {
            // Encrypt=false means the client does not require an encrypted connection.
            return $"Data Source=127.0.0.1,{port};Initial Catalog={baza};User ID=admin;Password={haslo};Encrypt=false";
        }

        [Fact]
        public void DatabaseInTheServersListIsFound()
        {
            Assert.True(Sprawdz(Serwer(stub.Port, "BAZA_DANYCH", "tajne")));
        }

        [Fact]
        public void DatabaseNotOnTheServerGivesFalse()
        {
            Assert.False(Sprawdz(Serwer(stub.Port, "BRAK", "tajne")));
        }

        [Fact]
        public void WrongPasswordGivesFalseAndIsLogged()
        {
            Assert.False(Sprawdz(Serwer(stub.Port, "BAZA_DANYCH", "zle")));
            Assert.Contains("ERROR", File.ReadAllText(Log.getLogFileName()));
        }

        [Fact]
        public void NothingListeningGivesFalse()
        {
            Assert.False(Sprawdz(Serwer(SqlStub.WolnyPort(), "BAZA_DANYCH", "tajne")));
        }

        [Fact]
        public void IncompleteSettingsGiveFalseWithoutContactingAServer()
        {
            // An empty password and a missing Data Source both give false, and no log file for the
            // day exists afterwards, so no exception was logged and CheckDBConnection rejected
            // both before connecting.
            Assert.False(Sprawdz(Serwer(stub.Port, "BAZA_DANYCH", "")));
            Assert.False(Sprawdz($"Initial Catalog=BAZA_DANYCH;User ID=admin;Password=tajne"));
            Assert.False(File.Exists(INIT.myPath + "LOGS/" + DateTime.Now.ToString("yyyy_MM_dd") + ".log"));
        }
    }
}
