// Stand-in: an Entity Framework 6 provider over PostgreSQL (Npgsql), so that the SQL Server-targeted
// model runs here. This file is the ADO.NET wrapper: factory, connection, command, parameters and
// transaction. The command accepts System.Data.SqlClient.SqlParameter objects, copies every parameter
// into an NpgsqlParameter and runs SQL Server's "EXEC usp_x @a,@b" as "SELECT * FROM usp_x(@a,@b)".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace EF6Npgsql
{
    /// <summary>Factory registered under the invariant name "EF6Npgsql" in the application config.</summary>
    public sealed class PgProviderFactory : DbProviderFactory
    {
        public static readonly PgProviderFactory Instance = new PgProviderFactory();
        public const string InvariantName = "EF6Npgsql";

        public override DbConnection CreateConnection() { return new PgConnection(); }
        public override DbCommand CreateCommand() { return new PgCommand(); }
        public override DbParameter CreateParameter() { return new PgParameter(); }
        /// <summary>
        /// Returns a plain DbConnectionStringBuilder, which accepts any key, unlike Npgsql's
        /// factory, whose NpgsqlConnectionStringBuilder rejects keywords Npgsql does not know.
        /// </summary>
        public override DbConnectionStringBuilder CreateConnectionStringBuilder() { return new DbConnectionStringBuilder(); }
    }

    public sealed class PgConnection : DbConnection
    {
        private string _connectionString = "";
        internal readonly NpgsqlConnection Inner = new NpgsqlConnection();

        public PgConnection() { Inner.StateChange += (s, e) => OnStateChange(e); }
        public PgConnection(string connectionString) : this() { ConnectionString = connectionString; }

        public override string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value ?? ""; Inner.ConnectionString = _connectionString; }
        }
        public override string Database { get { return Inner.Database; } }
        public override string DataSource { get { return Inner.DataSource; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }
        public override int ConnectionTimeout { get { return Inner.ConnectionTimeout; } }
        protected override DbProviderFactory DbProviderFactory { get { return PgProviderFactory.Instance; } }

        public override void Open() { Inner.Open(); }
        public override void Close() { Inner.Close(); }
        public override void ChangeDatabase(string databaseName) { Inner.ChangeDatabase(databaseName); }
        public override void EnlistTransaction(System.Transactions.Transaction transaction) { Inner.EnlistTransaction(transaction); }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            var tx = isolationLevel == IsolationLevel.Unspecified ? Inner.BeginTransaction() : Inner.BeginTransaction(isolationLevel);
            return new PgTransaction(this, tx);
        }

        protected override DbCommand CreateDbCommand() { return new PgCommand { Connection = this }; }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class PgTransaction : DbTransaction
    {
        private readonly PgConnection _connection;
        internal readonly NpgsqlTransaction Inner;

        internal PgTransaction(PgConnection connection, NpgsqlTransaction inner) { _connection = connection; Inner = inner; }

        protected override DbConnection DbConnection { get { return _connection; } }
        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
        public override void Commit() { Inner.Commit(); }
        public override void Rollback() { Inner.Rollback(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class PgParameter : DbParameter, ICloneable
    {
        private DbType _dbType = DbType.String;
        private object _value;

        /// <summary>True when DbType was set explicitly, so a null value is still sent typed.</summary>
        public bool DbTypeSet { get; private set; }

        public PgParameter() { Direction = ParameterDirection.Input; SourceVersion = DataRowVersion.Current; }
        public PgParameter(string name, object value) : this() { ParameterName = name; Value = value; }

        public override DbType DbType { get { return _dbType; } set { _dbType = value; DbTypeSet = true; } }
        public override ParameterDirection Direction { get; set; }
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override byte Precision { get; set; }
        public override byte Scale { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; }
        public override object Value { get { return _value; } set { _value = value; } }
        public override void ResetDbType() { _dbType = DbType.String; DbTypeSet = false; }

        public object Clone() { return MemberwiseClone(); }
    }

    /// <summary>Holds any DbParameter: the provider's own and System.Data.SqlClient.SqlParameter alike.</summary>
    public sealed class PgParameterCollection : DbParameterCollection
    {
        private readonly List<DbParameter> _items = new List<DbParameter>();

        internal List<DbParameter> Items { get { return _items; } }
        public override int Count { get { return _items.Count; } }
        public override object SyncRoot { get { return _items; } }
        public override bool IsFixedSize { get { return false; } }
        public override bool IsReadOnly { get { return false; } }
        public override bool IsSynchronized { get { return false; } }

        private static DbParameter Check(object value)
        {
            var p = value as DbParameter;
            if (p == null) throw new ArgumentException("Expected a DbParameter, got " + (value == null ? "null" : value.GetType().FullName));
            return p;
        }

        public override int Add(object value) { _items.Add(Check(value)); return _items.Count - 1; }
        public override void AddRange(Array values) { foreach (var v in values) Add(v); }
        public override void Clear() { _items.Clear(); }
        public override bool Contains(object value) { return _items.Contains(value as DbParameter); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)_items).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
        public override int IndexOf(object value) { return _items.IndexOf(value as DbParameter); }
        public override int IndexOf(string parameterName)
        {
            var n = PgCommand.BareName(parameterName);
            for (int i = 0; i < _items.Count; i++)
                if (string.Equals(PgCommand.BareName(_items[i].ParameterName), n, StringComparison.OrdinalIgnoreCase)) return i;
            return -1;
        }
        public override void Insert(int index, object value) { _items.Insert(index, Check(value)); }
        public override void Remove(object value) { _items.Remove(value as DbParameter); }
        public override void RemoveAt(int index) { _items.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { int i = IndexOf(parameterName); if (i >= 0) _items.RemoveAt(i); }
        protected override DbParameter GetParameter(int index) { return _items[index]; }
        protected override DbParameter GetParameter(string parameterName)
        {
            int i = IndexOf(parameterName);
            if (i < 0) throw new IndexOutOfRangeException("No parameter named " + parameterName);
            return _items[i];
        }
        protected override void SetParameter(int index, DbParameter value) { _items[index] = value; }
        protected override void SetParameter(string parameterName, DbParameter value)
        {
            int i = IndexOf(parameterName);
            // Setting an unknown name appends the parameter here, whereas SqlParameterCollection
            // and NpgsqlParameterCollection throw when their string indexer is set with a name
            // they do not hold.
            if (i < 0) _items.Add(value); else _items[i] = value;
        }
    }

    public sealed class PgCommand : DbCommand, ICloneable
    {
        private readonly PgParameterCollection _parameters = new PgParameterCollection();
        private PgConnection _connection;
        private PgTransaction _transaction;

        public PgCommand() { CommandTimeout = 30; CommandType = CommandType.Text; UpdatedRowSource = UpdateRowSource.None; }

        /// <summary>Set for a function import without a result set: its integer result is the rows-affected count.</summary>
        public bool RowsAffectedCall { get; set; }
        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get { return _connection; } set { _connection = (PgConnection)value; } }
        protected override DbTransaction DbTransaction { get { return _transaction; } set { _transaction = (PgTransaction)value; } }
        protected override DbParameterCollection DbParameterCollection { get { return _parameters; } }

        /// <summary>
        /// Cancel and Prepare do nothing here, whereas NpgsqlCommand.Cancel asks the server to stop
        /// the running command and NpgsqlCommand.Prepare prepares the statement on the server.
        /// </summary>
        public override void Cancel() { }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return new PgParameter(); }

        public object Clone()
        {
            var c = new PgCommand
            {
                CommandText = CommandText, CommandTimeout = CommandTimeout, CommandType = CommandType,
                UpdatedRowSource = UpdatedRowSource, _connection = _connection, _transaction = _transaction,
                RowsAffectedCall = RowsAffectedCall
            };
            foreach (var p in _parameters.Items)
            {
                var cl = p as ICloneable;
                c._parameters.Add(cl != null ? cl.Clone() : p);
            }
            return c;
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            // EF runs a function import through a reader and reports its RecordsAffected.
            if (CommandType == CommandType.StoredProcedure && RowsAffectedCall)
            {
                var n = ExecuteNonQuery();
                if ((behavior & CommandBehavior.CloseConnection) != 0) _connection.Close();
                return new RowsAffectedReader(n);
            }
            return Build(false).ExecuteReader(behavior);
        }

        public override object ExecuteScalar() { return Build(false).ExecuteScalar(); }

        public override int ExecuteNonQuery()
        {
            if (CommandType == CommandType.StoredProcedure)
            {
                // A function import: the PostgreSQL function returns the rows-affected count itself.
                var result = Build(true).ExecuteScalar();
                // Here a null, DBNull or non-numeric function result becomes -1 rather than an
                // error, and the number returned is the function's value, not the affected-row
                // count a regular NpgsqlCommand.ExecuteNonQuery takes from the server.
                if (result == null || result is DBNull) return -1;
                try { return Convert.ToInt32(result); } catch (Exception) { return -1; }
            }
            return Build(false).ExecuteNonQuery();
        }

        /// <summary>Makes the NpgsqlCommand: rewritten text, Npgsql copies of the parameters.</summary>
        private NpgsqlCommand Build(bool scalarCall)
        {
            if (_connection == null) throw new InvalidOperationException("The command has no connection.");
            var cmd = _connection.Inner.CreateCommand();
            cmd.CommandTimeout = CommandTimeout;
            if (_transaction != null) cmd.Transaction = _transaction.Inner;
            var inputs = new List<string>();
            foreach (var p in _parameters.Items)
            {
                var np = ToNpgsql(p);
                cmd.Parameters.Add(np);
                if (p.Direction == ParameterDirection.Input || p.Direction == ParameterDirection.InputOutput) inputs.Add("@" + np.ParameterName);
            }
            if (CommandType == CommandType.StoredProcedure)
            {
                var name = FunctionName(CommandText);
                var call = name + "(" + string.Join(", ", inputs) + ")";
                cmd.CommandText = scalarCall ? "SELECT " + call : "SELECT * FROM " + call;
            }
            else cmd.CommandText = RewriteExec(CommandText);
            return cmd;
        }

        internal static string BareName(string name)
        {
            return (name ?? "").TrimStart('@', ':');
        }

        private static NpgsqlParameter ToNpgsql(DbParameter p)
        {
            var np = new NpgsqlParameter { ParameterName = BareName(p.ParameterName), Direction = p.Direction };
            object v = p.Value ?? DBNull.Value;
            var sqlNullable = v as System.Data.SqlTypes.INullable;
            if (sqlNullable != null && sqlNullable.IsNull) v = DBNull.Value;
            var own = p as PgParameter;
            // The provider's own parameters are typed only when DbType was set (EF's tree parameters);
            // others (SqlParameter) carry a DbType inferred from their value. A null with no meaningful
            // type goes untyped, so PostgreSQL infers it (e.g. when resolving a function's arguments).
            bool typed = own != null ? own.DbTypeSet : !(v is DBNull);
            if (typed && p.DbType != DbType.Object)
            {
                DbType t = MapDbType(p.DbType);
                np.DbType = t;
                if (!(v is DBNull)) v = CoerceValue(v, t);
            }
            np.Value = v;
            return np;
        }

        private static DbType MapDbType(DbType t)
        {
            switch (t)
            {
                case DbType.AnsiString: case DbType.AnsiStringFixedLength: case DbType.StringFixedLength: return DbType.String;
                case DbType.DateTime2: return DbType.DateTime;
                case DbType.Byte: case DbType.SByte: return DbType.Int16;
                case DbType.UInt16: return DbType.Int32;
                case DbType.UInt32: return DbType.Int64;
                case DbType.UInt64: case DbType.Currency: case DbType.VarNumeric: return DbType.Decimal;
                default: return t;
            }
        }

        private static object CoerceValue(object v, DbType t)
        {
            try
            {
                switch (t)
                {
                    case DbType.Int16: return v is short ? v : Convert.ToInt16(v);
                    case DbType.Int32: return v is int ? v : Convert.ToInt32(v);
                    case DbType.Int64: return v is long ? v : Convert.ToInt64(v);
                    case DbType.Decimal: return v is decimal ? v : Convert.ToDecimal(v);
                    case DbType.String: return v is string ? v : (v is char[] ? new string((char[])v) : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
                    default: return v;
                }
            }
            catch (Exception) { return v; }
        }

        private static readonly Regex ExecRx = new Regex(
            @"^\s*exec(?:ute)?\s+(?:\[?dbo\]?\s*\.\s*)?\[?([A-Za-z_][A-Za-z0-9_]*)\]?(?:\s+(.*?))?\s*;?\s*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex NamedArgRx = new Regex(@"^@([A-Za-z_][A-Za-z0-9_]*)\s*=\s*(.+)$", RegexOptions.Singleline);

        private static string FunctionName(string text)
        {
            var parts = (text ?? "").Trim().Split('.');
            var name = parts[parts.Length - 1].Trim().Trim('[', ']', '"');
            return name;
        }

        /// <summary>"EXEC [dbo].[usp_x] @a, @b" becomes "SELECT * FROM usp_x(@a, @b)"; other text is unchanged.</summary>
        internal static string RewriteExec(string text)
        {
            if (text == null) return null;
            var m = ExecRx.Match(text);
            if (!m.Success) return text;
            var args = new List<string>();
            foreach (var raw in SplitArgs(m.Groups[2].Value))
            {
                var a = raw.Trim();
                if (a.Length == 0) continue;
                if (a.StartsWith("N'", StringComparison.OrdinalIgnoreCase)) a = a.Substring(1);
                var named = NamedArgRx.Match(a);
                if (named.Success)
                {
                    var val = named.Groups[2].Value.Trim();
                    if (val.StartsWith("N'", StringComparison.OrdinalIgnoreCase)) val = val.Substring(1);
                    a = named.Groups[1].Value + " => " + val;
                }
                args.Add(a);
            }
            return "SELECT * FROM " + m.Groups[1].Value + "(" + string.Join(", ", args) + ")";
        }

        private static IEnumerable<string> SplitArgs(string s)
        {
            var sb = new StringBuilder();
            bool quoted = false;
            foreach (char c in s ?? "")
            {
                if (c == '\'') quoted = !quoted;
                if (c == ',' && !quoted) { yield return sb.ToString(); sb.Clear(); }
                else sb.Append(c);
            }
            yield return sb.ToString();
        }
    }

    /// <summary>An empty reader that only reports a rows-affected count.</summary>
    internal sealed class RowsAffectedReader : DbDataReader
    {
        private readonly int _records;
        private bool _closed;
        public RowsAffectedReader(int records) { _records = records; }

        public override int RecordsAffected { get { return _records; } }
        public override bool IsClosed { get { return _closed; } }
        public override void Close() { _closed = true; }
        public override bool Read() { return false; }
        public override bool NextResult() { return false; }
        public override bool HasRows { get { return false; } }
        public override int Depth { get { return 0; } }
        public override int FieldCount { get { return 0; } }
        public override object this[int ordinal] { get { throw new IndexOutOfRangeException(); } }
        public override object this[string name] { get { throw new IndexOutOfRangeException(); } }
        public override IEnumerator GetEnumerator() { yield break; }
        public override DataTable GetSchemaTable() { return null; }
        public override string GetName(int ordinal) { throw new IndexOutOfRangeException(); }
        public override int GetOrdinal(string name) { throw new IndexOutOfRangeException(); }
        public override string GetDataTypeName(int ordinal) { throw new IndexOutOfRangeException(); }
        public override Type GetFieldType(int ordinal) { throw new IndexOutOfRangeException(); }
        public override object GetValue(int ordinal) { throw new IndexOutOfRangeException(); }
        public override int GetValues(object[] values) { return 0; }
        public override bool IsDBNull(int ordinal) { throw new IndexOutOfRangeException(); }
        public override bool GetBoolean(int ordinal) { throw new IndexOutOfRangeException(); }
        public override byte GetByte(int ordinal) { throw new IndexOutOfRangeException(); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { throw new IndexOutOfRangeException(); }
        public override char GetChar(int ordinal) { throw new IndexOutOfRangeException(); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { throw new IndexOutOfRangeException(); }
        public override DateTime GetDateTime(int ordinal) { throw new IndexOutOfRangeException(); }
        public override decimal GetDecimal(int ordinal) { throw new IndexOutOfRangeException(); }
        public override double GetDouble(int ordinal) { throw new IndexOutOfRangeException(); }
        public override float GetFloat(int ordinal) { throw new IndexOutOfRangeException(); }
        public override Guid GetGuid(int ordinal) { throw new IndexOutOfRangeException(); }
        public override short GetInt16(int ordinal) { throw new IndexOutOfRangeException(); }
        public override int GetInt32(int ordinal) { throw new IndexOutOfRangeException(); }
        public override long GetInt64(int ordinal) { throw new IndexOutOfRangeException(); }
        public override string GetString(int ordinal) { throw new IndexOutOfRangeException(); }
    }
}
