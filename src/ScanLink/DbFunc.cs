using System;
using System.IO; // File
using System.Text; // Encoding
using System.Security.Cryptography; // SHA1
using System.Data.SqlServerCe; // SqlCeEngine, SqlCeConnection, SqlCeCommand

namespace ScanLink
{
    class DbFunc
    {
        /// <summary>
        /// Opens Global.connDb on the database file, creating the file first when it is not there
        /// yet. connectionString holds further connection settings; it may be empty.
        /// </summary>
        public static void CreateDatabase(string file, string connectionString)
        {
            string connStr = "Data Source=" + file;
            if (connectionString.Length > 0)
                connStr += ";" + connectionString;

            if (!File.Exists(file))
            {
                SqlCeEngine engine = new SqlCeEngine(connStr);
                engine.CreateDatabase();
            } // if

            Global.connDb = new SqlCeConnection(connStr);
            Global.connDb.Open();
        } // CreateDatabase

        /// <summary>
        /// Runs the CREATE TABLE statement only when no table of that name exists, so the rows of
        /// an existing table are kept.
        /// </summary>
        public static void CreateTable(string name, string sql)
        {
            SqlCeCommand cmd = Global.connDb.CreateCommand();
            cmd.CommandText = "SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @name";
            cmd.Parameters.AddWithValue("@name", name);
            if (Convert.ToInt32(cmd.ExecuteScalar()) == 0)
            {
                cmd = Global.connDb.CreateCommand();
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
            } // if
        } // CreateTable

        /// <summary>
        /// A 20-byte ID for this device and application: the SHA-1 hash of the machine name and
        /// appString, so it stays the same from run to run and differs between applications.
        /// </summary>
        public static byte[] GetDeviceID(string appString)
        {
            SHA1 sha = SHA1.Create();
            byte[] id = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "\0" + appString));
            sha.Clear();

            return id;
        } // GetDeviceID
    } // DbFunc
}
