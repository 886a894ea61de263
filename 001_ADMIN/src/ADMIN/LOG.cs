/*
 * Appends timestamped lines to a text file in a LOGS folder next to the executable; the file name
 * comes from the current date through PROCKI.DateToStr. Every Add recomputes that name from
 * INIT.myPath, creates the folder and the file when missing, writes a header row for a new file,
 * adds one line and closes the file again, so no handle stays open between calls. The exception
 * helpers put message, source, stack trace, target site and inner exception into one entry, and
 * errors while logging are swallowed.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace ADMIN
{
    public static class Log
    {

        /// <summary>
        /// Set by Init_log. It stays null until the first successful call, so getLogFileName
        /// returns null before then.
        /// </summary>
        private static string filename;

        /// <summary>
        /// Zwraca nazwę utworzonego pliku z logami.
        /// </summary>
        /// <returns></returns>
        public static string getLogFileName() {
            return filename;
        }

        /// <summary>
        /// Inicjalizuje pliki log.
        /// </summary>
        /// <param name="path"></param>
        public static void Init_log(string path)
        {
            try
            {
                // CreateDirectory does nothing when the folder exists, so calling this on every
                // Add costs only a file-system check.
                Directory.CreateDirectory(path + "LOGS");
                // path is joined directly, so it must end with a folder separator for the file to
                // land inside LOGS.
                filename = path + @"LOGS\" + PROCKI.DateToStr(DateTime.Now, false, "_") + ".log";
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Uzyskuje ścieżkę formularza
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        private static string nazwa(Object t)
        {
            // Builds a chain such as Form1->panel1->button1 by recursing up the Parent chain. A
            // null or non-control argument fails on the cast and gives "null"; a control without a
            // parent gives its own name.
            string NajWyzszyPoziom = "null";

            try {

                if(t != null)
                    if(t is Control) {

                        NajWyzszyPoziom = ((Control)t).Name;
                    }


                if(((System.Windows.Forms.Control)t).Parent != null)
                    NajWyzszyPoziom = nazwa(((Control)t).Parent) + "->" + NajWyzszyPoziom;

            }
            catch {

            }
            return NajWyzszyPoziom;

        }


        /// <summary>
        /// dodaje zdarzenie do logu
        /// </summary>
        public static void Add(object t, Event e) {
            // Example entry text: "[Form1->button1] - CLICK".
            Add("[" + nazwa(t) + "]" + " - " + e.ToString());
        }
        public static void Add(object t, Event e, System.Windows.Forms.DialogResult dr) {
            Add("[" + nazwa(t) + "]" + " - " + e.ToString() + " Dialog result: " + dr.ToString());
        }

        /// <summary>
        /// Only this flag is checked by Add; INIT.USELogs is a separate field.
        /// </summary>
        public static bool UseLogs = true;

        public enum Event
        {
            INIT,
            LOAD,
            CLOSE,
            CLICK
        };


        /// <summary>
        /// Funkcja, która dodaje logi i przyjmuje parametrem String z informacji z logiem.
        /// </summary>
        /// <param name="Message"></param>
        public static void Add(string Message)
        {

            if(UseLogs == false) {
                return;
            }

            // An empty or null message still leaves a marker line, so the call remains visible in
            // the file.
            if(Message == null || Message == "") Message = "[?NULL MESSAGE?]";

            // Any I/O error, such as the file being locked by another process, drops the message
            // silently.
            try 
            {
                /// Ustawienie nazwy pliku z Logiem.
                Log.Init_log(INIT.myPath);

                StreamWriter sw;

                /// Sprawdź czy istnieje plik o ustawioej nazwie, jak nie istnieje to utwórz, jak istnieje to dołącz.
                if(!File.Exists(filename))
                {
                    // The header row is written once, when the file is created.
                    sw = File.CreateText(filename);
                    sw.WriteLine(" DATE \t TIME \t MESSAGE");
                }
                else
                {
                    sw = File.AppendText(filename);
                }

                /// Zapisuj.
                sw.WriteLine(PROCKI.DateToStr(DateTime.Now, false, "-") + " " + PROCKI.TimeToStr(DateTime.Now, ":") + "\t " + Message);
                // Closing after each line means entries written before a crash are already on
                // disk.
                sw.Close();
                sw.Dispose();
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Funkcja, która dodaje logi i przyjmuje parametrem System.Exception, która jest zdarzeniem.
        /// </summary>
        /// <param name="ex">Sytem.Exception, która jest informacją dodawaną do logu.</param>
        public static void AddException(Exception ex)
        {
            // The inner exception is added through its ToString, which includes its own stack
            // trace. A null ex throws here before anything is logged.
            Log.Add("ERROR : [" + ex.Message + "] \t [" + ex.Source + "] \t [" + ex.StackTrace + "] \t [" + ex.TargetSite + "] \t ["
                + ex.InnerException + "]\n\r\n\r");
        }

        public static void ShowException(Exception ex) {
            Log.AddException(ex);

            // ShowError belongs to the program's own MessageBox class, which the name resolves to
            // inside namespace ADMIN.
            MessageBox.ShowError("Wystąpił nieoczekiwany błąd :" + ex.Message);
        }



        /// <summary>
        /// Ta funkcja wysyła do Logu informacje o wyjątku z identyfikacją formularza na którym wystąpił.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="where"></param>
        public static void AddException(Exception ex, Control where) {
            // where.Name puts the control's name in front of the entry. A null where throws before
            // logging.
            Log.Add("[" + where.Name + "]" + " ERROR : [" + ex.Message + "] \t [" + ex.Source + "] \t [" + ex.StackTrace + "] \t [" + ex.TargetSite + "] \t ["
                + ex.InnerException + "]\n\r\n\r");
        }


        /// <summary>
        /// Funkcja, która dodaje logi, które są informacją o wyjątku (Exception).
        /// Komunikat da użytkownikowi o błędzie tutaj jest pomijany od razu Log.AddException jest wywoływana.
        /// </summary>
        /// <param name="ex"></param>
        public static void AddSysExc(Exception ex, bool shortmesage, bool willclose) {


            // Only writes to the log; closing the program, if needed, is left to the caller.
            try {
                /// Dodanie informacji do Logu.
                Log.AddException(ex);

                /// Informacja o tym że system będzie zamknięty.
                if(willclose) {
                    Log.Add(" SYSTEM ZOSTANIE ZAMKNIĘTY !!!");
                }
            }
            catch {

            }

            /// koniec funkcji.
        }
    }
}
