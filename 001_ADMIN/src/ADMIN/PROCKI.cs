/*
 * Small helpers shared by the library: typed parsing into ref values for Config, the printable
 * one-line form of text with control characters (multi-line INI values, serial terminators), the
 * Base64 value encoding of encrypted Config values, path, date and time text, and the XML form of
 * objects kept in Config.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace ADMIN
{
    public static class PROCKI
    {
        /// <summary>
        /// Czyta bool z tekstu. Gdy tekst nie jest poprawny: zostawWartosc=true zostawia wartość,
        /// false ustawia false.
        /// </summary>
        public static void setBool(string tekst, ref bool wartosc, bool zostawWartosc)
        {
            bool wynik;
            if(bool.TryParse(tekst, out wynik) || !zostawWartosc)
                wartosc = wynik;
        }

        /// <summary>
        /// Czyta int z tekstu (kultura bieżąca, jak ToString w Config.WriteValue).
        /// </summary>
        public static void setInt(string tekst, ref int wartosc, bool zostawWartosc)
        {
            int wynik;
            if(int.TryParse(tekst, out wynik) || !zostawWartosc)
                wartosc = wynik;
        }

        /// <summary>
        /// Czyta double z tekstu (kultura bieżąca, jak ToString w Config.WriteValue).
        /// </summary>
        public static void setDouble(string tekst, ref double wartosc, bool zostawWartosc)
        {
            double wynik;
            if(double.TryParse(tekst, out wynik) || !zostawWartosc)
                wartosc = wynik;
        }

        /// <summary>
        /// Zamienia znaki sterujące na postać drukowalną w jednej linii: \r, \n, \t, \0, \\ oraz
        /// \xHHHH dla pozostałych.
        /// </summary>
        public static string StringFromNonPrintingChars(string tekst)
        {
            if(tekst == null) return null;
            var sb = new StringBuilder();
            foreach(char c in tekst) {
                switch(c) {
                    case '\\': sb.Append(@"\\"); break;
                    case '\r': sb.Append(@"\r"); break;
                    case '\n': sb.Append(@"\n"); break;
                    case '\t': sb.Append(@"\t"); break;
                    case '\0': sb.Append(@"\0"); break;
                    default:
                        if(char.IsControl(c))
                            sb.Append(@"\x").Append(((int)c).ToString("X4"));
                        else
                            sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Odwrotność StringFromNonPrintingChars.
        /// </summary>
        public static string StringToNonPrintingChars(string tekst)
        {
            if(tekst == null) return null;
            var sb = new StringBuilder();
            for(int i = 0; i < tekst.Length; i++) {
                char c = tekst[i];
                if(c != '\\' || i + 1 >= tekst.Length) {
                    sb.Append(c);
                    continue;
                }
                char n = tekst[++i];
                switch(n) {
                    case 'r': sb.Append('\r'); break;
                    case 'n': sb.Append('\n'); break;
                    case 't': sb.Append('\t'); break;
                    case '0': sb.Append('\0'); break;
                    case 'x':
                        sb.Append((char)Convert.ToInt32(tekst.Substring(i + 1, 4), 16));
                        i += 4;
                        break;
                    default: sb.Append(n); break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Kodowanie wartości: Base64 tekstu w UTF-8.
        /// </summary>
        public static string encode(string tekst)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(tekst));
        }

        public static string decode(string tekst)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(tekst));
        }

        /// <summary>
        /// Ścieżka zakończona jednym separatorem folderów.
        /// </summary>
        public static string addFolderSeparator(string sciezka)
        {
            return sciezka.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Data jako rok, miesiąc, dzień rozdzielone separatorem; zCzasem dodaje czas.
        /// </summary>
        public static string DateToStr(DateTime data, bool zCzasem, string separator)
        {
            string wynik = data.ToString("yyyy") + separator + data.ToString("MM") + separator + data.ToString("dd");
            if(zCzasem)
                wynik += " " + TimeToStr(data, ":");
            return wynik;
        }

        /// <summary>
        /// Czas jako godziny, minuty, sekundy rozdzielone separatorem.
        /// </summary>
        public static string TimeToStr(DateTime data, string separator)
        {
            return data.ToString("HH") + separator + data.ToString("mm") + separator + data.ToString("ss");
        }

        public static object XmlToObject(Type typ, string xml)
        {
            using(var reader = new StringReader(xml)) {
                return new XmlSerializer(typ).Deserialize(reader);
            }
        }

        public static string ObjectToXML(object obiekt)
        {
            using(var writer = new StringWriter()) {
                new XmlSerializer(obiekt.GetType()).Serialize(writer, obiekt);
                return writer.ToString();
            }
        }
    }
}
