/*
 * Wraps one shared INI_FILES object for the whole program, created on first use from INIT.myPath
 * plus FileName. Load_config sets the encryption flags and can force a reload. Reads and writes
 * then work on the in-memory list, and WriteConfig writes it back to disk. LastSection remembers
 * the section of the last sectioned read or write, so overloads without a section reuse it. When
 * UseConfig is false the methods return their fallback without touching the file, and most of them
 * log exceptions instead of passing them on.
 */
using System;

using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.Common;


namespace ADMIN
{
    /// <summary>
    /// All state is static, so every caller sees the same loaded file and the same LastSection.
    /// </summary>
    public class Config
    {

        /// <summary>
        /// Czy plik Config służy.
        /// </summary>
        public static bool UseConfig = true;

        /// <summary>
        /// Nazwa pliku config.
        /// </summary>
        public static string FileName = "Config.ini";

        /// <summary>
        /// Czy plik jest zaszyfrowany.
        /// </summary>
        public static bool IsEncrypted = false;

        /// <summary>
        /// Czy dopuścić pliki nie zaszyfrowane
        /// </summary>
        public static bool AllowToNotEncrypted = true;

        /// <summary>
        /// Ostatnio użyta sekcja.
        /// </summary>
        public static string LastSection = "";

        /// <summary>
        /// Obiekt client ini
        /// </summary>
        private static INI_FILES ini;

        /// <summary>
        /// Ta funkcja sprawdza czy jest zainicjalizowany obiekt do odczytu pliku.
        /// Jak nie ma, tworzy go i wczytuje plik.
        /// </summary>
        private static void InitIni() {

            // Does nothing when ini already exists, so changed encryption flags take effect only
            // after a forced reload.
            if(UseConfig == false) {
                return;
            }
        
            if(ini == null) {
                // If INIT.myPath is still null, the path is just FileName, relative to the current
                // directory.
                ini = new INI_FILES(INIT.myPath + FileName, IsEncrypted, AllowToNotEncrypted);
            }
        }


        /// <summary>
        /// Ta funkcja ładuje / resetuje / ustawia plik ini.
        /// </summary>
        /// <param name="force_reload"></param>
        public static void Load_config(bool force_reload, bool _IsEncrypted, bool _AllowToNotEncrypted) {

            if(UseConfig == false) {
                return;
            }

            try {

                // A forced reload drops the current object together with any changes not yet
                // saved, and the next InitIni reads the file again.
                if(force_reload && ini != null) {
                    ini.Dispose();
                    ini = null;
                }

                // Stored before InitIni so that a newly created object uses them.
                IsEncrypted = _IsEncrypted;
                AllowToNotEncrypted = _AllowToNotEncrypted;

                InitIni();
            }
            catch(Exception ex) {
                Log.AddException(ex);
            }
        }

        /// <summary>
        /// Ta funkcja zapisuje otwarty plik ini.
        /// </summary>
        public static void WriteConfig() {

            if(UseConfig == false) {
                return;
            }

            try {
                InitIni();

                // Saves to the same path the file was loaded from. InitIni creates the object
                // first, so a save before any read writes whatever the file read returned.
                ini.WriteIni(INIT.myPath + FileName);


            }
            catch(Exception ex) {
                Log.AddException(ex);
            }
        }


        /// <summary>
        /// Zwraca zawartość pliku ini na kluczu Section i Key
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Key"></param>
        /// <returns></returns>
        public static bool ReadBoolValue(string Section, string Key, bool valueIfNull) {

            if(UseConfig == false) {
                return valueIfNull;
            }

            try {

                // The fallback starts in result and PROCKI.setBool receives it by ref. Whatever result
                // holds afterwards is returned, and an exception returns the fallback.
                var result = valueIfNull;
                PROCKI.setBool(Config.ReadValue(Section, Key), ref result, true);

                return result;
            }
            catch {

            }

            return valueIfNull;
        }



        /// <summary>
        /// Zwraca zawartość pliku ini na kluczu Section i Key
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Key"></param>
        /// <returns></returns>
        public static int ReadIntValue(string Section, string Key, int valueIfNull) {

            if(UseConfig == false) {
                return valueIfNull;
            }

            try {
                var result = valueIfNull;
                // Same pattern as ReadBoolValue, with PROCKI.setInt doing the parsing.
                PROCKI.setInt(Config.ReadValue(Section, Key), ref result, true);

                return result;
            }
            catch {

            }

            return valueIfNull;
        }

        /// <summary>
        /// Zwraca zawartość pliku ini na kluczu Section i Key
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Key"></param>
        /// <returns></returns>
        public static double ReadDoubleValue(string Section, string Key, double valueIfNull) {

            if(UseConfig == false) {
                return valueIfNull;
            }

            try {
                var result = valueIfNull;
                PROCKI.setDouble(Config.ReadValue(Section, Key), ref result, true);

                return result;
            }
            catch {

            }

            return valueIfNull;
        }



        /// <summary>
        /// Zwraca zawartość pliku ini na kluczu Section i Key
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Key"></param>
        /// <returns>Zawiera odczytaną wartość.</returns>
        public static string ReadValue(string Section, string Key)
        {

            if(UseConfig == false) {
                return "";
            }

            // Because InitIni is called here, the first read loads the file even if Load_config
            // was never called. LastSection is updated even when the key is missing.
            try
            {     
                /// Inicjalizuje object odczytu pliku.
                InitIni();
                /// Zapamiętuję ostatnią sekcję.
                LastSection = Section;

                /// Zwraca zawartość klucza o podanej sekcji.
                return ini.ReadValue(Section, Key);

            }
            catch (Exception ex) 
            {
                Log.AddException(ex);
            }

            return "";
        }

        /// <summary>
        /// Zwraca zawartość pliku ini na kluczu Section i Key
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Key"></param>
        /// <param name="valueIfNull">zwraca to gdy wartość wczytywana to null</param>
        /// <returns>Zawiera odczytaną wartość.</returns>
        public static string ReadValue(string Section, string Key, string valueIfNull) {


            // An existing key with an empty value also yields valueIfNull, because ReadValue
            // returns empty text in both cases.
            string result = ReadValue(Section, Key);

            if(String.IsNullOrEmpty(result))
                result = valueIfNull;

            return result;
        }

        public static string ReadMultiLineValue(string Section, string Key, string valueIfNull) {
            // The fallback goes through the same conversion as stored text.
            string result = ReadValue(Section, Key);

            if(String.IsNullOrEmpty(result))
                result = valueIfNull;

            return PROCKI.StringToNonPrintingChars(result);
        }

        public static string ReadMultiLineValue(string Section, string Key) {

            return PROCKI.StringToNonPrintingChars(ReadValue(Section, Key));
        }

        /// <summary>
        /// Zwraca wartość z pliku ini na kluczu Key, odniesieniu do Sekcji LastSection
        /// </summary>
        /// <param name="Key"></param>
        /// <returns>Zawiera odczytaną wartość.</returns>
        public static string ReadValue(string Key) 
        {
            
            if(UseConfig == false) {
                return "";
            }

            // Uses the section of the most recent sectioned read or write, so any call in between
            // changes which section is read.
            return ReadValue(LastSection, Key);
        }


        /// <summary>
        /// Zwraca odczytaną i rozszyfrowaną linię.
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Key"></param>
        /// <returns></returns>
        public static string ReadEncryptedValue(string Section, string Key) {

            if(UseConfig == false) {
                return "";
            }

            try {
                // PROCKI.decode runs before StringToNonPrintingChars, the reverse of the order in
                // WriteEncryptedValue. A decode failure is logged and gives empty text.
                return PROCKI.StringToNonPrintingChars(PROCKI.decode(Config.ReadValue(Section, Key)));
            }
            catch(Exception ex) {
                Log.AddException(ex);

                return "";
            }
        }

        /// <summary>
        /// Zwraca string z pliku ini zdekodowany (odczytywany jest klucz z odpoiwednją ostatnio użytym Section)
        /// czystszy sposób na zakodowane string i odczyt bez sekcji.
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        public static string ReadEncryptedValue(string Key) {

            if(UseConfig == false) {
                return "";
            }

            return ReadEncryptedValue(LastSection, Key);
        }

        /// <summary>
        /// Ta funkcja zapisuje zaszyfrowany string w podanej sekcji.
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Key"></param>
        /// <param name="Value"></param>
        public static void WriteEncryptedValue(string Section, string Key, object Value) {

            if(UseConfig == false) {
                return;
            }

            // A null Value throws before anything is written. The write also sets LastSection to
            // Section.
            Config.WriteValue(Section, Key, PROCKI.encode(PROCKI.StringFromNonPrintingChars(Value.ToString())));
        }


        /// <summary>
        /// Ta funkcja zapisuje zaszyfrowany string z odpowiednią ostatnio użytą sekcją LastSection
        /// </summary>
        /// <param name="Key"></param>
        /// <param name="Value"></param>
        public static void WriteEncryptedValue(string Key, object Value) {

            if(UseConfig == false) {
                return;
            }

            Config.WriteEncryptedValue(LastSection, Key, Value);
        }

        /// <summary>
        /// Ta funkcja usuwa wartość.
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Key"></param>
        /// <returns></returns>
        public static bool RemoveValue(string Section, string Key) {

            if(UseConfig == false) {
                return false;
            }

            // InitIni loads the file first, as in the other methods, so a removal before any read
            // or write works on the file's content.
            InitIni();
            return ini.RemoveValue(Section, Key);
        }

        /// <summary>
        /// Ta funkcja Zapisuje do pliku ini wartość w miejsce Key i Value
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Key"></param>
        /// <param name="Value"></param>
        public static void WriteValue(string Section, string Key, object Value) 
        {

            if(UseConfig == false) {
                return;
            }

            try 
            {
                InitIni();

                // zapisanie ostatniej sekcji
                LastSection = Section;

                // The change stays in memory until WriteConfig saves the file.
                ini.WriteValue(Section, Key, Value);
            }
            catch (Exception ex) 
            {
                Log.AddException(ex);
            }
        }

        public static void WriteValue(string Key, object Value) {
            if(UseConfig == false) return;
            // Writes into LastSection, so it relies on an earlier sectioned call.
            WriteValue(LastSection, Key, Value);
        }

        public static void WriteMultiLineValue(string Section, string Key, string Value) {

            // The counterpart of ReadMultiLineValue: text is converted with
            // StringFromNonPrintingChars before it is stored.
            WriteValue(Section, Key, PROCKI.StringFromNonPrintingChars(Value));
        }

    }
}
