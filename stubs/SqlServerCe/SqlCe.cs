// Stand-in for System.Data.SqlServerCe: connection, command, reader and adapter handed on to Microsoft.Data.Sqlite.
using System.IO;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection : IDisposable
    {
        internal readonly SqliteConnection Inner;

        static SqlCeConnection()
        {
            SQLitePCL.Batteries_V2.Init();
        }

        public SqlCeConnection(string connectionString)
        {
            string source = null;
            foreach (string part in connectionString.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0 && part.Substring(0, eq).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                    source = part.Substring(eq + 1).Trim();
            }
            if (string.IsNullOrEmpty(source))
                throw new ArgumentException("Data Source missing", "connectionString");
            string dir = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppDomain.CurrentDomain.BaseDirectory;
            source = source.Replace("|DataDirectory|", dir.TrimEnd('\\', '/') + "/").Replace('\\', Path.DirectorySeparatorChar);
            SqliteConnectionStringBuilder b = new SqliteConnectionStringBuilder();
            b.DataSource = source;
            b.Mode = SqliteOpenMode.ReadWrite;
            Inner = new SqliteConnection(b.ToString());
        }

        public void Open() { Inner.Open(); }
        public void Close() { Inner.Close(); }
        public void Dispose() { Inner.Dispose(); }
    }

    public class SqlCeParameterCollection
    {
        private readonly SqliteParameterCollection inner;
        internal SqlCeParameterCollection(SqliteParameterCollection inner) { this.inner = inner; }

        public void AddWithValue(string name, object value)
        {
            inner.AddWithValue(name, value ?? DBNull.Value);
        }
    }

    public class SqlCeCommand : IDisposable
    {
        internal readonly SqliteCommand Inner;

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            Inner = new SqliteCommand(commandText, connection.Inner);
            Parameters = new SqlCeParameterCollection(Inner.Parameters);
        }

        public SqlCeParameterCollection Parameters { get; private set; }
        public SqlCeDataReader ExecuteReader() { return new SqlCeDataReader(Inner.ExecuteReader()); }
        public int ExecuteNonQuery() { return Inner.ExecuteNonQuery(); }
        public void Dispose() { Inner.Dispose(); }
    }

    public class SqlCeDataReader : IDisposable
    {
        internal readonly SqliteDataReader Inner;
        internal SqlCeDataReader(SqliteDataReader inner) { Inner = inner; }

        public bool Read() { return Inner.Read(); }
        public void Close() { Inner.Close(); }
        public void Dispose() { Inner.Dispose(); }

        // Values come typed by the column's declared SQL type, as SQL CE gives them.
        public object this[string name]
        {
            get { return GetValue(Inner.GetOrdinal(name)); }
        }

        internal object GetValue(int i)
        {
            if (Inner.IsDBNull(i)) return DBNull.Value;
            object v = Inner.GetValue(i);
            string t = Inner.GetDataTypeName(i).ToUpperInvariant();
            if (t.Contains("BIT") || t.Contains("BOOL")) return Convert.ToBoolean(v);
            if (t.Contains("FLOAT") || t.Contains("REAL") || t.Contains("DOUBLE")) return Convert.ToDouble(v);
            if (t.Contains("INT") && !t.Contains("BIGINT")) return Convert.ToInt32(v);
            return v;
        }
    }

    public class SqlCeDataAdapter
    {
        private readonly SqlCeCommand select;
        public SqlCeDataAdapter(SqlCeCommand selectCommand) { select = selectCommand; }

        // Adds one row per result row, matching columns by name; returns the number of rows added.
        public int Fill(DataTable table)
        {
            int n = 0;
            // Unlike a real data adapter, which opens a closed connection for the fill and closes
            // it again, this stub leaves the connection as it is, so the caller must open it
            // first; SqliteCommand.ExecuteReader throws on a closed connection.
            using (SqlCeDataReader r = select.ExecuteReader())
            {
                while (r.Read())
                {
                    DataRow row = table.NewRow();
                    for (int i = 0; i < r.Inner.FieldCount; i++)
                    {
                        // Result columns that the table lacks are skipped here, whereas a real
                        // SqlCeDataAdapter, with its default MissingSchemaAction, adds them to the
                        // table.
                        int c = table.Columns.IndexOf(r.Inner.GetName(i));
                        if (c >= 0) row[c] = r.GetValue(i);
                    }
                    table.Rows.Add(row);
                    n++;
                }
            }
            table.AcceptChanges();
            return n;
        }
    }
}
