/*
 * Asks the SQL Server named by ConnectionString whether it answers and whether the database
 * exists. Any failure is logged and gives false.
 */
using System;
using System.Data.SqlClient;

namespace ADMIN
{
    /// <summary>
    /// Both checks connect to the master database of the server in the stored connection string, so
    /// IS_SERVER_EXISTS can succeed while the target database is missing, and IS_DATABASE_EXISTS
    /// can look it up in sys.databases; any exception is caught, logged and turned into false.
    /// </summary>
    public static class CHECK_DB
    {
        /// <summary>
        /// Połączenie z bazą master serwera, z krótkim czasem oczekiwania.
        /// </summary>
        private static SqlConnection Polaczenie()
        {
            var builder = new SqlConnectionStringBuilder(ConnectionString.connectionString);
            builder.InitialCatalog = "master";
            // ConnectTimeout is in seconds, so an unreachable server fails after about 3 seconds;
            // with pooling off, each check opens its own connection.
            builder.ConnectTimeout = 3;
            builder.Pooling = false;
            return new SqlConnection(builder.ConnectionString);
        }

        public static bool IS_SERVER_EXISTS()
        {
            try {
                using(var conn = Polaczenie()) {
                    conn.Open();
                    return true;
                }
            }
            catch(Exception ex) {
                Log.AddException(ex);
            }
            return false;
        }

        public static bool IS_DATABASE_EXISTS()
        {
            try {
                string server, dbName, user, password;
                bool integratedSecurity;
                // Only dbName is used; with no Initial Catalog it is defaultDBName.
                ConnectionString.GetConnectionStringElements(out server, out integratedSecurity, out dbName, out user, out password);

                using(var conn = Polaczenie())
                using(var cmd = new SqlCommand("SELECT COUNT(*) FROM sys.databases WHERE name = @name", conn)) {
                    cmd.Parameters.AddWithValue("@name", dbName);
                    conn.Open();
                    // Initial Catalog=BRAK on a server without that database gives a count of 0,
                    // hence false.
                    return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
                }
            }
            catch(Exception ex) {
                Log.AddException(ex);
            }
            return false;
        }
    }
}
