/*
 * Tests for SerialPortCFG. They cover saving serial settings to Config.ini and reading them back,
 * the parsing rules for raw config values, and opening, writing to and closing a real port, plus
 * the error reported for a missing port. The port tests use PtyPair: socat links two
 * pseudo-terminals, the code under test opens one end, and the test reads the other. IClassFixture
 * creates a single PtyPair for the whole class and disposes it when the class has finished.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using Xunit;
using ADMIN;
using ADMIN.SERIAL_PORT;

namespace Tests
{
    /// <summary>
    /// A connected pseudo-terminal pair from socat (stubs/serial); the test process runs with
    /// LD_PRELOAD=ptyioctl.so so that SerialPort.Open accepts a pty.
    /// </summary>
    public sealed class PtyPair : IDisposable
    {
        /// <summary>
        /// Random suffixes keep the link paths unique, so they never clash with leftover links from
        /// earlier runs.
        /// </summary>
        public readonly string A = "/tmp/ttyA_" + Guid.NewGuid().ToString("N");
        public readonly string B = "/tmp/ttyB_" + Guid.NewGuid().ToString("N");
        private readonly Process socat;

        public PtyPair()
        {
            socat = Process.Start(new ProcessStartInfo("socat",
                $"pty,raw,echo=0,link={A} pty,raw,echo=0,link={B}") { UseShellExecute = false });
            // Waits up to 50 × 100 ms = 5 s for socat to create both links; if they never appear,
            // the constructor returns anyway.
            for (int i = 0; i < 50 && !(File.Exists(A) && File.Exists(B)); i++)
            {
                Thread.Sleep(100);
            }
        }

        public void Dispose()
        {
            socat.Kill();
            socat.WaitForExit();
        }
    }

    public class SerialTests : IClassFixture<PtyPair>
    {
        private readonly PtyPair pty;

        public SerialTests(PtyPair pty)
        {
            this.pty = pty;
        }

        [Fact]
        public void SettingsAreWrittenAndReadBackFromTheSavedConfig()
        {
            string path = TempFolder.New();
            SerialPortCFG.SetValues("/dev/ttyS3", 19200, Parity.Odd, 7, StopBits.Two);
            SerialPortCFG.Terminal_koniecLinii = "\r\n";
            SerialPortCFG.WriteCFG();

            // Resetting to defaults and setting a sentinel line ending means every assert below
            // must get its value from the file.
            SerialPortCFG.SetDefault();
            SerialPortCFG.Terminal_koniecLinii = "x";
            Config.Load_config(true, false, true);
            SerialPortCFG.ReadCFG();
            Assert.Equal("/dev/ttyS3", SerialPortCFG.Port);
            Assert.Equal(19200, SerialPortCFG.baud);
            Assert.Equal(Parity.Odd, SerialPortCFG.parity);
            Assert.Equal(7, SerialPortCFG.dataBits);
            Assert.Equal(StopBits.Two, SerialPortCFG.stopBits);
            Assert.Equal("\r\n", SerialPortCFG.Terminal_koniecLinii);
            // The line-ending key must be written exactly once, not duplicated.
            Assert.Single(File.ReadAllLines(path + "Config.ini"), l => l.StartsWith("TERMINAL_KONIEC_LINII="));
        }

        private static void Czytaj(string parity, string stopBits, int dataBits)
        {
            // Writes raw config values directly, so ReadCFG's parsing is tested without going
            // through SetValues.
            Config.WriteValue("SERIAL_PORT", "PARITY", parity);
            Config.WriteValue("SERIAL_PORT", "STOP_BITS", stopBits);
            Config.WriteValue("SERIAL_PORT", "DATA_BITS", dataBits);
            SerialPortCFG.ReadCFG();
        }

        [Fact]
        public void ReadRulesForParityStopBitsAndDataBits()
        {
            TempFolder.New();
            // Lowercase words are accepted ("even", "two"), and data bits below the range, 3,
            // become 5.
            Czytaj("even", "two", 3);
            Assert.Equal(Parity.Even, SerialPortCFG.parity);
            Assert.Equal(StopBits.Two, SerialPortCFG.stopBits);
            Assert.Equal(5, SerialPortCFG.dataBits);

            // "2" is not a recognised stop-bits value, so it becomes One; 12 data bits is capped
            // to 8.
            Czytaj("mark", "2", 12);
            Assert.Equal(Parity.Mark, SerialPortCFG.parity);
            Assert.Equal(StopBits.One, SerialPortCFG.stopBits);
            Assert.Equal(8, SerialPortCFG.dataBits);

            // An unknown parity word falls back to None.
            Czytaj("xyz", "One", 8);
            Assert.Equal(Parity.None, SerialPortCFG.parity);
        }

        [Fact]
        public void PortFromConfigIsOpenedWrittenToAndClosed()
        {
            TempFolder.New();
            SerialPortCFG.SetValues(pty.A, 9600, Parity.None, 8, StopBits.One);
            SerialPortCFG.Terminal_koniecLinii = "\r";
            SerialPortCFG.WriteCFG();
            // Clearing Port in memory means InitCom must take the port name from the saved config,
            // which the PortName assert below confirms.
            SerialPortCFG.Port = "";

            using (var comm = new SerialPort())
            using (var drugi = new SerialPort(pty.B, 9600) { ReadTimeout = 3000 })
            {
                drugi.Open();
                Assert.True(SerialPortCFG.InitCom(comm));
                Assert.Equal(pty.A, comm.PortName);
                // An empty string succeeds and sends nothing; the zero BytesToRead check below
                // relies on that.
                Assert.True(SerialPortCFG.WriteCommLines(comm, ""));
                // The text is split at "\r\n" and each line is sent with the configured "\r", so
                // the peer receives 'A','\r','B','\r', four bytes.
                Assert.True(SerialPortCFG.WriteCommLines(comm, "A\r\nB"));

                var odebrane = new StringBuilder();
                while (odebrane.Length < 4)
                {
                    // ReadByte blocks for at most ReadTimeout, 3000 ms, and then throws.
                    odebrane.Append((char)drugi.ReadByte());
                }
                Assert.Equal("A\rB\r", odebrane.ToString());
                // The pause gives any stray bytes time to arrive, so zero then proves nothing
                // extra was sent.
                Thread.Sleep(200);
                Assert.Equal(0, drugi.BytesToRead);

                Assert.True(SerialPortCFG.CloseCom(comm));
                Assert.False(comm.IsOpen);
            }
        }

        [Fact]
        public void MissingPortGivesFalseAndLastError()
        {
            TempFolder.New();
            // Clearing LastError first ensures that the message checked below comes from this
            // failing call.
            SerialPortCFG.LastError = null;
            SerialPortCFG.SetValues("/tmp/brak_portu_" + Guid.NewGuid().ToString("N"), 9600, Parity.None, 8, StopBits.One);
            Assert.False(SerialPortCFG.InitCom(new SerialPort()));
            Assert.False(string.IsNullOrEmpty(SerialPortCFG.LastError));
        }
    }
}
