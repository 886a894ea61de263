/*
 * Keeps one process-wide set of serial-port settings in static fields and moves it between a
 * configuration section, a SerialPort object and the wire. ReadCFG, SetDefault, SetValues or the
 * five-argument InitCom fill the fields. InitCom(SerialPort) then copies them onto the port and
 * opens it, reading the configuration first if no port name is set. CloseCom closes the port on a
 * helper thread and waits a bounded time, and WriteCommLines sends text with its line breaks
 * rewritten to the configured terminator. Failures are kept in LastError and reported by a false
 * return rather than thrown.
 */
using System;
using System.IO.Ports;
using System.Threading;

namespace ADMIN.SERIAL_PORT
{
    public class SerialPortCFG
    {
        public static string Port;
        public static int baud;
        public static Parity parity;
        public static int dataBits;
        public static StopBits stopBits;
        /// <summary>
        /// Line terminator sent after text and used as SerialPort.NewLine; it passes through
        /// PROCKI's non-printing-character conversions on its way to and from the configuration.
        /// </summary>
        public static string Terminal_koniecLinii;

        public const string CR = "\r";
        public const string LF = "\n";

        public static string LastError;
        public static string defaultPort = "COM1";
        public static int defaultBaud = 9600;
        /// <summary>
        /// Section used by the parameterless ReadCFG and WriteCFG, and the fallback when
        /// WriteCFG(string) gets a null or empty section.
        /// </summary>
        public static string PortCfgSection = "SERIAL_PORT";

        public static void SetDefault()
        {
            Port = defaultPort;
            baud = defaultBaud;
            parity = Parity.None;
            dataBits = 8;
            stopBits = StopBits.One;
            Terminal_koniecLinii = "\r\n";
        }
        /// <summary>
        /// Unlike SetDefault, this leaves Terminal_koniecLinii unchanged.
        /// </summary>
        public static void SetValues(string _Port, int _baud, Parity _parity, int _dataBits, StopBits _stopBits)
        {
            Port = _Port;
            baud = _baud;
            parity = _parity;
            dataBits = _dataBits;
            stopBits = _stopBits;
        }

        public static void WriteCFG(string newSection)
        {
            if (String.IsNullOrEmpty(newSection))
            {
                newSection = PortCfgSection;
            }
            // This can only be false when PortCfgSection itself is empty; then nothing is written
            // or saved.
            if (!String.IsNullOrEmpty(newSection))
            {
                Config.WriteValue(newSection, "PORT", Port);
                Config.WriteValue(newSection, "BAUD_RATE", baud);
                Config.WriteValue(newSection, "PARITY", parity);
                Config.WriteValue(newSection, "DATA_BITS", dataBits);
                Config.WriteValue(newSection, "STOP_BITS", stopBits);
                Config.WriteValue(newSection, "TERMINAL_KONIEC_LINII", PROCKI.StringFromNonPrintingChars(Terminal_koniecLinii));
                Config.WriteConfig();
            }
        }
        public static void WriteCFG()
        {
            WriteCFG(PortCfgSection);
        }
        public static void ReadCFG()
        {
            ReadCFG(PortCfgSection);
        }
        public static void ReadCFG(string newSection)
        {
            Port = Config.ReadValue(newSection, "PORT", defaultPort);
            baud = Config.ReadIntValue(newSection, "BAUD_RATE", defaultBaud);
            // Only the first letter counts, case-insensitively: "even" gives Even and "mark" gives
            // Mark, while "None" and any unrecognised first letter give None.
            switch (Config.ReadValue(newSection, "PARITY", "None").ToUpper()[0])
            {
                case 'E':
                    parity = Parity.Even;
                    break;
                case 'M':
                    parity = Parity.Mark;
                    break;
                case 'O':
                    parity = Parity.Odd;
                    break;
                case 'S':
                    parity = Parity.Space;
                    break;
                default:
                    parity = Parity.None;
                    break;
            }

            dataBits = Config.ReadIntValue(newSection, "DATA_BITS", 8);
            // Clamps to the 5 to 8 range that SerialPort.DataBits accepts: a stored 9 becomes 8,
            // and a 4 becomes 5.
            if (dataBits < 5)
            {
                dataBits = 5;
            }
            if (dataBits > 8)
            {
                dataBits = 8;
            }

            // Unlike parity, the whole name must match, ignoring case: "two" gives Two, but "2" or
            // "1" fall through to One.
            switch (Config.ReadValue(newSection, "STOP_BITS", "One").ToUpper())
            {
                case "NONE":
                    stopBits = StopBits.None;
                    break;
                case "ONEPOINTFIVE":
                    stopBits = StopBits.OnePointFive;
                    break;
                case "TWO":
                    stopBits = StopBits.Two;
                    break;
                default:
                    stopBits = StopBits.One;
                    break;
            }
            // Counterpart of the StringFromNonPrintingChars call that WriteCFG uses when saving.
            Terminal_koniecLinii = PROCKI.StringToNonPrintingChars(Config.ReadValue(newSection, "TERMINAL_KONIEC_LINII", "\r\n"));
        }

        /// <summary>
        /// Stores the five port arguments in the shared fields and opens the port with them; the
        /// terminator keeps whatever value it already had.
        /// </summary>
        public static bool InitCom(SerialPort comm, string _Port, int _baud, Parity _parity, int _dataBits, StopBits _stopBits)
        {

            Port = _Port;
            baud = _baud;
            parity = _parity;
            dataBits = _dataBits;
            stopBits = _stopBits;
            return InitCom(comm);
        }

        /// <summary>
        /// Port handed from CloseCom to ClosePortThread; each CloseCom call overwrites it.
        /// </summary>
        private static SerialPort spExit = null;

        /// <summary>
        /// Volatile so that CloseCom's polling loop sees the helper thread's write.
        /// </summary>
        public static volatile bool reallyClosed = false;

        private static void ClosePortThread()
        {
            reallyClosed = false;
            try
            {
                spExit.Close();
                // Reached only when Close returns without throwing.
                reallyClosed = true;
            }
            catch { reallyClosed = false; }
        }

        /// <summary>
        /// Closes an open port on a helper thread and waits up to 20 × 100 ms, about two seconds.
        /// If the port is still open after that, Close is called again on the calling thread. The
        /// result is reallyClosed, so it is false when the helper's close threw or did not finish
        /// in time, even if the fallback close then worked. A port that was not open gives true.
        /// </summary>
        public static bool CloseCom(SerialPort comm)
        {
            try
            {
                if (comm.IsOpen)
                {
                    comm.DiscardInBuffer();
                    comm.DiscardOutBuffer();
                    spExit = comm;
                    Thread thr = new Thread(ClosePortThread);
                    reallyClosed = false;
                    thr.Start();

                    int i = 0;
                    while (i < 20 && (!reallyClosed))
                    {
                        i++;
                        Thread.Sleep(100);
                    }

                    if (comm.IsOpen)
                    {
                        comm.Close();
                    }
                }
                else
                {
                    reallyClosed = true;
                }
                return reallyClosed;
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
            }
            return false;
        }
        /// <summary>
        /// Applies the shared settings to comm and opens it. A null comm opens nothing but still
        /// returns true, and an already open port is closed first with the close result ignored.
        /// </summary>
        public static bool InitCom(SerialPort comm)
        {

            try
            {
                if (comm != null)
                {
                    if (comm.IsOpen)
                    {
                        CloseCom(comm);
                    }
                    // With no port name yet, every setting is loaded from the default section,
                    // which also overwrites the other fields.
                    if (String.IsNullOrEmpty(Port))
                    {
                        ReadCFG();
                    }
                    comm.PortName = Port;
                    comm.BaudRate = baud;
                    comm.Parity = parity;
                    comm.DataBits = dataBits;
                    comm.StopBits = stopBits;
                    if (!String.IsNullOrEmpty(Terminal_koniecLinii))
                    {
                        comm.NewLine = Terminal_koniecLinii;
                    }
                    else
                    {
                        // SerialPort.NewLine rejects an empty string, so a NUL character is used
                        // when no terminator is set.
                        comm.NewLine = "\0";
                    }
                    comm.Open();
                }
            }
            catch (Exception ex)
            {
                Log.AddException(ex);
                LastError = ex.Message;
                return false;
            }
            return true;
        }



        /// <summary>
        /// Sends text with each CR LF pair replaced by the terminator, and adds the terminator at
        /// the end if it is missing: with terminator "\r", "A\r\nB" goes out as "A\rB\r". A lone CR
        /// or LF is left as it is. Empty text sends nothing and returns true. Write is used, so
        /// SerialPort.NewLine plays no part here.
        /// </summary>
        public static bool WriteCommLines(SerialPort comm, String text)
        {
            try
            {

                if (!String.IsNullOrEmpty(text))
                {
                    String moj_tekst = text.Replace(CR + LF, Terminal_koniecLinii);
                    if (!(String.IsNullOrEmpty(Terminal_koniecLinii)) && (!moj_tekst.EndsWith(Terminal_koniecLinii)))
                    {
                        moj_tekst = moj_tekst + Terminal_koniecLinii;
                    }
                    comm.Write(moj_tekst);
                }
            }
            catch (Exception er)
            {
                // Exceptions are logged and kept in LastError, and the method returns false.
                Log.AddException(er);
                LastError = er.Message;
                return false;
            }

            return true;
        }





    }
}
