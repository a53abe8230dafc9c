// Stand-in for the SQL Server Compact Edition ADO.NET provider (assembly System.Data.SqlServerCe),
// which the handheld has and Mono does not. It hands every call on to Mono.Data.Sqlite (the
// system libsqlite3) and carries only the types and members the program uses.
//
// The SQL Compact dialect the program sends is turned into SQLite SQL before it runs:
// - ODBC escapes {d 'yyyy-MM-dd'} and {ts 'yyyy-MM-dd HH:mm:ss'} become text literals in the
//   form dates are stored in ('yyyy-MM-dd HH:mm:ss', '.fff' added when there are milliseconds),
//   so =, BETWEEN and ORDER BY on Datetime columns compare them in time order;
// - DELETE t WHERE ... (no FROM) becomes DELETE FROM t WHERE ...;
// - in CREATE TABLE, char/nchar/varchar/nvarchar columns get COLLATE RTRIM, so text compares,
//   DISTINCT and ORDER BY ignore trailing spaces as the padded nchar columns of SQL Compact do;
// - INFORMATION_SCHEMA.TABLES (TABLE_NAME, TABLE_TYPE) is read from sqlite_master.
// Values are stored as given; an nchar(n) column reads back padded with spaces to n characters.
// DateTime parameters are stored in the date form above and bool parameters as 1 or 0 (BIT).
// A reader holds its rows in memory once the command has run, so the connection is free for
// further commands (also on the same tables) while it is read.
// The file path in the connection string is a handheld path (\My Documents\x.sdf); native SQLite
// does not see MONO_IOMAP, so '\' is turned into '/' here.

using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Creates database files.
    /// </summary>
    public sealed class SqlCeEngine
    {
        private string connectionString;

        public SqlCeEngine(string connectionString)
        {
            this.connectionString = connectionString;
        }

        /// <summary>
        /// Creates the empty database file named by Data Source; the file must not exist yet.
        /// </summary>
        public void CreateDatabase()
        {
            string path = SqlCeDialect.FilePath(connectionString);
            if (File.Exists(path))
                throw new IOException("The database file already exists: " + path);
            SqliteConnection.CreateFile(path);
        }
    }

    /// <summary>
    /// An open database file. The file must exist (see SqlCeEngine.CreateDatabase).
    /// </summary>
    public sealed class SqlCeConnection
    {
        private SqliteConnection inner;

        public SqlCeConnection(string connectionString)
        {
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            builder.DataSource = SqlCeDialect.FilePath(connectionString);
            builder.FailIfMissing = true;
            inner = new SqliteConnection(builder.ConnectionString);
        }

        public void Open()
        {
            inner.Open();
        }

        public SqlCeCommand CreateCommand()
        {
            SqlCeCommand cmd = new SqlCeCommand();
            cmd.Connection = this;
            return cmd;
        }

        internal SqliteConnection Inner
        {
            get
            {
                return inner;
            }
        }
    }

    public sealed class SqlCeParameter
    {
        public SqlCeParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public string ParameterName { get; }

        public object Value { get; }
    }

    public sealed class SqlCeParameterCollection
    {
        private List<SqlCeParameter> items = new List<SqlCeParameter>();

        public SqlCeParameter AddWithValue(string parameterName, object value)
        {
            SqlCeParameter parm = new SqlCeParameter(parameterName, value);
            items.Add(parm);
            return parm;
        }

        internal List<SqlCeParameter> Items
        {
            get
            {
                return items;
            }
        }
    }

    /// <summary>
    /// One SQL statement in the SQL Compact dialect, with named parameters (@name).
    /// </summary>
    public sealed class SqlCeCommand
    {
        private SqlCeParameterCollection parameters = new SqlCeParameterCollection();

        public SqlCeCommand()
        {
            CommandText = "";
        }

        public string CommandText { get; set; }

        public SqlCeConnection Connection { get; set; }

        public SqlCeParameterCollection Parameters
        {
            get
            {
                return parameters;
            }
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand cmd = BuildCommand())
            {
                return cmd.ExecuteNonQuery();
            }
        }

        public SqlCeDataReader ExecuteReader()
        {
            using (SqliteCommand cmd = BuildCommand())
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                return new SqlCeDataReader(reader);
            }
        }

        /// <summary>
        /// First column of the first row, or null when there is no row.
        /// </summary>
        public object ExecuteScalar()
        {
            SqlCeDataReader reader = ExecuteReader();
            object value = null;
            if (reader.Read())
                value = reader.GetValue(0);
            reader.Close();
            return value;
        }

        private SqliteCommand BuildCommand()
        {
            if (Connection == null)
                throw new InvalidOperationException("SqlCeCommand has no connection.");
            SqliteCommand cmd = Connection.Inner.CreateCommand();
            cmd.CommandText = SqlCeDialect.Translate(CommandText);
            foreach (SqlCeParameter parm in parameters.Items)
                cmd.Parameters.AddWithValue(parm.ParameterName, SqlCeDialect.StoredValue(parm.Value));
            return cmd;
        }
    }

    /// <summary>
    /// Forward-only rows of a query, read into memory when the command ran.
    /// </summary>
    public sealed class SqlCeDataReader
    {
        private string[] names;
        private List<object[]> rows = new List<object[]>();
        private int current = -1;
        private bool closed;

        internal SqlCeDataReader(SqliteDataReader reader)
        {
            int count = reader.FieldCount;
            names = new string[count];
            int[] padTo = new int[count];
            for (int i = 0; i < count; i++)
            {
                names[i] = reader.GetName(i);
                padTo[i] = SqlCeDialect.FixedLength(reader.GetDataTypeName(i));
            }
            while (reader.Read())
            {
                object[] row = new object[count];
                for (int i = 0; i < count; i++)
                {
                    object value = reader.GetValue(i);
                    string text = value as string;
                    if (text != null && text.Length < padTo[i])
                        value = text.PadRight(padTo[i]);
                    row[i] = value;
                }
                rows.Add(row);
            }
        }

        public bool Read()
        {
            if (closed)
                throw new InvalidOperationException("The reader is closed.");
            if (current < rows.Count)
                current++;
            return current < rows.Count;
        }

        /// <summary>
        /// Column position by name; an exact match first, then ignoring case.
        /// </summary>
        public int GetOrdinal(string name)
        {
            int i = Array.IndexOf(names, name);
            if (i < 0)
                i = Array.FindIndex(names, n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
            if (i < 0)
                throw new IndexOutOfRangeException("No column named " + name);
            return i;
        }

        public object GetValue(int ordinal)
        {
            if (closed)
                throw new InvalidOperationException("The reader is closed.");
            if (current < 0 || current >= rows.Count)
                throw new InvalidOperationException("No current row.");
            return rows[current][ordinal];
        }

        public bool IsDBNull(int ordinal)
        {
            return GetValue(ordinal) == DBNull.Value;
        }

        public string GetString(int ordinal)
        {
            return (string)GetValue(ordinal);
        }

        public int GetInt32(int ordinal)
        {
            return Convert.ToInt32(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public bool GetBoolean(int ordinal)
        {
            return Convert.ToBoolean(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public DateTime GetDateTime(int ordinal)
        {
            object value = GetValue(ordinal);
            string text = value as string;
            if (text != null)
                return SqlCeDialect.ParseDateTime(text);
            return (DateTime)value;
        }

        public void Close()
        {
            rows.Clear();
            closed = true;
        }
    }

    /// <summary>
    /// SQL Compact dialect to SQLite: statement text, stored values, file paths.
    /// </summary>
    internal static class SqlCeDialect
    {
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        // A quoted literal (copied as it is), an ODBC date/time escape, or INFORMATION_SCHEMA.TABLES.
        private static readonly Regex tokens = new Regex(
            @"'(?:[^']|'')*'|\{\s*(?<kind>d|ts)\s*'(?<value>[^']*)'\s*\}|\bINFORMATION_SCHEMA\s*\.\s*TABLES\b",
            RegexOptions.IgnoreCase);
        private static readonly Regex deleteNoFrom = new Regex(@"^\s*DELETE\s+(?!FROM\b)", RegexOptions.IgnoreCase);
        private static readonly Regex createTable = new Regex(@"^\s*CREATE\s+TABLE\b", RegexOptions.IgnoreCase);
        private static readonly Regex charColumn = new Regex(@"\bn?(?:var)?char\s*\(\s*\d+\s*\)", RegexOptions.IgnoreCase);
        private static readonly Regex fixedChar = new Regex(@"^\s*n?char\s*\(\s*(\d+)\s*\)\s*$", RegexOptions.IgnoreCase);

        public static string Translate(string sql)
        {
            string text = tokens.Replace(sql, Token);
            text = deleteNoFrom.Replace(text, "DELETE FROM ", 1);
            if (createTable.IsMatch(text))
                text = charColumn.Replace(text, "$0 COLLATE RTRIM");
            return text;
        }

        private static string Token(Match m)
        {
            if (m.Value.StartsWith("'"))
                return m.Value;
            if (m.Groups["kind"].Success)
            {
                string kind = m.Groups["kind"].Value.ToLowerInvariant();
                string value = m.Groups["value"].Value.Trim();
                string[] formats = (kind == "d") ? new string[] { "yyyy-MM-dd" } : new string[] { DateFormat, DateFormat + ".FFFFFFF" };
                return "'" + FormatDateTime(DateTime.ParseExact(value, formats, CultureInfo.InvariantCulture, DateTimeStyles.None)) + "'";
            }
            return "(SELECT name COLLATE NOCASE AS TABLE_NAME, 'TABLE' AS TABLE_TYPE FROM sqlite_master WHERE type='table')";
        }

        public static string FormatDateTime(DateTime value)
        {
            if (value.Millisecond != 0)
                return value.ToString(DateFormat + ".fff", CultureInfo.InvariantCulture);
            return value.ToString(DateFormat, CultureInfo.InvariantCulture);
        }

        public static DateTime ParseDateTime(string text)
        {
            return DateTime.ParseExact(text.Trim(), new string[] { DateFormat, DateFormat + ".FFFFFFF", "yyyy-MM-dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
        }

        /// <summary>
        /// What a parameter value is stored as: dates as text in the date form, bools as 1 or 0.
        /// </summary>
        public static object StoredValue(object value)
        {
            if (value == null)
                return DBNull.Value;
            if (value is DateTime)
                return FormatDateTime((DateTime)value);
            if (value is bool)
                return ((bool)value) ? 1 : 0;
            return value;
        }

        /// <summary>
        /// n of a declared nchar(n) or char(n) column, 0 for any other type.
        /// </summary>
        public static int FixedLength(string declaredType)
        {
            Match m = fixedChar.Match(declaredType ?? "");
            if (m.Success)
                return int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
            return 0;
        }

        /// <summary>
        /// The Data Source of a SQL Compact connection string as a path for SQLite.
        /// </summary>
        public static string FilePath(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            object source;
            if (!builder.TryGetValue("Data Source", out source) && !builder.TryGetValue("DataSource", out source))
                throw new ArgumentException("The connection string names no Data Source.");
            return Convert.ToString(source, CultureInfo.InvariantCulture).Replace('\\', '/');
        }
    }
}
