using System;
using System.Data.SqlServerCe; // SqlCeCommand, SqlCeDataReader

namespace ScanLink
{
    /// <summary>
    /// One statement at a time over Global.connDb. Execute runs a query whose rows are then
    /// walked with Read and the fetch calls; a second Execute replaces the previous result.
    /// </summary>
    class SqlStmt
    {
        private SqlCeDataReader reader = null;

        public void Execute(string sql)
        {
            SqlCeCommand cmd = new SqlCeCommand();
            cmd.CommandText = sql;
            Execute(cmd);
        } // Execute

        /// <summary>
        /// Runs a query given as a command with its parameters on Global.connDb.
        /// </summary>
        public void Execute(SqlCeCommand cmd)
        {
            Close();

            cmd.Connection = Global.connDb;
            reader = cmd.ExecuteReader();
        } // Execute

        /// <summary>
        /// Moves to the next row of the last Execute; false when there is none (or no query ran).
        /// </summary>
        public bool Read()
        {
            if (reader == null)
                return false;

            return reader.Read();
        } // Read

        /// <summary>
        /// The column's text without its padding; an empty string for NULL.
        /// </summary>
        public string fetch(string col)
        {
            return fetchFull(col).Trim();
        } // fetch

        /// <summary>
        /// The column's text as the database holds it, nchar padding included; an empty string
        /// for NULL.
        /// </summary>
        public string fetchFull(string col)
        {
            int i = reader.GetOrdinal(col);
            if (reader.IsDBNull(i))
                return "";

            return reader.GetString(i);
        } // fetchFull

        /// <summary>
        /// 0 for NULL.
        /// </summary>
        public int fetchInt(string col)
        {
            int i = reader.GetOrdinal(col);
            if (reader.IsDBNull(i))
                return 0;

            return reader.GetInt32(i);
        } // fetchInt

        /// <summary>
        /// false for NULL.
        /// </summary>
        public bool fetchBool(string col)
        {
            int i = reader.GetOrdinal(col);
            if (reader.IsDBNull(i))
                return false;

            return reader.GetBoolean(i);
        } // fetchBool

        /// <summary>
        /// DateTime.MinValue for NULL.
        /// </summary>
        public DateTime fetchDateTime(string col)
        {
            int i = reader.GetOrdinal(col);
            if (reader.IsDBNull(i))
                return DateTime.MinValue;

            return reader.GetDateTime(i);
        } // fetchDateTime

        /// <summary>
        /// Runs a statement that returns no rows; returns the number of rows it changed.
        /// </summary>
        public int ExecuteNonQuery(string sql)
        {
            SqlCeCommand cmd = Global.connDb.CreateCommand();
            cmd.CommandText = sql;

            return cmd.ExecuteNonQuery();
        } // ExecuteNonQuery

        /// <summary>
        /// Runs a prepared command (e.g. from NorleRio.SqlHelper.BuildInsert) with its parameters
        /// on Global.connDb; returns the number of rows it changed.
        /// </summary>
        public int ExecuteNonQuery(SqlCeCommand cmd)
        {
            cmd.Connection = Global.connDb;

            return cmd.ExecuteNonQuery();
        } // ExecuteNonQuery

        public void Close()
        {
            if (reader != null)
            {
                reader.Close();
                reader = null;
            } // if
        } // Close
    } // SqlStmt
}
