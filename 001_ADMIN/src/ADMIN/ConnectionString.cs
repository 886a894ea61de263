/*
 * Keeps the SQL Server connection string read from Config.ini (section CONNECTION_STRINGS, key
 * ConnectionString) and splits it into the parts INIT.CheckDBConnection checks.
 */
using System;
using System.Data.SqlClient;

namespace ADMIN
{
    public static class ConnectionString
    {
        /// <summary>
        /// Sekcja w pliku Config.ini.
        /// </summary>
        public static string Section = "CONNECTION_STRINGS";

        /// <summary>
        /// Nazwa bazy danych użyta, gdy connection string nie podaje bazy.
        /// </summary>
        public static string defaultDBName = "BAZA_DANYCH";

        /// <summary>
        /// Wczytany connection string.
        /// </summary>
        public static string connectionString = "";

        public static void READ_CONNECTIONS_STRINGS()
        {
            connectionString = Config.ReadValue(Section, "ConnectionString", "");
        }

        public static void GetConnectionStringElements(out string server, out bool integratedSecurity, out string dbName, out string user, out string password)
        {
            var builder = new SqlConnectionStringBuilder(connectionString);
            server = builder.DataSource;
            integratedSecurity = builder.IntegratedSecurity;
            dbName = String.IsNullOrEmpty(builder.InitialCatalog) ? defaultDBName : builder.InitialCatalog;
            user = builder.UserID;
            password = builder.Password;
        }
    }
}
