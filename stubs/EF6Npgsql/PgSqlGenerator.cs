// Stand-in: an Entity Framework 6 provider over PostgreSQL (Npgsql), so that the SQL Server-targeted
// model runs here. This file is the SQL generator: it turns EF6 command trees (query, insert, update,
// delete, function) into PostgreSQL SQL. Every relational operator yields a SELECT statement under
// construction (Stmt); an operator is merged into the statement below it when SQL allows, otherwise
// that statement becomes a derived table. Values (Val) are SQL text, or rows of named values.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Globalization;
using System.Linq;
using System.Text;

namespace EF6Npgsql
{
    /// <summary>A value: scalar SQL text, or a row of named values (entity, row, join output).</summary>
    internal sealed class Val
    {
        public string Sql;
        public List<KeyValuePair<string, Val>> Fields;
        public bool IsColumn, IsConst;

        public bool IsRow { get { return Fields != null; } }
        public static Val Of(string sql) { return new Val { Sql = sql }; }
        public static Val Row() { return new Val { Fields = new List<KeyValuePair<string, Val>>() }; }
        public Val Add(string name, Val v) { Fields.Add(new KeyValuePair<string, Val>(name, v)); return this; }

        public Val Get(string name)
        {
            if (Fields == null) throw new NotSupportedException("EF6Npgsql: member " + name + " of a scalar value");
            foreach (var kv in Fields) if (kv.Key == name) return kv.Value;
            throw new NotSupportedException("EF6Npgsql: no member " + name);
        }

        public IEnumerable<Val> Leaves()
        {
            if (Fields == null) { yield return this; yield break; }
            foreach (var kv in Fields) foreach (var l in kv.Value.Leaves()) yield return l;
        }
    }

    /// <summary>A SELECT statement being built; Select is expressed over the FROM clause's aliases.</summary>
    internal sealed class Stmt
    {
        public string From;
        public bool FromIsJoin;
        public List<string> Where = new List<string>();
        public List<string> GroupBy, OrderBy;
        public string Limit, Offset;
        public bool Distinct, WithTies;
        public Val Select;

        public bool Limited { get { return Limit != null || Offset != null; } }
        public bool Plain { get { return Where.Count == 0 && GroupBy == null && OrderBy == null && !Limited && !Distinct && From != null; } }
        public Stmt WithSelect(Val v) { var s = (Stmt)MemberwiseClone(); s.Select = v; return s; }
    }

    internal sealed class PgSqlGenerator : DbExpressionVisitor<object>
    {
        private readonly List<PgParameter> _extra;
        private readonly List<KeyValuePair<string, Val>> _scope = new List<KeyValuePair<string, Val>>();
        private int _aliasCount;
        private bool _constantsAsParameters;

        public PgSqlGenerator(List<PgParameter> extraParameters) { _extra = extraParameters; }

        // ---------------------------------------------------------------- command trees
        public string Generate(DbCommandTree tree, out CommandType type)
        {
            type = CommandType.Text;
            var query = tree as DbQueryCommandTree;
            if (query != null) return Render(Rel(query.Query));

            var fn = tree as DbFunctionCommandTree;
            if (fn != null)
            {
                if (!string.IsNullOrEmpty(fn.EdmFunction.CommandTextAttribute)) return fn.EdmFunction.CommandTextAttribute;
                type = CommandType.StoredProcedure;
                return fn.EdmFunction.StoreFunctionNameAttribute ?? fn.EdmFunction.Name;
            }

            _constantsAsParameters = true;
            var insert = tree as DbInsertCommandTree;
            if (insert != null)
            {
                var sb = new StringBuilder("INSERT INTO ").Append(Target(insert.Target));
                var cols = insert.SetClauses.Cast<DbSetClause>().Select(c => QN(((DbPropertyExpression)c.Property).Property.Name)).ToList();
                var vals = insert.SetClauses.Cast<DbSetClause>().Select(c => Scalar(c.Value)).ToList();
                if (cols.Count == 0) sb.Append(" DEFAULT VALUES");
                else sb.Append(" (").Append(string.Join(", ", cols)).Append(") VALUES (").Append(string.Join(", ", vals)).Append(")");
                Returning(sb, insert.Returning);
                return sb.ToString();
            }
            var update = tree as DbUpdateCommandTree;
            if (update != null)
            {
                var sb = new StringBuilder("UPDATE ").Append(Target(update.Target)).Append(" SET ");
                var sets = update.SetClauses.Cast<DbSetClause>()
                    .Select(c => QN(((DbPropertyExpression)c.Property).Property.Name) + " = " + Scalar(c.Value)).ToList();
                if (sets.Count == 0)
                {
                    // Nothing to change (EF only wants the row count or the RETURNING values): touch a column.
                    var et = (EntityType)((DbScanExpression)update.Target.Expression).Target.ElementType;
                    var col = et.Properties.FirstOrDefault(p => !et.KeyMembers.Contains(p)) ?? et.Properties[0];
                    sets.Add(QN(col.Name) + " = " + QN(col.Name));
                }
                sb.Append(string.Join(", ", sets));
                if (update.Predicate != null) sb.Append(" WHERE ").Append(Scalar(update.Predicate));
                Returning(sb, update.Returning);
                return sb.ToString();
            }
            var delete = tree as DbDeleteCommandTree;
            if (delete != null)
            {
                var sb = new StringBuilder("DELETE FROM ").Append(Target(delete.Target));
                if (delete.Predicate != null) sb.Append(" WHERE ").Append(Scalar(delete.Predicate));
                return sb.ToString();
            }
            throw new NotSupportedException("EF6Npgsql: command tree " + tree.GetType().Name);
        }

        private string Target(DbExpressionBinding target)
        {
            var set = ((DbScanExpression)target.Expression).Target;
            var alias = NewAlias();
            Push(target.VariableName, TableRow(set, alias));
            return TableName(set) + " AS " + Q(alias);
        }

        private void Returning(StringBuilder sb, DbExpression returning)
        {
            if (returning == null) return;
            var items = new List<string>();
            Flatten(Value(returning), null, items, "", new HashSet<string>());
            sb.Append(" RETURNING ").Append(string.Join(", ", items));
        }

        // ---------------------------------------------------------------- helpers
        internal static string Q(string id) { return "\"" + id.Replace("\"", "\"\"") + "\""; }

        /// <summary>A table or column name: the schema creates them unquoted, so PostgreSQL keeps them in lower case.</summary>
        internal static string QN(string id) { return Q(id.ToLowerInvariant()); }
        private string NewAlias() { return "t" + (++_aliasCount); }
        private void Push(string name, Val v) { _scope.Add(new KeyValuePair<string, Val>(name, v)); }
        private void Pop() { _scope.RemoveAt(_scope.Count - 1); }

        private Stmt Rel(DbExpression e)
        {
            var r = e.Accept(this);
            var s = r as Stmt;
            if (s == null) throw new NotSupportedException("EF6Npgsql: expected a collection from " + e.ExpressionKind);
            return s;
        }

        private Val Value(DbExpression e)
        {
            var v = e.Accept(this) as Val;
            if (v == null) throw new NotSupportedException("EF6Npgsql: a collection (" + e.ExpressionKind + ") where a value is expected");
            return v;
        }

        private string Scalar(DbExpression e)
        {
            var v = Value(e);
            if (v.IsRow) throw new NotSupportedException("EF6Npgsql: a row (" + e.ExpressionKind + ") where a scalar is expected");
            return v.Sql;
        }

        private static string TableName(EntitySetBase set)
        {
            var es = set as EntitySet;
            if (es != null && !string.IsNullOrEmpty(es.DefiningQuery)) return "(" + es.DefiningQuery + ")";
            return QN(es != null && !string.IsNullOrEmpty(es.Table) ? es.Table : set.Name);   // the schema ("dbo") is ignored
        }

        private static Val TableRow(EntitySetBase set, string alias)
        {
            var row = Val.Row();
            foreach (var p in ((EntityType)set.ElementType).Properties)
                row.Add(p.Name, new Val { Sql = Q(alias) + "." + QN(p.Name), IsColumn = true });
            return row;
        }

        private static IEnumerable<EdmProperty> Props(EdmType t)
        {
            var row = t as RowType;
            if (row != null) return row.Properties;
            return ((StructuralType)t).Members.OfType<EdmProperty>();
        }

        private static TypeUsage ElementType(TypeUsage collection) { return ((CollectionType)collection.EdmType).TypeUsage; }

        /// <summary>Writes "expr AS name" for each leaf; with an alias, returns the same shape over alias's columns.</summary>
        private static Val Flatten(Val v, string alias, List<string> items, string path, HashSet<string> used)
        {
            if (!v.IsRow)
            {
                string name = path.Length == 0 ? "C" : path;
                if (name.Length > 60 || !used.Add(name))
                {
                    name = "C" + (items.Count + 1);
                    while (!used.Add(name)) name += "_";
                }
                items.Add(v.Sql + " AS " + Q(name));
                return alias == null ? null : new Val { Sql = Q(alias) + "." + Q(name), IsColumn = true };
            }
            var r = Val.Row();
            foreach (var kv in v.Fields)
                r.Add(kv.Key, Flatten(kv.Value, alias, items, path.Length == 0 ? kv.Key : path + "_" + kv.Key, used));
            return r;
        }

        private static string Render(Stmt s)
        {
            var items = new List<string>();
            Flatten(s.Select, null, items, "", new HashSet<string>());
            var sb = new StringBuilder("SELECT ");
            if (s.Distinct) sb.Append("DISTINCT ");
            sb.Append(items.Count == 0 ? "1" : string.Join(", ", items));
            if (s.From != null) sb.Append(" FROM ").Append(s.From);
            if (s.Where.Count == 1) sb.Append(" WHERE ").Append(s.Where[0]);
            else if (s.Where.Count > 1) sb.Append(" WHERE (").Append(string.Join(") AND (", s.Where)).Append(")");
            if (s.GroupBy != null && s.GroupBy.Count > 0) sb.Append(" GROUP BY ").Append(string.Join(", ", s.GroupBy));
            if (s.OrderBy != null && s.OrderBy.Count > 0) sb.Append(" ORDER BY ").Append(string.Join(", ", s.OrderBy));
            if (s.WithTies && s.Limit != null)
            {
                if (s.Offset != null) sb.Append(" OFFSET ").Append(s.Offset).Append(" ROWS");
                sb.Append(" FETCH FIRST (").Append(s.Limit).Append(") ROWS WITH TIES");
            }
            else
            {
                if (s.Limit != null) sb.Append(" LIMIT ").Append(s.Limit);
                if (s.Offset != null) sb.Append(" OFFSET ").Append(s.Offset);
            }
            return sb.ToString();
        }

        /// <summary>Turns a statement into a derived table with flat, named columns.</summary>
        private Stmt Wrap(Stmt s)
        {
            var alias = NewAlias();
            var sql = Render(s);
            var sel = Flatten(s.Select, alias, new List<string>(), "", new HashSet<string>());
            return new Stmt { From = "(" + sql + ") AS " + Q(alias), Select = sel };
        }

        private static bool AllColumns(Val v) { return v.Leaves().All(l => l.IsColumn); }

        /// <summary>A statement usable as one side of a join: plain, and for outer sides made of bare columns.</summary>
        private Stmt JoinSource(Stmt s, bool nullable)
        {
            if (!s.Plain || (nullable && !AllColumns(s.Select))) s = Wrap(s);
            return s;
        }

        private static string FromItem(Stmt s) { return s.FromIsJoin ? "(" + s.From + ")" : s.From; }

        /// <summary>A key for ORDER BY / GROUP BY: a bare literal there would mean a column position.</summary>
        private string Key(DbExpression e, Val v)
        {
            return v.IsConst ? "CAST(" + v.Sql + " AS " + PgType(e.ResultType) + ")" : v.Sql;
        }

        private List<string> SortKeys(IList<DbSortClause> keys)
        {
            return keys.Select(k => Key(k.Expression, Value(k.Expression)) + (k.Ascending ? " ASC NULLS FIRST" : " DESC NULLS LAST")).ToList();
        }

        private Val NullVal(TypeUsage t)
        {
            if (t.EdmType is PrimitiveType) return new Val { Sql = "CAST(NULL AS " + PgType(t) + ")", IsConst = true };
            var row = Val.Row();
            foreach (var p in Props(t.EdmType)) row.Add(p.Name, NullVal(p.TypeUsage));
            return row;
        }

        // ---------------------------------------------------------------- types
        private static PrimitiveTypeKind Kind(TypeUsage t)
        {
            var p = t.EdmType as PrimitiveType;
            if (p != null) return p.PrimitiveTypeKind;
            var e = t.EdmType as EnumType;
            if (e != null) return e.UnderlyingType.PrimitiveTypeKind;
            throw new NotSupportedException("EF6Npgsql: not a primitive type: " + t);
        }

        internal static string PgType(TypeUsage t)
        {
            switch (Kind(t))
            {
                case PrimitiveTypeKind.Boolean: return "boolean";
                case PrimitiveTypeKind.Byte: case PrimitiveTypeKind.SByte: case PrimitiveTypeKind.Int16: return "int2";
                case PrimitiveTypeKind.Int32: return "int4";
                case PrimitiveTypeKind.Int64: return "int8";
                case PrimitiveTypeKind.Decimal: return "numeric";
                case PrimitiveTypeKind.Double: return "float8";
                case PrimitiveTypeKind.Single: return "float4";
                case PrimitiveTypeKind.String: return "text";
                case PrimitiveTypeKind.DateTime: return "timestamp";
                case PrimitiveTypeKind.DateTimeOffset: return "timestamptz";
                case PrimitiveTypeKind.Time: return "time";
                case PrimitiveTypeKind.Guid: return "uuid";
                case PrimitiveTypeKind.Binary: return "bytea";
                default: throw new NotSupportedException("EF6Npgsql: type " + t);
            }
        }

        internal static DbType GetDbType(TypeUsage t)
        {
            switch (Kind(t))
            {
                case PrimitiveTypeKind.Boolean: return DbType.Boolean;
                case PrimitiveTypeKind.Byte: case PrimitiveTypeKind.SByte: case PrimitiveTypeKind.Int16: return DbType.Int16;
                case PrimitiveTypeKind.Int32: return DbType.Int32;
                case PrimitiveTypeKind.Int64: return DbType.Int64;
                case PrimitiveTypeKind.Decimal: return DbType.Decimal;
                case PrimitiveTypeKind.Double: return DbType.Double;
                case PrimitiveTypeKind.Single: return DbType.Single;
                case PrimitiveTypeKind.String: return DbType.String;
                case PrimitiveTypeKind.DateTime: return DbType.DateTime;
                case PrimitiveTypeKind.DateTimeOffset: return DbType.DateTimeOffset;
                case PrimitiveTypeKind.Time: return DbType.Time;
                case PrimitiveTypeKind.Guid: return DbType.Guid;
                case PrimitiveTypeKind.Binary: return DbType.Binary;
                default: return DbType.Object;
            }
        }

        private static string Literal(object v, TypeUsage t)
        {
            var ic = CultureInfo.InvariantCulture;
            switch (Kind(t))
            {
                case PrimitiveTypeKind.Boolean: return (bool)v ? "TRUE" : "FALSE";
                case PrimitiveTypeKind.Int32:
                    {
                        var n = Convert.ToInt32(v, ic);
                        return n < 0 ? "(" + n.ToString(ic) + ")" : n.ToString(ic);
                    }
                case PrimitiveTypeKind.Byte: case PrimitiveTypeKind.SByte: case PrimitiveTypeKind.Int16:
                    return "CAST(" + Convert.ToInt16(v, ic).ToString(ic) + " AS int2)";
                case PrimitiveTypeKind.Int64: return "CAST(" + Convert.ToInt64(v, ic).ToString(ic) + " AS int8)";
                case PrimitiveTypeKind.Decimal: return "CAST(" + Convert.ToDecimal(v, ic).ToString(ic) + " AS numeric)";
                case PrimitiveTypeKind.Double: return "CAST('" + Convert.ToDouble(v, ic).ToString("R", ic) + "' AS float8)";
                case PrimitiveTypeKind.Single: return "CAST('" + Convert.ToSingle(v, ic).ToString("R", ic) + "' AS float4)";
                case PrimitiveTypeKind.String: return "'" + v.ToString().Replace("'", "''") + "'";
                case PrimitiveTypeKind.DateTime: return "CAST('" + ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss.ffffff", ic) + "' AS timestamp)";
                case PrimitiveTypeKind.DateTimeOffset: return "CAST('" + ((DateTimeOffset)v).ToString("yyyy-MM-dd HH:mm:ss.ffffffzzz", ic) + "' AS timestamptz)";
                case PrimitiveTypeKind.Time: return "CAST('" + ((TimeSpan)v).ToString("c", ic) + "' AS time)";
                case PrimitiveTypeKind.Guid: return "CAST('" + v + "' AS uuid)";
                case PrimitiveTypeKind.Binary: return "CAST('\\x" + BitConverter.ToString((byte[])v).Replace("-", "") + "' AS bytea)";
                default: throw new NotSupportedException("EF6Npgsql: constant of type " + t);
            }
        }

        // ---------------------------------------------------------------- relational operators
        public override object Visit(DbScanExpression e)
        {
            var alias = NewAlias();
            return new Stmt { From = TableName(e.Target) + " AS " + Q(alias), Select = TableRow(e.Target, alias) };
        }

        public override object Visit(DbFilterExpression e)
        {
            var s = Rel(e.Input.Expression);
            if (s.GroupBy != null || s.Limited || s.Distinct) s = Wrap(s);
            Push(e.Input.VariableName, s.Select);
            s.Where.Add(Scalar(e.Predicate));
            Pop();
            return s;
        }

        public override object Visit(DbProjectExpression e)
        {
            var s = Rel(e.Input.Expression);
            if (s.Distinct) s = Wrap(s);
            Push(e.Input.VariableName, s.Select);
            s.Select = Value(e.Projection);
            Pop();
            return s;
        }

        public override object Visit(DbSortExpression e)
        {
            var s = Rel(e.Input.Expression);
            if (s.Limited || s.Distinct) s = Wrap(s);
            Push(e.Input.VariableName, s.Select);
            s.OrderBy = SortKeys(e.SortOrder);
            Pop();
            return s;
        }

        public override object Visit(DbSkipExpression e)
        {
            var s = Rel(e.Input.Expression);
            if (s.Limited || s.Distinct) s = Wrap(s);
            Push(e.Input.VariableName, s.Select);
            s.OrderBy = SortKeys(e.SortOrder);
            Pop();
            s.Offset = Scalar(e.Count);
            return s;
        }

        public override object Visit(DbLimitExpression e)
        {
            var s = Rel(e.Argument);
            if (s.Limit != null) s = Wrap(s);
            s.Limit = Scalar(e.Limit);
            s.WithTies = e.WithTies && s.OrderBy != null && s.OrderBy.Count > 0;
            return s;
        }

        public override object Visit(DbDistinctExpression e)
        {
            var s = Rel(e.Argument);
            if (s.Limited || s.OrderBy != null) s = Wrap(s);
            s.Distinct = true;
            return s;
        }

        public override object Visit(DbGroupByExpression e)
        {
            var s = Rel(e.Input.Expression);
            if (s.GroupBy != null || s.Limited || s.Distinct) s = Wrap(s);
            s.OrderBy = null;
            var props = Props(ElementType(e.ResultType).EdmType).ToList();
            var row = Val.Row();
            var groupBy = new List<string>();
            Push(e.Input.VariableName, s.Select);
            Push(e.Input.GroupVariableName, s.Select);
            int i = 0;
            foreach (var k in e.Keys)
            {
                var v = Value(k);
                if (v.IsRow) groupBy.AddRange(v.Leaves().Select(l => l.Sql));
                else groupBy.Add(Key(k, v));
                row.Add(props[i++].Name, v);
            }
            foreach (var a in e.Aggregates)
            {
                var fa = a as DbFunctionAggregate;
                if (fa == null) throw new NotSupportedException("EF6Npgsql: group aggregate " + a.GetType().Name);
                row.Add(props[i++].Name, Val.Of(Aggregate(fa.Function, Scalar(fa.Arguments[0]), fa.Distinct, fa.ResultType)));
            }
            Pop(); Pop();
            s.GroupBy = groupBy;
            s.Select = row;
            return s;
        }

        private static string Aggregate(EdmFunction f, string arg, bool distinct, TypeUsage resultType)
        {
            var d = distinct ? "DISTINCT " : "";
            switch (f.Name)
            {
                case "Count": return "CAST(COUNT(" + d + arg + ") AS int4)";
                case "BigCount": return "COUNT(" + d + arg + ")";
                case "Sum": case "Avg": case "Max": case "Min":
                    return "CAST(" + f.Name.ToUpperInvariant() + "(" + d + arg + ") AS " + PgType(resultType) + ")";
                case "StDev": return "CAST(STDDEV_SAMP(" + d + arg + ") AS float8)";
                case "StDevP": return "CAST(STDDEV_POP(" + d + arg + ") AS float8)";
                case "Var": return "CAST(VAR_SAMP(" + d + arg + ") AS float8)";
                case "VarP": return "CAST(VAR_POP(" + d + arg + ") AS float8)";
                default:
                    if (f.NamespaceName == "Edm") throw new NotSupportedException("EF6Npgsql: aggregate " + f.Name);
                    return (f.StoreFunctionNameAttribute ?? f.Name) + "(" + d + arg + ")";
            }
        }

        public override object Visit(DbJoinExpression e)
        {
            var kind = e.ExpressionKind;
            var l = JoinSource(Rel(e.Left.Expression), kind == DbExpressionKind.FullOuterJoin);
            var r = JoinSource(Rel(e.Right.Expression), kind != DbExpressionKind.InnerJoin);
            Push(e.Left.VariableName, l.Select);
            Push(e.Right.VariableName, r.Select);
            var on = Scalar(e.JoinCondition);
            Pop(); Pop();
            var op = kind == DbExpressionKind.InnerJoin ? " INNER JOIN " : kind == DbExpressionKind.LeftOuterJoin ? " LEFT OUTER JOIN " : " FULL OUTER JOIN ";
            return new Stmt
            {
                From = FromItem(l) + op + FromItem(r) + " ON " + on, FromIsJoin = true,
                Select = Val.Row().Add(e.Left.VariableName, l.Select).Add(e.Right.VariableName, r.Select)
            };
        }

        public override object Visit(DbCrossJoinExpression e)
        {
            var from = new List<string>();
            var row = Val.Row();
            foreach (var b in e.Inputs)
            {
                var s = JoinSource(Rel(b.Expression), false);
                from.Add(FromItem(s));
                row.Add(b.VariableName, s.Select);
            }
            return new Stmt { From = string.Join(" CROSS JOIN ", from), FromIsJoin = true, Select = row };
        }

        public override object Visit(DbApplyExpression e)
        {
            var l = JoinSource(Rel(e.Input.Expression), false);
            Push(e.Input.VariableName, l.Select);
            var r = Wrap(Rel(e.Apply.Expression));
            Pop();
            var from = FromItem(l) + (e.ExpressionKind == DbExpressionKind.CrossApply
                ? " CROSS JOIN LATERAL " + r.From
                : " LEFT OUTER JOIN LATERAL " + r.From + " ON TRUE");
            return new Stmt { From = from, FromIsJoin = true, Select = Val.Row().Add(e.Input.VariableName, l.Select).Add(e.Apply.VariableName, r.Select) };
        }

        private object SetOp(DbBinaryExpression e, string op)
        {
            var l = Rel(e.Left);
            var r = Rel(e.Right);
            var alias = NewAlias();
            var sel = Flatten(l.Select, alias, new List<string>(), "", new HashSet<string>());
            return new Stmt { From = "((" + Render(l) + ") " + op + " (" + Render(r) + ")) AS " + Q(alias), Select = sel };
        }

        public override object Visit(DbUnionAllExpression e) { return SetOp(e, "UNION ALL"); }
        public override object Visit(DbIntersectExpression e) { return SetOp(e, "INTERSECT"); }
        public override object Visit(DbExceptExpression e) { return SetOp(e, "EXCEPT"); }

        public override object Visit(DbNewInstanceExpression e)
        {
            if (e.ResultType.EdmType is CollectionType)
            {
                // A literal collection (EF's single-row table among them): SELECT ... UNION ALL SELECT ...
                var elems = e.Arguments.Select(Value).ToList();
                var first = elems.Count > 0 ? elems[0] : NullVal(ElementType(e.ResultType));
                var parts = elems.Select(v => Render(new Stmt { Select = v })).ToList();
                if (parts.Count == 0) parts.Add(Render(new Stmt { Select = first }) + " WHERE FALSE");
                var alias = NewAlias();
                var sel = Flatten(first, alias, new List<string>(), "", new HashSet<string>());
                return new Stmt { From = "(" + string.Join(" UNION ALL ", parts) + ") AS " + Q(alias), Select = sel };
            }
            var row = Val.Row();
            int i = 0;
            foreach (var p in Props(e.ResultType.EdmType)) row.Add(p.Name, Value(e.Arguments[i++]));
            return row;
        }

        // ---------------------------------------------------------------- values
        public override object Visit(DbVariableReferenceExpression e)
        {
            for (int i = _scope.Count - 1; i >= 0; i--)
                if (_scope[i].Key == e.VariableName) return _scope[i].Value;
            throw new InvalidOperationException("EF6Npgsql: unbound variable " + e.VariableName);
        }

        public override object Visit(DbPropertyExpression e) { return Value(e.Instance).Get(e.Property.Name); }

        public override object Visit(DbParameterReferenceExpression e) { return Val.Of("@" + e.ParameterName); }

        public override object Visit(DbConstantExpression e)
        {
            if (_constantsAsParameters)
            {
                var name = "p" + _extra.Count;
                _extra.Add(new PgParameter { ParameterName = name, DbType = GetDbType(e.ResultType), Value = e.Value });
                return Val.Of("@" + name);
            }
            return new Val { Sql = Literal(e.Value, e.ResultType), IsConst = true };
        }

        public override object Visit(DbNullExpression e)
        {
            return _constantsAsParameters && e.ResultType.EdmType is PrimitiveType ? Val.Of("NULL") : NullVal(e.ResultType);
        }

        public override object Visit(DbComparisonExpression e)
        {
            string op;
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Equals: op = " = "; break;
                case DbExpressionKind.NotEquals: op = " <> "; break;
                case DbExpressionKind.LessThan: op = " < "; break;
                case DbExpressionKind.LessThanOrEquals: op = " <= "; break;
                case DbExpressionKind.GreaterThan: op = " > "; break;
                default: op = " >= "; break;
            }
            return Val.Of("(" + Scalar(e.Left) + op + Scalar(e.Right) + ")");
        }

        public override object Visit(DbAndExpression e) { return Val.Of("(" + Scalar(e.Left) + " AND " + Scalar(e.Right) + ")"); }
        public override object Visit(DbOrExpression e) { return Val.Of("(" + Scalar(e.Left) + " OR " + Scalar(e.Right) + ")"); }
        public override object Visit(DbNotExpression e) { return Val.Of("(NOT " + Scalar(e.Argument) + ")"); }

        public override object Visit(DbIsNullExpression e)
        {
            var v = Value(e.Argument);
            return Val.Of("(" + string.Join(" AND ", v.Leaves().Select(l => l.Sql + " IS NULL")) + ")");
        }

        public override object Visit(DbArithmeticExpression e)
        {
            var a = e.Arguments.Select(Scalar).ToList();
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Plus: return Val.Of("(" + a[0] + " + " + a[1] + ")");
                case DbExpressionKind.Minus: return Val.Of("(" + a[0] + " - " + a[1] + ")");
                case DbExpressionKind.Multiply: return Val.Of("(" + a[0] + " * " + a[1] + ")");
                case DbExpressionKind.Divide: return Val.Of("(" + a[0] + " / " + a[1] + ")");
                case DbExpressionKind.Modulo: return Val.Of("(" + a[0] + " % " + a[1] + ")");
                default: return Val.Of("(- " + a[0] + ")");
            }
        }

        public override object Visit(DbCaseExpression e)
        {
            return Case(e.When.Select(Scalar).ToList(), e.Then.Select(Value).ToList(), Value(e.Else));
        }

        private static Val Case(List<string> whens, List<Val> thens, Val els)
        {
            var shape = els.IsRow ? els : thens.FirstOrDefault(t => t.IsRow);
            if (shape != null)
            {
                var row = Val.Row();
                foreach (var kv in shape.Fields)
                    row.Add(kv.Key, Case(whens, thens.Select(t => t.Get(kv.Key)).ToList(), els.Get(kv.Key)));
                return row;
            }
            var sb = new StringBuilder("CASE");
            for (int i = 0; i < whens.Count; i++) sb.Append(" WHEN ").Append(whens[i]).Append(" THEN ").Append(thens[i].Sql);
            return Val.Of(sb.Append(" ELSE ").Append(els.Sql).Append(" END").ToString());
        }

        public override object Visit(DbCastExpression e) { return Val.Of("CAST(" + Scalar(e.Argument) + " AS " + PgType(e.ResultType) + ")"); }

        public override object Visit(DbLikeExpression e)
        {
            var sql = "(" + Scalar(e.Argument) + " LIKE " + Scalar(e.Pattern);
            // Without an explicit escape PostgreSQL would treat a backslash as one; SQL Server has none.
            sql += " ESCAPE " + (e.Escape is DbNullExpression ? "''" : Scalar(e.Escape));
            return Val.Of(sql + ")");
        }

        public override object Visit(DbInExpression e)
        {
            if (e.List.Count == 0) return Val.Of("FALSE");
            return Val.Of("(" + Scalar(e.Item) + " IN (" + string.Join(", ", e.List.Select(Scalar)) + "))");
        }

        public override object Visit(DbElementExpression e)
        {
            var s = Rel(e.Argument);
            // Each leaf of the single row becomes its own scalar subquery.
            Func<Val, Val> sub = null;
            sub = v => v.IsRow
                ? v.Fields.Aggregate(Val.Row(), (r, kv) => r.Add(kv.Key, sub(kv.Value)))
                : Val.Of("(" + Render(s.WithSelect(v)) + ")");
            var result = sub(s.Select);
            if (!(e.ResultType.EdmType is StructuralType) && result.IsRow)
            {
                var leaves = result.Leaves().ToList();
                if (leaves.Count == 1) return leaves[0];
            }
            return result;
        }

        public override object Visit(DbIsEmptyExpression e) { return Val.Of("(NOT EXISTS (" + Render(Rel(e.Argument)) + "))"); }

        public override object Visit(DbQuantifierExpression e)
        {
            var s = Rel(e.Input.Expression);
            if (s.GroupBy != null || s.Limited || s.Distinct) s = Wrap(s);
            Push(e.Input.VariableName, s.Select);
            var pred = Scalar(e.Predicate);
            Pop();
            if (e.ExpressionKind == DbExpressionKind.Any) { s.Where.Add(pred); return Val.Of("(EXISTS (" + Render(s) + "))"); }
            s.Where.Add("NOT COALESCE(" + pred + ", FALSE)");
            return Val.Of("(NOT EXISTS (" + Render(s) + "))");
        }

        public override object Visit(DbFunctionExpression e)
        {
            var f = e.Function;
            if (f.AggregateAttribute && e.Arguments.Count == 1 && e.Arguments[0].ResultType.EdmType is CollectionType)
            {
                // An aggregate over a collection: a scalar subquery.
                var s = Rel(e.Arguments[0]);
                if (s.GroupBy != null || s.Limited || s.Distinct) s = Wrap(s);
                var leaf = s.Select.Leaves().First().Sql;
                s.OrderBy = null;
                s.GroupBy = new List<string>();
                s.Select = Val.Of(Aggregate(f, leaf, false, e.ResultType));
                return Val.Of("(" + Render(s) + ")");
            }
            if (f.NamespaceName == "Edm") return Val.Of(Canonical(e));
            var name = f.StoreFunctionNameAttribute ?? f.Name;
            if (f.NiladicFunctionAttribute) return Val.Of(name);
            return Val.Of(name + "(" + string.Join(", ", e.Arguments.Select(Scalar)) + ")");
        }

        private string Canonical(DbFunctionExpression e)
        {
            var a = e.Arguments.Select(Scalar).ToArray();
            var name = e.Function.Name;
            switch (name)
            {
                case "ToLower": return "LOWER(" + a[0] + ")";
                case "ToUpper": return "UPPER(" + a[0] + ")";
                case "Trim": return "BTRIM(" + a[0] + ")";
                case "LTrim": return "LTRIM(" + a[0] + ")";
                case "RTrim": return "RTRIM(" + a[0] + ")";
                case "Length": return "LENGTH(" + a[0] + ")";
                case "Substring": return "SUBSTRING(" + a[0] + " FROM " + a[1] + " FOR " + a[2] + ")";
                case "Left": return "LEFT(" + a[0] + ", " + a[1] + ")";
                case "Right": return "RIGHT(" + a[0] + ", " + a[1] + ")";
                case "Reverse": return "REVERSE(" + a[0] + ")";
                case "Replace": return "REPLACE(" + a[0] + ", " + a[1] + ", " + a[2] + ")";
                case "IndexOf": return "STRPOS(" + a[1] + ", " + a[0] + ")";
                case "Concat": return "(" + a[0] + " || " + a[1] + ")";
                case "Contains": return Like(e, a, true, true, "(STRPOS(" + a[0] + ", " + a[1] + ") > 0)");
                case "StartsWith": return Like(e, a, false, true, "(LEFT(" + a[0] + ", LENGTH(" + a[1] + ")) = " + a[1] + ")");
                case "EndsWith": return Like(e, a, true, false, "(RIGHT(" + a[0] + ", LENGTH(" + a[1] + ")) = " + a[1] + ")");
                case "Year": case "Month": case "Day": case "Hour": case "Minute":
                    return "CAST(EXTRACT(" + name.ToUpperInvariant() + " FROM " + a[0] + ") AS int4)";
                case "DayOfYear": return "CAST(EXTRACT(DOY FROM " + a[0] + ") AS int4)";
                case "Second": return "CAST(FLOOR(EXTRACT(SECOND FROM " + a[0] + ")) AS int4)";
                case "Millisecond": return "(CAST(FLOOR(EXTRACT(MILLISECONDS FROM " + a[0] + ")) AS int4) % 1000)";
                case "CurrentDateTime": return "LOCALTIMESTAMP";
                case "CurrentUtcDateTime": return "CAST(NOW() AT TIME ZONE 'UTC' AS timestamp)";
                case "CurrentDateTimeOffset": return "NOW()";
                case "TruncateTime": return "DATE_TRUNC('day', " + a[0] + ")";
                case "CreateDateTime": return "MAKE_TIMESTAMP(" + string.Join(", ", a) + ")";
                case "AddYears": return AddInterval(a, "year");
                case "AddMonths": return AddInterval(a, "month");
                case "AddDays": return AddInterval(a, "day");
                case "AddHours": return AddInterval(a, "hour");
                case "AddMinutes": return AddInterval(a, "minute");
                case "AddSeconds": return AddInterval(a, "second");
                case "AddMilliseconds": return AddInterval(a, "millisecond");
                case "DiffYears": return "CAST(DATE_PART('year', " + a[1] + ") - DATE_PART('year', " + a[0] + ") AS int4)";
                case "DiffMonths":
                    return "CAST((DATE_PART('year', " + a[1] + ") - DATE_PART('year', " + a[0] + ")) * 12 + DATE_PART('month', "
                        + a[1] + ") - DATE_PART('month', " + a[0] + ") AS int4)";
                case "DiffDays": return "CAST(DATE_PART('day', DATE_TRUNC('day', " + a[1] + ") - DATE_TRUNC('day', " + a[0] + ")) AS int4)";
                case "DiffHours": return DiffEpoch(a, "hour", "3600");
                case "DiffMinutes": return DiffEpoch(a, "minute", "60");
                case "DiffSeconds": return DiffEpoch(a, "second", "1");
                case "DiffMilliseconds": return "CAST(EXTRACT(EPOCH FROM (" + a[1] + " - " + a[0] + ")) * 1000 AS int4)";
                case "Abs": return "ABS(" + a[0] + ")";
                case "Ceiling": return "CEILING(" + a[0] + ")";
                case "Floor": return "FLOOR(" + a[0] + ")";
                case "Power": return "POWER(" + a[0] + ", " + a[1] + ")";
                case "Round":
                    return a.Length == 1 ? "ROUND(" + a[0] + ")" : "CAST(ROUND(CAST(" + a[0] + " AS numeric), " + a[1] + ") AS " + PgType(e.ResultType) + ")";
                case "Truncate": return "CAST(TRUNC(CAST(" + a[0] + " AS numeric), " + a[1] + ") AS " + PgType(e.ResultType) + ")";
                case "BitwiseAnd": return "(" + a[0] + " & " + a[1] + ")";
                case "BitwiseOr": return "(" + a[0] + " | " + a[1] + ")";
                case "BitwiseXor": return "(" + a[0] + " # " + a[1] + ")";
                case "BitwiseNot": return "(~ " + a[0] + ")";
                case "NewGuid": return "GEN_RANDOM_UUID()";
                // Only the Edm canonical functions named in the cases above are translated; any
                // other throws NotSupportedException here, although EF6 also defines canonical
                // functions such as CreateTime, CreateDateTimeOffset, GetTotalOffsetMinutes,
                // AddMicroseconds, AddNanoseconds, DiffMicroseconds and DiffNanoseconds for
                // providers to translate.
                default: throw new NotSupportedException("EF6Npgsql: canonical function Edm." + name);
            }
        }

        private static string AddInterval(string[] a, string unit) { return "(" + a[0] + " + " + a[1] + " * INTERVAL '1 " + unit + "')"; }

        private static string DiffEpoch(string[] a, string unit, string seconds)
        {
            return "CAST(EXTRACT(EPOCH FROM (DATE_TRUNC('" + unit + "', " + a[1] + ") - DATE_TRUNC('" + unit + "', " + a[0] + "))) / " + seconds + " AS int4)";
        }

        /// <summary>Contains/StartsWith/EndsWith: LIKE for a constant pattern, else the given fallback.</summary>
        private static string Like(DbFunctionExpression e, string[] a, bool anyBefore, bool anyAfter, string fallback)
        {
            var c = e.Arguments[1] as DbConstantExpression;
            if (c == null || !(c.Value is string)) return fallback;
            var p = ((string)c.Value).Replace("~", "~~").Replace("%", "~%").Replace("_", "~_").Replace("'", "''");
            return "(" + a[0] + " LIKE '" + (anyBefore ? "%" : "") + p + (anyAfter ? "%" : "") + "' ESCAPE '~')";
        }

        // ---------------------------------------------------------------- not used in store trees here
        private static object No(DbExpression e) { throw new NotSupportedException("EF6Npgsql: expression " + e.ExpressionKind); }
        public override object Visit(DbExpression e) { return No(e); }
        public override object Visit(DbDerefExpression e) { return No(e); }
        public override object Visit(DbEntityRefExpression e) { return No(e); }
        public override object Visit(DbIsOfExpression e) { return No(e); }
        public override object Visit(DbOfTypeExpression e) { return No(e); }
        public override object Visit(DbRefExpression e) { return No(e); }
        public override object Visit(DbRefKeyExpression e) { return No(e); }
        public override object Visit(DbRelationshipNavigationExpression e) { return No(e); }
        public override object Visit(DbTreatExpression e) { return No(e); }
        public override object Visit(DbLambdaExpression e) { return No(e); }
    }
}
