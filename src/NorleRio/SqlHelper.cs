using System;
using System.Collections;
using System.Data.SqlServerCe;

namespace NorleRio
{
	/// <summary>
	/// Collects column/value pairs for one row and builds the INSERT command for them. The values
	/// travel as parameters, never inside the SQL text. Clear before collecting the next row.
	/// </summary>
	public class SqlHelper
	{
		private ArrayList columns = new ArrayList();
		private ArrayList values = new ArrayList();

		public void Add(string column, string value)
		{
			AddValue(column, value);
		}

		public void Add(string column, int value)
		{
			AddValue(column, value);
		}

		public void Add(string column, bool value)
		{
			AddValue(column, value);
		}

		/// <summary>
		/// Dates are kept to the second (milliseconds dropped), so a later match on the time
		/// written to the second finds the row.
		/// </summary>
		public void Add(string column, DateTime value)
		{
			AddValue(column, new DateTime(value.Ticks - (value.Ticks % TimeSpan.TicksPerSecond), value.Kind));
		}

		private void AddValue(string column, object value)
		{
			columns.Add(column);
			values.Add(value);
		}

		/// <summary>
		/// insertInto is the statement head, e.g. "INSERT INTO pkgs"; the column list and one
		/// parameter per value are added to it. The command has no connection yet: it is run by
		/// ScanLink.SqlStmt.ExecuteNonQuery.
		/// </summary>
		public SqlCeCommand BuildInsert(string insertInto)
		{
			SqlCeCommand cmd = new SqlCeCommand();
			string names = "";
			string parms = "";

			for (int i = 0; i < columns.Count; i++)
			{
				if (i > 0)
				{
					names += ", ";
					parms += ", ";
				}
				names += (string)columns[i];
				parms += "@p" + i;
				// A null string is stored as NULL.
				cmd.Parameters.AddWithValue("@p" + i, (values[i] == null) ? DBNull.Value : values[i]);
			}
			cmd.CommandText = insertInto + " (" + names + ") VALUES (" + parms + ")";

			return cmd;
		}

		public void Clear()
		{
			columns.Clear();
			values.Clear();
		}
	}
}
