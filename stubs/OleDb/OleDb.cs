// Stand-in for System.Data.OleDb with the ACE OLE DB provider, which work on Windows only: it keeps
// the data of the database named by the connection string's Data Source in a SQLite file there,
// through Microsoft.Data.Sqlite, with only the members that the program calls.
using Microsoft.Data.Sqlite;
using System.Collections.Generic;
using System.Data.Common;
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        internal readonly SqliteConnection Sqlite;

        public OleDbConnection(string connectionString)
        {
            var oleDb = new DbConnectionStringBuilder { ConnectionString = connectionString };
            // No pooled connection, so that each Open sees the file as it is now.
            var sqlite = new SqliteConnectionStringBuilder { DataSource = (string)oleDb["Data Source"], Pooling = false };
            Sqlite = new SqliteConnection(sqlite.ToString());
        }

        public ConnectionState State => Sqlite.State;

        public void Open() => Sqlite.Open();

        public void Close() => Sqlite.Close();

        public OleDbTransaction BeginTransaction() => new OleDbTransaction(Sqlite.BeginTransaction());
    }

    // Disposed without Commit, it rolls its commands back.
    public class OleDbTransaction : IDisposable
    {
        internal readonly SqliteTransaction Sqlite;

        internal OleDbTransaction(SqliteTransaction sqlite)
        {
            Sqlite = sqlite;
        }

        public void Commit() => Sqlite.Commit();

        public void Dispose() => Sqlite.Dispose();
    }

    public class OleDbParameter
    {
        // Parameters are bound by position, so the name is not kept.
        public OleDbParameter(string name, object value)
        {
            Value = value;
        }

        public object Value { get; }
    }

    public class OleDbParameterCollection : List<OleDbParameter>
    {
        public void AddWithValue(string name, object value) => Add(new OleDbParameter(name, value));
    }

    public class OleDbCommand : IDisposable
    {
        // As in OLE DB, each ? or @name marker, in order, takes the next parameter whatever its name.
        private static readonly Regex Marker = new Regex(@"\?|@\w+");
        // Access's AutoNumber type; an INTEGER PRIMARY KEY numbers new rows in SQLite.
        private static readonly Regex Counter = new Regex(@"\bCOUNTER\b", RegexOptions.IgnoreCase);

        private readonly string commandText;
        private readonly SqliteCommand command;

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            this.commandText = commandText;
            command = connection.Sqlite.CreateCommand();
        }

        public OleDbCommand(string commandText, OleDbConnection connection, OleDbTransaction transaction)
            : this(commandText, connection)
        {
            command.Transaction = transaction.Sqlite;
        }

        public OleDbParameterCollection Parameters { get; } = new OleDbParameterCollection();

        public int ExecuteNonQuery() => Bind().ExecuteNonQuery();

        public DbDataReader ExecuteReader() => Bind().ExecuteReader();

        public void Dispose() => command.Dispose();

        private SqliteCommand Bind()
        {
            int position = 0;
            command.CommandText = Counter.Replace(Marker.Replace(commandText, marker => "@p" + position++), "INTEGER");
            command.Parameters.Clear();
            for (int i = 0; i < Parameters.Count; i++)
            {
                command.Parameters.AddWithValue("@p" + i, Parameters[i].Value ?? DBNull.Value);
            }
            return command;
        }
    }
}
