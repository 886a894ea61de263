using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using System.Runtime.InteropServices;


namespace ADMIN
{
    /// <summary>
    /// Static-only holder whose fields act as process-wide settings. Config and Log both put myPath
    /// in front of their file names. Because C# treats a null string as empty when concatenating,
    /// any call made before INITIALIZE sets myPath resolves Config.ini and LOGS relative to the
    /// current directory.
    /// </summary>
    public class INIT
    {

        /// <summary>
        /// Native call used by WIN10_BIG_FONTS_FIX to mark the process as DPI-aware; its bool
        /// result is ignored there.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool SetProcessDPIAware();

        /// <summary>
        /// Minimalna długość hasła użytkownika.
        /// </summary>
        public static int MinPassLength = 4;

        /// <summary>
        /// Czy takie formularze jak formularze logowania itp. mają zapamiętwać swój ostatni rozmiar
        /// na przyszłość.
        /// </summary>
        public static bool AllowSaveFormSize = true;

        public static string LangPrefix = "PL";


        public static string downloadDBurl = @"https://www.microsoft.com/en-us/download/details.aspx?id=42299";

        /// <summary>
        /// Uruchamianie wielu egzemplarzy programu
        /// </summary>
        public static bool preventMultiRuns = true;



        public static string LicensedTo = "";
        public static bool isLicensed = false;

        public static bool HardwareOK = true;

        /// <summary>
        /// Flaga blokady klasy do automatycznego zamykania programu po upływie czasu.
        /// </summary>
        public static volatile bool LockAutoClose = false;

        /// <summary>
        /// =false -> wyłącza zdarzenia Log_add. Ogólnie włącza/wyłącza logowanie.
        /// </summary>
        public static bool USELogs = true;

        /// <summary>
        /// =false -> wyłączanie/włączanie Config. funkcji zapisu/odczytu.
        /// </summary>
        public static bool USEConfig = true;

        /// <summary>
        /// Czy program ma się uruchamiać razem z systemem.
        /// </summary>
        public static bool RunWithWindows = false;

        /// <summary>
        /// Czy program ma się uruchamiać zminimalizowany do systray'a.
        /// </summary>
        public static bool RunMinimizedToTray = false;

        /// <summary>
        /// czy program ma schodzic do Systray jak jest zminimalizowany.
        /// </summary>
        public static bool MinimizeToTray = false;

        /// <summary>
        /// Czas oczekiwania przed uruchomieniem połączenie z bazą danych.
        /// </summary>
        public static int WaitAfterRun = 5;


        /// <summary>
        /// Aktywowanie autozamykania
        /// </summary>
        public static bool autoClose = false;

        /// <summary>
        /// Czas autozamykania w sekundach.
        /// </summary>
        public static int autoCloseTime = 40;

        /// <summary>
        /// Czy plik konfiguracyjny jest zaszyfrowany
        /// </summary>
        public static bool IsConfigEncrypted = false;

        /// <summary>
        /// Czy pozwalać na używanie pliku konfiguracyjnego nie zaszyfrowanego, kiedy Config jest zaszyfrowany
        /// </summary>
        public static bool AllowConfigNotEncrypted = true;

        /// <summary>
        /// Czy wychwytywać wszystkie wyjątki niezależnie od ich pochodzenia
        /// </summary>
        public static bool CatchCriticalException = true;

        /// <summary>
        /// Czy używać specjalnych okien dialogowych zamiast MessageBox'a
        /// </summary>
        public static bool customMessageBoxes = true;

        /// <summary>
        /// Czy wstawiać komunikaty do Logu
        /// </summary>
        public static bool messageBoxesToLog = true;

        /// <summary>
        /// Czy będzie używana baza danych
        /// </summary>
        public static bool UseDB = true;

        /// <summary>
        /// Czy sprawdzać uprawnienia użytkownika
        /// </summary>
        public static bool DBCheckAuthority = true;

        /// <summary>
        /// Nazwa domyślna bazy danych, jak użytkownik w Config/kluczu ConnectionString nie poda nazwy bazy
        /// to zostanie użyta domyślna nazwa BAZA_DANYCH
        /// </summary>
        public static string defaultDBName = "BAZA_DANYCH";

        /// <summary>
        /// Pokazywanie opcji 'Zapamiętaj mnie' w miejscach gdzie logowanie się do systemu.
        /// </summary>
        public static bool AllowRememberMe = true;

        /// <summary>
        /// String z logiem na ekranie ładowania (splash).
        /// </summary>
        public static string splashHeader = "Przykładowa Firma";

        /// <summary>
        /// Nazwa programu wyświetlana na ekranie ładowania.
        /// </summary>
        public static string splashProgramName = "Szkielet programu";

        /// <summary>
        /// Dodatkowy opis pod tytułem
        /// </summary>
        public static string splashAdditionalInfo = "Dodatkowy opis";
        /// <summary>
        /// Tekst praw autorskich na ekranie ładowania
        /// </summary>
        public static string splashCopyright = "©'2013 Jan Przykładowy";

        /// <summary>
        /// Liczba kroków wyświetlana na ekranie ładowania.
        /// </summary>
        public static int MaxSteps = 5;

        /// <summary>
        /// Prędkość wyświetlanych kroków ładowania.
        /// </summary>
        public static int stepsSpeed = 200;


        /// <summary>
        /// GUID aplikacji.
        /// </summary>
        public static string APP_GUID = "";

        /// <summary>
        /// GUID komputera.
        /// </summary>
        public static string myGUID = "";


        /// <summary>
        /// Ścieżka do programu.
        /// </summary>
        public static string myPath;
        /// <summary>
        /// Nazwa pliku EXE bez ścieżki dostępu
        /// </summary>
        public static string exeName;
        /// <summary>
        /// Nazwa programu bez EXE
        /// </summary>
        private static string ProgramName;


        /// <summary>
        /// Zaflagowane, jeżeli wyjątek został już wyłapany i obsłużony.
        /// Zaflagowanie tego pomaga dzięki temu, jednokrotnie obsłużyć wyjątek.
        /// </summary>
        private static bool exceptionMode = false;

        /// <summary>
        /// sekcja w pliku *.ini.
        /// </summary>
        private static string Section = "PROGRAM_INIT";


        /// <summary>
        /// Sprawdza i zwraca aktualne połączenie bazodanowe.
        /// </summary>
        /// <returns></returns>
        public static bool CheckDBConnection()
        {
            // Any exception from reading the settings or probing the server ends in the empty
            // catch, and the method then reports false, so a caller cannot tell a malformed
            // setting from an unreachable server.
            try
            {
                /// Inicjalizuje connection strings
                /// branie ich z Config.
                ConnectionString.READ_CONNECTIONS_STRINGS();

                // Filled through out parameters from the connection string that ConnectionString
                // holds after the read above.
                string ServerName, DBName, User, Password;

                bool isIntegratedSecurity;
                /// Pobranie z connection string informacji o połączeniu bazie danych.
                ConnectionString.GetConnectionStringElements(
                    out ServerName,
                    out isIntegratedSecurity,
                    out DBName,
                    out User,
                    out Password
                    );

                // Set to true when any required element is empty, so true here means the settings
                // are incomplete and the server is not contacted.
                bool isValid = false;

                // Server and database name are required in every case; a null or empty value for
                // either one is enough to fail.
                if(String.IsNullOrEmpty(ServerName))
                    isValid = true;
                if(String.IsNullOrEmpty(DBName))
                    isValid = true;

                // With integrated security the Windows account is used, so an empty user or
                // password is allowed. Otherwise both must be non-empty. Example: server and
                // database set, integrated false and password empty gives false.
                if(!isIntegratedSecurity) { // nie sprawdzamy, gdy integrated security

                    if(String.IsNullOrEmpty(User))
                        isValid = true;
                    if(String.IsNullOrEmpty(Password))
                        isValid = true;

                }

                // Incomplete settings return before any network check, which keeps this call fast
                // when nothing has been configured.
                if(isValid) {
                    return false;
                }

                /// Sprawdzenie czy serwer istnieje i czy baza istnieje.
                if(CHECK_DB.IS_SERVER_EXISTS()) {
                    // The database check runs only after the server answered. A missing server
                    // falls through to the final false.
                    return CHECK_DB.IS_DATABASE_EXISTS();
                }
            }
            catch {

            }

            // Reached when the server was not found or when an exception was swallowed above.
            return false;
        }

        /// <summary>
        /// Kończy działanie programu.
        /// </summary>
        /// <param name="saveCfg">
        /// =true -> przed wyjściem zapisuje konfigurację.
        /// </param>
        public static void Exit(bool saveCfg)
        {
            /// Zapisanie plików konfiguracyjnych
            if(saveCfg) {
                // UNLOAD writes the in-memory INI list to disk. Without it, changes made through
                // Config.WriteValue since the last WriteConfig are lost, because they live only in
                // the list.
                UNLOAD();
            }

            /// Wyjście ze Środowiska działania programu (program nie przechodzi przez Application.Exit, to trzeba wyjść po prostu)
            Environment.Exit(0);
        }

        /// <summary>
        /// Order matters here. myPath must be set before Config and Log are used, since both build
        /// their paths from it. Config must be loaded before LOAD_INIT_CONFIG reads from it, and
        /// CheckRunWithWindows acts on the RunWithWindows value just loaded. Calling this method a
        /// second time subscribes the exception handler again.
        /// </summary>
        public static void INITIALIZE()
        {
            // Handed on before the connection strings are read at the end of this method.
            ConnectionString.defaultDBName = defaultDBName;

            /// Pomocnicze parametry
            myPath = PROCKI.addFolderSeparator(Path.GetDirectoryName(Application.ExecutablePath));
            // File name with extension, taken from the same executable path as myPath.
            exeName = System.IO.Path.GetFileName(Application.ExecutablePath);
            // The name without extension becomes the value name of the entry in the Run registry
            // key, so renaming the executable leaves the old entry behind.
            ProgramName = System.IO.Path.GetFileNameWithoutExtension(Application.ExecutablePath);

            /// Startowa konfiguracja Okienek Dialogowych
            ConfigureMessageBoxes(customMessageBoxes, messageBoxesToLog);


            /// Inicjalizowanie Configu, jezeli chce program uzywac Configu.
            if(USEConfig) {
                // The first argument is false, so an ini object that already exists is kept rather
                // than read again; the encryption flags only matter when a new object is created.
                Config.Load_config(false, IsConfigEncrypted, AllowConfigNotEncrypted);
            }
            
            /// Wczytywanie wartosci z pliku INI
            LOAD_INIT_CONFIG();

            /// Sprawdzanie uruchamiania programu z windowsem.
            CheckRunWithWindows();

            /// Inicjalizacja generowania wyjątku.
            if(CatchCriticalException) {
                // Hooks only exceptions raised on the Windows Forms UI thread; exceptions on other
                // threads do not reach this handler.
                Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
            }


            // Read again here, after the configuration file has been loaded.
            ConnectionString.READ_CONNECTIONS_STRINGS();

            // Log.Add rebuilds the log file name from myPath on every call, so this entry goes
            // into the LOGS folder next to the executable.
            Log.Add("START PROGRAMU .... [INIT.INITIALIZE OK!!!]");
        }

        /// <summary>
        /// Stores the new preference and applies it to the registry at once. The result is true
        /// only when the entry was written, so switching it off returns false even when the
        /// deletion succeeded.
        /// </summary>
        public static bool setRunWithWindows(bool sett)
        {
            RunWithWindows = sett;

            return CheckRunWithWindows();
        }
        /// <summary>
        /// Sprawdza czy ma włączyć/wyłączyć program do uruchamiania z Windowsem.
        /// </summary>
        public static bool CheckRunWithWindows()
        {
            // Registry failures, including a missing Run key, are logged and the method returns
            // false.
            try
            {
                // Opened writable under the current user's hive and closed when the if below ends.
                // If the key does not exist, OpenSubKey returns null and the next call throws into
                // the catch.
                using(RegistryKey StartRG = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true))
                /// Sprawdzanie czy włączyć program do uruchamiania z Windowsem.
                if(RunWithWindows == true) {
                    // The full executable path is written again on every call, so when the setting
                    // is on, a moved executable is corrected at the next start.
                    StartRG.SetValue(ProgramName, Application.ExecutablePath);
                    return true;
                }
                else
                 /// Sprawdzanie czy wyłączyć program do uruchamiania z Windowsem.
                 if(RunWithWindows == false) {
                    // Deleted only when present, because DeleteValue throws for a value that does
                    // not exist.
                    if(StartRG.GetValue(ProgramName) != null)
                        StartRG.DeleteValue(ProgramName);
                }
            }
            catch(Exception ex) {
                Log.AddException(ex);
            }

            // Reached after a removal, after a failure, or when there was nothing to remove.
            return false;
        }

        /// <summary>
        /// Konfiguruje okienka dialogowe z adresem zdarzenia.
        /// </summary>
        /// <param name="customBoxesEnable">Gdy prawda to dotyczy to okienek customowych.</param>
        /// <param name="addMessagesToLog">Gdy prawda są one zapamiętywane w Logu.</param>
        public static void  ConfigureMessageBoxes(bool customBoxesEnable, bool addMessagesToLog)
        {
            // Assigned to static members of the program's own MessageBox class, so the choice
            // applies to every later dialog that class shows.
            MessageBox.AddMessagesToLog = addMessagesToLog;
            MessageBox.CustomBoxesEnable = customBoxesEnable;
        }


        /// <summary>
        /// Ta funkcja zamyka działanie programu. Zapisuje wszystkie plany i wykonuje inne
        /// rzeczy, przed całkowitym zamknięciem Środowiska.
        /// </summary>
        public static void UNLOAD()
        {
            // WriteConfig saves the whole in-memory INI list, including values changed by other
            // parts of the program.
            if(USEConfig) {
                Config.WriteConfig();
            }

            // The separator line marks where one run ends in a log file that several runs may
            // share.
            Log.Add("Zakończenie działania programu\r\n======================\r\n");
        }

        /// <summary>
        /// Ten event jest wyzwalany przez Application, przy każdym wyjątku,
        /// zawsze sprawdzić to.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            // Everything is wrapped in an empty catch so that a failure in the dialog itself
            // cannot raise another unhandled exception.
            try {

                // Stops a second dialog from opening while the first is still shown, for example
                // when the dialog's own message loop hits another exception. That exception is
                // dropped without logging.
                if(exceptionMode) 
                {
                    return;
                }

                exceptionMode = true;

                // Inside namespace ADMIN the name MessageBox resolves to ADMIN.MessageBox, because
                // types in the enclosing namespace take precedence over the using directive.
                if(MessageBox.Show(
                    "Wystąpił błąd :\r\n" + e.Exception.Message + "\r\n" + e.Exception.StackTrace
                    + "\r\nZaleca się zamknięcie programu.\r\nCzy chcesz aby program został zamknięty?",
                    "BŁĄD SYSTEMOWY :", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes) {

                        // Answering Yes ends the program with saving; answering No resumes the
                        // application after the failed event.
                        INIT.Exit(true);
                }

            }
            catch {

            }


            // Reset after the dialog closes, even when the catch was taken, so the next unhandled
            // exception shows a dialog again.
            exceptionMode = false;
        }

        /// <summary>
        /// Zapisuje do config'a bieżące ustawienia.
        /// </summary>
        public static void SAVE_INIT_CONFIG()
        {
            /// Param. INIT
            Config.WriteValue(Section, "INIT_USELogs", USELogs);

            // The key names must match those read in LOAD_INIT_CONFIG. A key renamed only here
            // would be read back as missing, and its field would keep its default.
            Config.WriteValue(Section, "INIT_UseDB", UseDB);
            Config.WriteValue(Section, "INIT_DBCheckAuthority", DBCheckAuthority);

         
            Config.WriteValue(Section, "INIT_AllowRememberMe", AllowRememberMe);

            Config.WriteValue(Section, "INIT_RunWithWindows", RunWithWindows);
            Config.WriteValue(Section, "INIT_MinimizeToTray", MinimizeToTray);
            Config.WriteValue(Section, "INIT_RunMinimizedToTray", RunMinimizedToTray);

            Config.WriteValue(Section, "INIT_WaitAfterRun", WaitAfterRun);

            Config.WriteValue(Section, "INIT_AllowSaveFormSize", AllowSaveFormSize);

            // Saves at once, so these keys reach disk even if the program later ends without
            // UNLOAD.
            Config.WriteConfig();
        }


        /// <summary>
        /// Czyta Config i parametry tutaj wybrane, ustawia w zmiennych.
        /// </summary>
        public static void LOAD_INIT_CONFIG()
        {
            /// Param. INIT
            USELogs = Config.ReadBoolValue(Section, "INIT_USELogs", USELogs);

            // Each field's current value is passed as the fallback. A missing key therefore leaves
            // the compiled default in place; for example, with no INIT_UseDB line UseDB stays
            // true.
            UseDB = Config.ReadBoolValue(Section, "INIT_UseDB", UseDB);
            DBCheckAuthority = Config.ReadBoolValue(Section, "INIT_DBCheckAuthority", DBCheckAuthority);

            AllowRememberMe = Config.ReadBoolValue(Section, "INIT_AllowRememberMe", AllowRememberMe);

            // Read before INITIALIZE calls CheckRunWithWindows, so the registry entry follows the
            // value stored in the INI file.
            RunWithWindows = Config.ReadBoolValue(Section, "INIT_RunWithWindows", RunWithWindows);
            MinimizeToTray = Config.ReadBoolValue(Section, "INIT_MinimizeToTray", MinimizeToTray);

            RunMinimizedToTray = Config.ReadBoolValue(Section, "INIT_RunMinimizedToTray", RunMinimizedToTray);

            // The one integer setting in this group; all the others are read as booleans.
            WaitAfterRun = Config.ReadIntValue(Section, "INIT_WaitAfterRun", WaitAfterRun);

            AllowSaveFormSize = Config.ReadBoolValue(Section, "INIT_AllowSaveFormSize", AllowSaveFormSize);
        }


        /// <summary>
        /// Not called from INITIALIZE, so the caller decides when it runs. Any failure, including a
        /// missing native function, is swallowed.
        /// </summary>
        public static void WIN10_BIG_FONTS_FIX()
        {
            /// Implementacja rozwiązania problemu z WIN10 i Visual Studio
            /// W ustawieniach programu ustawiamy tryb High DPI settings -> System Aware
            /// Ustawienie będzie widoczne po restarcie programu

            try {

                // Major version 6 and higher covers Vista and later systems; on older systems the
                // native call is skipped.
                if(Environment.OSVersion.Version.Major >= 6)
                    SetProcessDPIAware();
            }
            catch {

            }
        }

    }
}
