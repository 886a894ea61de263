/*
 * Keeps an INI file in memory as an ArrayList of raw lines and edits it by line index. ReadIni
 * loads the file, decrypting the whole text from base64 when IsEncrypted is set, drops blank lines
 * and fills the list. ReadValue, WriteValue and RemoveValue locate a header with getSectionLine
 * and a key with getLine, comparing without regard to case. WriteIni joins the lines again, puts a
 * blank line before section headers, optionally encrypts the text and replaces the file. Nothing
 * reaches disk until WriteIni is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Collections;

using System.Security.Cryptography;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;


namespace ADMIN
{
    /// <summary>
    /// to jest plik do odczytu/zapisu plikow ini.
    /// konstruktory: <para></para>
    /// INI_FILES(); <para></para>
    /// INI_FILES(string filename, bool _IsEncrypted, bool _AllowToNotEncrypted);
    /// </summary>
    public class INI_FILES : IDisposable
    {

        #region Wewnetrzna Strona Klasy

        /// <summary>
        /// Stan IDispose
        /// </summary>
        private bool disposed = false;



        #endregion

        #region Wlasciwosci

        /// <summary>
        /// Becomes true only after a successful ReadIni. A new object or one whose read failed
        /// reports false, although values can still be written to its list.
        /// </summary>
        private bool _opened = false;
        /// <summary>
        /// Czy plik został otworzony?
        /// </summary>
        public bool opened
        {
            get { return _opened; }
        }


        /// <summary>
        /// Czy plik jest zaszyfrowany
        /// </summary>
        public bool IsEncrypted = true;


        /// <summary>
        /// Czy dopuszczać czytania pliku ini nie zaszyfrowanego.
        /// </summary>
        public bool AllowToNotEncrypted = false;


        /// <summary>
        /// przechowuje nazwe otwartego pliku
        /// </summary>
        public string FileName;

        /// <summary>
        /// zmienna przechowuje wczytany plik
        /// </summary>
        public ArrayList file;

        #endregion

        #region Personalne Funkcje

        /// <summary>
        /// Inicjalizuje listę z plikiem ini.
        /// </summary>
        private void InitList()
        {
            // Creates the list lazily, so Append and Insert also work after Dispose has set it to
            // null.
            if(file == null) {
                file = new ArrayList();
            }
        }

        #endregion

        /// <summary>
        /// Text path: the UTF-8 bytes are encrypted with ISO10126 padding and returned as base64,
        /// the form WriteIni stores. An empty string throws from the byte overload, which rejects
        /// zero-length input.
        /// </summary>
        public static string EncryptData(string data, string password)
        {
            if(data == null) {
                throw new ArgumentNullException("data");
            }
            if(password == null) {
                throw new ArgumentNullException("password");
            }
            return System.Convert.ToBase64String(EncryptData(Encoding.UTF8.GetBytes(data), password, PaddingMode.ISO10126));
        }

        /// <summary>
        /// Reverses EncryptData: base64 decode, decrypt, then UTF-8 decode. Input that is not
        /// base64 throws FormatException, which is how ReadIni's catch recognises a plain-text
        /// file.
        /// </summary>
        public static string DecryptData(string data, string password)
        {
            if(data == null) {
                throw new ArgumentNullException("data");
            }
            if(password == null) {
                throw new ArgumentNullException("password");
            }
            var decodedBytes = DecryptData(System.Convert.FromBase64String(data), password, PaddingMode.ISO10126);
            return Encoding.UTF8.GetString(decodedBytes);
        }

        /// <summary>
        /// Key and IV both come from the password through PasswordDeriveBytes, so the same password
        /// always gives the same pair.
        /// </summary>
        public static byte[] EncryptData(byte[] data, string password, PaddingMode paddingMode)
        {
            if(data == null || data.Length == 0) {
                throw new ArgumentNullException("data");
            }
            if(password == null) {
                throw new ArgumentNullException("password");
            }
            // GetBytes is called twice. The first 16 bytes become the key and the next 16 the IV,
            // so DecryptData must ask for them in the same order.
            var p = new PasswordDeriveBytes(password, Encoding.UTF8.GetBytes("Salt"));
            // RijndaelManaged keeps its default 128-bit block, so ISO10126 padding adds 1 to 16
            // bytes. Example: 20 plain bytes become 32 encrypted bytes.
            var encryptor = new RijndaelManaged {Padding = paddingMode}.CreateEncryptor(p.GetBytes(16), p.GetBytes(16));
            using(var mStream = new System.IO.MemoryStream()) {
                using(var ctStream = new System.Security.Cryptography.CryptoStream(mStream, encryptor, System.Security.Cryptography.CryptoStreamMode.Write)) {
                    ctStream.Write(data, 0, data.Length);
                    // FlushFinalBlock writes the padded last block; reading mStream before this
                    // call would miss it.
                    ctStream.FlushFinalBlock();
                    return mStream.ToArray();
                }
            }
        }


        /// <summary>
        /// Mirror of EncryptData with the same key derivation. A wrong password or damaged data
        /// throws a CryptographicException out of this method.
        /// </summary>
        public static byte[] DecryptData(byte[] data, string password, PaddingMode paddingMode)
        {
            if(data == null || data.Length == 0) {
                throw new ArgumentNullException("data");
            }
            if(password == null) {
                throw new ArgumentNullException("password");
            }
            var p = new PasswordDeriveBytes(password, Encoding.UTF8.GetBytes("Salt"));
            var decryptor = new RijndaelManaged {Padding = paddingMode}.CreateDecryptor(p.GetBytes(16), p.GetBytes(16));
            using(var msDecrypt = new System.IO.MemoryStream(data)) {
                using(var csDecrypt = new System.Security.Cryptography.CryptoStream(msDecrypt, decryptor, System.Security.Cryptography.CryptoStreamMode.Read)) {
                    // Removing the padding leaves the plain text shorter than the cipher text, so
                    // a buffer of data.Length bytes is large enough.
                    byte[] fromEncrypt = new byte[data.Length];
                    //Read the data out of the crypto stream.
                    int read = csDecrypt.Read(fromEncrypt, 0, fromEncrypt.Length);
                    //if length of encrypt is smaller than data than return fromEncrypt with correct size (fromEncrypt[length] otherwise could have some zeros at the end).
                    if(read < fromEncrypt.Length) {
                        // Example: 32 cipher bytes that hold 20 plain bytes give read = 20, and
                        // only those 20 bytes are returned.
                        var clearBytes = new byte[read];
                        Buffer.BlockCopy(fromEncrypt, 0, clearBytes, 0, read);
                        return clearBytes;
                    }
                    return fromEncrypt;
                }
            }
        }




        /// <summary>
        /// Reads no file and leaves IsEncrypted at its field default of true. Values can still be
        /// written and saved with WriteIni.
        /// </summary>
        public INI_FILES()
        {
            InitList();
        }
        /// <summary>
        /// Reads the file at once. A missing or unreadable file leaves an empty list and opened
        /// false instead of throwing.
        /// </summary>
        public INI_FILES(string filename, bool _IsEncrypted, bool _AllowToNotEncrypted)
        {
            IsEncrypted = _IsEncrypted;
            AllowToNotEncrypted = _AllowToNotEncrypted;

            InitList();
            ReadIni(filename);
        }

        /// <summary>
        /// Releases the list and suppresses finalization. Append and Insert can still recreate the
        /// list afterwards.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A second call only sets the flag again, because the list has already been set to null.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if(!this.disposed) {
                if(disposing) {
                    /// Niszczenie czego tam trzeba
                    if(file != null) {
                        file.Clear();
                        file = null;
                    }
                    System.GC.Collect();
                }
            }
            disposed = true;
        }

        /// <summary>
        /// Ta funkcja pobiera wiersz i tworzy z niego listę, alokując wiersz do tworzonej listy "file".
        /// </summary>
        /// <param name="wiersz">wiersz, który alokowany jest do tworzonej listy "file".</param>
        private void Append(string wiersz) {
            InitList();

            file.Add(wiersz);
        }


        /// <summary>
        /// Ta funkcja pobiera indeks wiersza i jego wartości, oraz alokuje wiersz we wsazany index
        /// na tworzonej liście "file".
        /// </summary>
        /// <param name="index"></param>
        /// <param name="wiersz"></param>
        private void Insert(int index, string wiersz) {
            InitList();

            file.Insert(index, wiersz);
        }

        /// <summary>
        /// Ta funkcja czyta plik i ustawia i tworzy jego klasę INI_FILES, alokuje jego wiersze w liście "file".
        /// </summary>
        /// <param name="filename">Nazwa pliku do czytania.</param>
        /// <returns></returns>
        public bool ReadIni(string filename)
        {
            // Clearing the state first means a failed reread leaves the object marked as closed
            // while the earlier lines stay in the list.
            bool result = false;

            /// Init pozycji klasy
            _opened = false;
            FileName = null;

            /// Czytanie
            try {

                // A missing file is not an error: the method returns false and the list is left
                // unchanged.
                if(File.Exists(filename)) {
                    /// Odczyt do string'a
                    string text = File.ReadAllText(filename);

                    try {

                        // When IsEncrypted is set, the whole file text is treated as one base64
                        // block.
                        if(IsEncrypted) {
                            text = DecryptData(text, PROCKI.decode(@"CONFIG_KEY_PLACEHOLDER"));
                        }

                    }
                    catch {
                        // If decryption fails, for example on a plain-text file, the raw text is
                        // used only when AllowToNotEncrypted is set. Otherwise the method returns
                        // false and the list keeps its previous content.
                        if(AllowToNotEncrypted) {
                            /// Ponowny Odczyt do string'a, nie zaszyfrowanego.
                            text = System.IO.File.ReadAllText(filename);
                        }
                        else {
                            return false;
                        }
                    }

                    /// Podział tekstu na linie.
                    string[] text_file = text.Split(
                        new string[] {"\r\n"},
                        StringSplitOptions.RemoveEmptyEntries);

                    /// Separowanie każdej z linii
                    InitList();
                    // The text is split only on CRLF, so a file with bare LF endings becomes a
                    // single line. Clearing before refilling makes a reread replace the list
                    // instead of adding to it.
                    file.Clear();

                    foreach(string line in text_file) {
                        // Lines made only of space characters are dropped as well, so the list
                        // holds no blank lines. WriteIni puts blank lines back before section
                        // headers.
                        if(this.removeBeginSpaces(line) != "") {
                            this.Append(line);
                        }
                    }

                    /// Flagowanie.
                    FileName = filename;
                    // Only a fully parsed file sets FileName and opened.
                    _opened = true;

                    result = true;

                }

            }
            catch {
                // Any I/O error, such as a locked file, clears the name and the opened flag.
                _opened = false;
                FileName = null;

                result = false;
            }


            return result;
        }


        /// <summary>
        /// Ta funkcja zapisuje plik, bazując na zmienianych komórkach.
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool WriteIni(string filename)
        {
            // Writes the list to whatever path it is given. FileName is neither checked nor
            // updated here.
            bool result = false;


            try {

                /// Zapis pliku
                string line;
                string toWrite = "";

                // A list set to null by Dispose throws here, and the method returns false.
                for(int i = 0; i < file.Count; i++) {
                    line = file[i].ToString();

                    // A blank line goes before each header except on the first line, and only when
                    // the previous line is not blank. Example: lines a=1, [B], b=2 are written as
                    // a=1, an empty line, [B], b=2.
                    if(this.isSection(line))
                        if(i > 0 && removeBeginSpaces(file[i - 1].ToString()) != "")
                            toWrite += "\r\n";

                    toWrite += line + "\r\n";
                }

                // The encrypted output is base64 text, so the file stays plain ASCII.
                if(IsEncrypted) {
                  toWrite =  EncryptData(toWrite, "CONFIG_PASSWORD_PLACEHOLDER");
                }


                /// Zapisywanie wszystkich rzeczy.
                // The text goes to a temporary file first, and the old file is replaced only after
                // that write succeeded, so a failure at any step leaves the old file as it was.
                File.WriteAllText(filename + ".tmp", toWrite);

                /// gdy plik istnieje to go kasujemy
                if(File.Exists(filename)) {
                    File.Delete(filename);
                }
                File.Move(filename + ".tmp", filename);

                // Reached only when the whole text was written.
                result = true;
            }
            catch {
                result = false;
            }


            return result;
        }


        /// <summary>
        /// Ta funkcja usuwa wszystkie spacje z początku wiersza podanego w argumencie.
        /// </summary>
        /// <param name="wiersz">podany string wiersz</param>
        /// <returns></returns>
        private string removeBeginSpaces(string wiersz) {
            // Strips only the space character, one at a time; tabs and other whitespace stay.
            // Example: "  a=1" gives "a=1".
            for(; wiersz.Length > 0 && wiersz[0] == ' '; wiersz = wiersz.Remove(0, 1))
                ;

            return wiersz;
        }


        /// <summary>
        /// Ta funkcja usuwa wszystkie spacje z końca wiersza
        /// </summary>
        /// <param name="wiersz"></param>
        /// <returns></returns>
        private string removeEndSpaces(string wiersz) {
            // Same loop from the other end. Example: "[A]  " gives "[A]".
            for(; wiersz.Length > 0 && wiersz[wiersz.Length - 1] == ' '; wiersz = wiersz.Remove(wiersz.Length - 1, 1))
                ;

            return wiersz;
        }

        /// <summary>
        /// Ta funkcja pobiera klucz z wiersza i zwraca go w małych literach
        /// (null gdy wiersz nie zawiera klucza).
        /// </summary>
        /// <param name="wiersz"></param>
        /// <returns></returns>
        private string getKeyString(string wiersz) {

            // The whole line is lowered and the spaces around the key are dropped. Example: "
            // Name = x" gives "name", which matches a lookup for "Name". A line starting with '='
            // or without one gives null.
            string Line = removeBeginSpaces(wiersz).ToLower();
            /// Pobranie klucza.
            if(Line.IndexOf('=') > 0) {
                return removeEndSpaces(Line.Substring(0, Line.IndexOf('='))).ToLower();
            }

            return null;
        }

        /// <summary>
        /// Ta funkcja odpowiada za pobranie i zwrócenie wartości z wiersza.
        /// </summary>
        /// <param name="wiersz"></param>
        /// <returns></returns>
        private string getValueString(string wiersz) {

            /// Pobranie wartości.
            if(wiersz.IndexOf('=') > 0) {
                // Returns everything after the first '=' unchanged, including leading spaces and
                // further '=' characters. Example: "k= a=b" returns " a=b".
                return wiersz.Substring(wiersz.IndexOf('=') + 1, wiersz.Length - (wiersz.IndexOf('=') + 1));
            }
            return null;
        }

        /// <summary>
        /// Ta funkcja sprawdza czy podany wiersz jest nagłówkiem sekcji.
        /// </summary>
        /// <param name="Section"></param>
        /// <returns></returns>
        private bool isSection(string Section) {
            // Trimming both ends lets "  [A]  " count as a header. The text between the brackets
            // is not checked, so "[]" counts too.
            string line = removeBeginSpaces(removeEndSpaces(Section));

            /// Sprawdzanie czy to w ogóle sekcja
            if(line.Length > 0 && line[0] == '[' && line[line.Length - 1] == ']') {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Ta funkcja dodaje na początku nawias kwadratowy [, jak go nie ma,
        /// a na końcu dostawia ].
        /// </summary>
        /// <param name="Section"></param>
        /// <returns></returns>
        private string addKlamerki(string Section) {

            // Each bracket is added separately: "A" becomes "[A]", "[A" becomes "[A]", and an
            // empty string stays empty.
            if(Section.Length > 0 && Section[0] != '[') Section = "[" + Section;

            if(Section.Length > 0 && Section[Section.Length - 1] != ']') Section = Section + "]";

            return Section;
        }

        /// <summary>
        /// Ta funkcja pobiera numer pierwszej linii z nagłówkiem [sekcji]
        /// takiej jak szukana -> Sekcja.
        /// </summary>
        /// <param name="Section"></param>
        /// <returns></returns>
        public int getSectionLine(string Section) {

            /// sprawdzenie czy plik jest pusty
            if(file == null) return -1;

            int i;
            int line = -1;

            if(Section != null && Section != "") {

                /// Dodanie klamer ( [ ] )
                Section = addKlamerki(Section.ToLower());

                // The scan runs backwards and keeps overwriting line, so the result is the first
                // matching header. A second header with the same name is never reached by lookups.
                for(i = file.Count - 1; i > -1; i--) {

                    // The stored line is compared without trimming, so a header written with
                    // leading or trailing spaces in the file is not found.
                    if(file[i].ToString().ToLower() == removeBeginSpaces(removeEndSpaces(Section)).ToLower()) {
                        line = i;
                    }
                }

            }

            return line;
        }

        /// <summary>
        /// Ta funkcja zwraca numer linii klucza w sekcji o podanych parametrach.
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Key"></param>
        /// <returns></returns>
        private int getLine(string Section, string Key) {
            int i;
            int SectionLine = getSectionLine(Section);

            /// Zapętlenie po każdej linii; brak nazwanej sekcji to brak klucza.
            if(file.Count > 0 && (String.IsNullOrEmpty(Section) || SectionLine > -1)) {
                /// Start na następnej linii, poza linią z [sekcją]
                for(i = SectionLine + 1; i < file.Count; i++) {

                    /// Jeżeli następna sekcja, to nie znaleziono klucza.
                    if(this.isSection(file[i].ToString()))
                        return -1;

                    // Both sides end up lowered, so the match ignores case. A null Key throws
                    // here.
                    if(this.getKeyString(file[i].ToString().ToLower()) == Key.ToLower())
                        return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Szybsza wersja powyższej funkcji, dzięki numerowi linii szuka klucza podanego, w polach Section.
        /// </summary>
        /// <param name="SectionLine"></param>
        /// <param name="Key"></param>
        /// <returns></returns>
        private int getLine(int SectionLine, string Key) {
            int i;

            /// Zapętlenie po każdej linii
            if(file.Count > 0) {
                /// Start na następnej linii, poza linią z [sekcją]
                for(i = SectionLine + 1; i < file.Count; i++) {

                    /// Jeżeli następna sekcja, to nie znaleziono klucza.
                    if(this.isSection(file[i].ToString()))
                        return -1;

                    // The file line is passed without lowering because getKeyString lowers it
                    // itself.
                    if(Key.ToLower() == this.getKeyString(file[i].ToString()))
                        return i;
                }
            }

            return -1;
        }


        /// <summary>
        /// Funkcja przekształca podany obiekt na stringa.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private string Convert_To_String(object obj) {
            // A null object becomes an empty string, so WriteValue writes "key=" for a null value.
            if(obj == null) {
                return "";
            }
            string result = obj.ToString();

            // Text that starts with the NUL character (code 0) is also treated as empty.
            if(result.Length > 0 && result[0] == 0) {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Ta funkcja zwraca indeks końca segmentu.
        /// </summary>
        /// <returns></returns>
        public int findEndOfSection(int SectionLine) {

            /// Szukanie końca sekcji.
            for(int i = SectionLine + 1; i < this.file.Count; i++) {
                /// Jeżeli jest pusta linia wtedy wskaż na poprzednią.

                if(isSection(this.file[i].ToString()) == true) {
                    /// Znaleziono nową sekcję.
                    int index_of_empty_line = i;
                    // The list holds no blank lines after ReadIni, and WriteValue adds none, so
                    // this loop normally stops at once on the header. The method then returns i -
                    // 1, the last line before the next header.
                    while(removeBeginSpaces(this.file[index_of_empty_line].ToString()) == "" && index_of_empty_line > -1)
                        index_of_empty_line--;

                    /// Gdy jest coś w nowej sekcji, cofnij się o jedno wyżej.
                    if(this.isSection(this.file[i].ToString()) == false)
                        return index_of_empty_line;

                    /// Nie zapętlaj się poniżej 0.
                    if(index_of_empty_line > 0)
                        return index_of_empty_line - 1;

                    // Reached only when the header is at index 0.
                    return index_of_empty_line;
                }
            }

            /// Brak innych segmentów, wskaż na sam koniec pliku.
            return this.file.Count - 1;
        }

        /// <summary>
        /// Ta funkcja zapisuje odpowiadającą zawartość slowa kodowego, do pliku
        /// (zmienia ją, lub dopisuje na koniec pliku jak jej nie ma.
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Key"></param>
        /// <param name="val"></param>
        public void WriteValue(string Section, string Key, object val) {
            // Every value is stored as text, so a bool is written as True or False through
            // ToString.
            string valP = Convert_To_String(val);

            // If the header is missing, a named section gets a new header appended at the end of
            // the list, while a null or empty name puts the key in the area before the first
            // header.
            int line = getSectionLine(Section);
            int Keyline;

            /// Gdy nie ma linii szukanej sekcji, dodajemy ją na koniec
            /// pliku ini.
            if(line < 0) {
                /// Jak nie jest globalaną sekcją
                if(String.IsNullOrEmpty(Section) == false) {
                    this.Append(this.addKlamerki(Section));
                    line = file.Count - 1;
                }

                // For a newly appended header the key is appended directly after it, because both
                // go to the end of the list. A new global key goes in before the first header.
                Keyline = getLine(line, Key);
                if(Keyline > -1)
                    /// gdy istnieje klucz to go zamieniamy
                    file[Keyline] = Key + "=" + valP;
                else if(line < 0)
                    Insert(file.Cast<object>().TakeWhile(l => !isSection(l.ToString())).Count(), Key + "=" + valP);
                else
                    /// gdy nie istnieje klucz to dodajemy nowy
                    Append(Key + "=" + valP);

            }
            else {
                /// Gdy jest nagłówek szukanej sekcji
                Keyline = getLine(line, Key);
                // An existing line is replaced with the caller's spelling of Key, so the case of
                // the key in the file can change.
                if(Keyline > 0) {
                    /// Gdy to klucz istnieje
                    file[Keyline] = Key + "=" + valP;
                }
                else {
                    /// Jak klucz nie istnieje dodaj na samym końcu sekcji.
                    line = this.findEndOfSection(line);

                    // Inserting after the section's last line keeps the key inside the section.
                    // Example: for lines [A], a=1, [B] and a new key in A, the end is 1, so the
                    // key goes in at index 2, before [B].
                    if(line < this.file.Count - 1)
                        Insert(line + 1, Key + "=" + valP);
                    else
                        Append(Key + "=" + valP);
                }
            }
        }


        /// <summary>
        /// Ta funkcja skasuje podaną z parametrów, wartość, z odpowiednią lokacją (Section), oraz kluczem (Key)
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Key"></param>
        /// <returns></returns>
        public bool RemoveValue(string Section, string Key) {

            // Removes only the first matching line in the section. A missing section has no keys,
            // as in getLine.
            int line = getLine(Section, Key);

            if(line > -1) {
                /// Usuwanie linii gdy takowa została znaleziona
                file.RemoveAt(line);

                return true;
            }

            return false;
        }


        /// <summary>
        /// Ta funkcja zwraca odpowidając zapisaną daną w pliku, o podanym miejscu (Section), oraz kluczu (Key)
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Key"></param>
        /// <returns></returns>
        public string ReadValue(string Section, string Key)
        {

            // A missing key and a key with nothing after '=' both give an empty string, so the two
            // cases look the same to callers.
            int line = getLine(Section, Key);

            if(line > -1) {
                /// Zwracanie wartości gdy linia została znaleziona
                return getValueString(Convert_To_String(file[line]));

            }
            return "";
        }


    }
}
