// Stand-in: an Entity Framework 6 provider over PostgreSQL (Npgsql), so that the SQL Server-targeted
// model runs here. This file holds the DbProviderServices (command definitions from command trees)
// and the provider manifest (store types in PostgreSQL terms, their EDM mapping, store functions).
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Linq;
using System.Xml;

namespace EF6Npgsql
{
    /// <summary>Registered in config: entityFramework/providers, invariantName "EF6Npgsql".</summary>
    public sealed class PgProviderServices : DbProviderServices
    {
        public static readonly PgProviderServices Instance = new PgProviderServices();
        public const string ManifestToken = "15";

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            return CreateCommandDefinition(CreateCommand(commandTree));
        }

        internal static PgCommand CreateCommand(DbCommandTree tree)
        {
            var cmd = new PgCommand();
            var extra = new List<PgParameter>();
            CommandType type;
            cmd.CommandText = new PgSqlGenerator(extra).Generate(tree, out type);
            cmd.CommandType = type;
            cmd.RowsAffectedCall = type == CommandType.StoredProcedure && ((DbFunctionCommandTree)tree).EdmFunction.ReturnParameters.Count == 0;

            IEnumerable<KeyValuePair<string, TypeUsage>> treeParams = tree.Parameters;
            var fn = tree as DbFunctionCommandTree;
            if (fn != null)
            {
                // Keep the function's own parameter order: the call is positional.
                var byName = tree.Parameters.ToDictionary(p => p.Key, p => p.Value);
                treeParams = fn.EdmFunction.Parameters.Where(p => byName.ContainsKey(p.Name))
                    .Select(p => new KeyValuePair<string, TypeUsage>(p.Name, byName[p.Name]));
            }
            foreach (var kv in treeParams)
            {
                var p = new PgParameter { ParameterName = kv.Key, DbType = PgSqlGenerator.GetDbType(kv.Value) };
                if (fn != null)
                {
                    var fp = fn.EdmFunction.Parameters[kv.Key];
                    p.Direction = fp.Mode == ParameterMode.Out ? ParameterDirection.Output
                        : fp.Mode == ParameterMode.InOut ? ParameterDirection.InputOutput : ParameterDirection.Input;
                }
                cmd.Parameters.Add(p);
            }
            foreach (var p in extra) cmd.Parameters.Add(p);
            return cmd;
        }

        /// <summary>
        /// Returns the fixed token without opening the connection, and GetDbProviderManifest
        /// ignores the token it gets. SqlProviderServices, by contrast, reads the server version to
        /// choose the token and rejects a token it does not know.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection) { return ManifestToken; }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) { return new PgProviderManifest(); }

        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            bool wasOpen = connection.State == ConnectionState.Open;
            try { if (!wasOpen) connection.Open(); return true; }
            catch (Exception) { return false; }
            finally { if (!wasOpen) connection.Close(); }
        }
    }

    /// <summary>Store types and functions in PostgreSQL terms; "bit"/"nvarchar"/"datetime" are accepted as aliases.</summary>
    public sealed class PgProviderManifest : DbXmlEnabledProviderManifest
    {
        public PgProviderManifest() : base(XmlReader.Create(new StringReader(BuildXml()))) { }

        private static readonly string[][] Types =
        {
            // store type name, primitive kind, facets ("S" string, "D" decimal, "T" datetime precision, "B" binary)
            new[] { "bigint", "Int64", "" }, new[] { "int8", "Int64", "" },
            new[] { "int", "Int32", "" }, new[] { "integer", "Int32", "" }, new[] { "int4", "Int32", "" },
            new[] { "smallint", "Int16", "" }, new[] { "int2", "Int16", "" }, new[] { "tinyint", "Byte", "" },
            new[] { "boolean", "Boolean", "" }, new[] { "bool", "Boolean", "" }, new[] { "bit", "Boolean", "" },
            new[] { "text", "String", "S" }, new[] { "varchar", "String", "S" }, new[] { "nvarchar", "String", "S" },
            new[] { "char", "String", "S" }, new[] { "nchar", "String", "S" }, new[] { "ntext", "String", "S" },
            new[] { "timestamp", "DateTime", "T" }, new[] { "datetime", "DateTime", "T" }, new[] { "datetime2", "DateTime", "T" },
            new[] { "smalldatetime", "DateTime", "T" }, new[] { "datetimeoffset", "DateTimeOffset", "T" },
            new[] { "date", "DateTime", "T" },
            new[] { "time", "Time", "T" }, new[] { "timestamptz", "DateTimeOffset", "T" },
            new[] { "float8", "Double", "" }, new[] { "float", "Double", "" },
            new[] { "float4", "Single", "" }, new[] { "real", "Single", "" },
            new[] { "numeric", "Decimal", "D" }, new[] { "decimal", "Decimal", "D" }, new[] { "money", "Decimal", "D" },
            new[] { "uuid", "Guid", "" }, new[] { "uniqueidentifier", "Guid", "" },
            new[] { "bytea", "Binary", "B" }, new[] { "varbinary", "Binary", "B" },
        };

        private static string BuildXml()
        {
            var sb = new System.Text.StringBuilder();
            sb.Append("<ProviderManifest Namespace=\"EF6Npgsql\" xmlns=\"http://schemas.microsoft.com/ado/2006/04/edm/providermanifest\"><Types>");
            foreach (var t in Types)
            {
                sb.Append("<Type Name=\"").Append(t[0]).Append("\" PrimitiveTypeKind=\"").Append(t[1]).Append("\">");
                switch (t[2])
                {
                    case "S":
                        sb.Append("<FacetDescriptions><MaxLength Minimum=\"1\" Maximum=\"1073741823\" DefaultValue=\"1073741823\" Constant=\"false\"/>")
                          .Append("<Unicode DefaultValue=\"true\" Constant=\"false\"/><FixedLength DefaultValue=\"false\" Constant=\"false\"/></FacetDescriptions>");
                        break;
                    case "B":
                        sb.Append("<FacetDescriptions><MaxLength Minimum=\"1\" Maximum=\"1073741823\" DefaultValue=\"1073741823\" Constant=\"false\"/>")
                          .Append("<FixedLength DefaultValue=\"false\" Constant=\"false\"/></FacetDescriptions>");
                        break;
                    case "D":
                        sb.Append("<FacetDescriptions><Precision Minimum=\"1\" Maximum=\"38\" DefaultValue=\"18\" Constant=\"false\"/>")
                          .Append("<Scale Minimum=\"0\" Maximum=\"38\" DefaultValue=\"2\" Constant=\"false\"/></FacetDescriptions>");
                        break;
                    case "T":
                        sb.Append("<FacetDescriptions><Precision Minimum=\"0\" Maximum=\"7\" DefaultValue=\"6\" Constant=\"false\"/></FacetDescriptions>");
                        break;
                }
                sb.Append("</Type>");
            }
            sb.Append("</Types><Functions>");
            Func(sb, "LOWER", "String", "String"); Func(sb, "UPPER", "String", "String"); Func(sb, "BTRIM", "String", "String");
            Func(sb, "LTRIM", "String", "String"); Func(sb, "RTRIM", "String", "String"); Func(sb, "LENGTH", "Int32", "String");
            Func(sb, "STRPOS", "Int32", "String", "String"); Func(sb, "SUBSTR", "String", "String", "Int32", "Int32");
            Func(sb, "REPLACE", "String", "String", "String", "String"); Func(sb, "CONCAT", "String", "String", "String");
            Func(sb, "ABS", "Double", "Double"); Func(sb, "ABS", "Decimal", "Decimal"); Func(sb, "ABS", "Int64", "Int64");
            Func(sb, "ROUND", "Decimal", "Decimal", "Int32"); Func(sb, "FLOOR", "Double", "Double"); Func(sb, "CEIL", "Double", "Double");
            Func(sb, "DATE_TRUNC", "DateTime", "String", "DateTime"); Func(sb, "DATE_PART", "Double", "String", "DateTime");
            sb.Append("<Function Name=\"NOW\" BuiltIn=\"true\" NiladicFunction=\"false\"><ReturnType Type=\"Edm.DateTimeOffset\"/></Function>");
            sb.Append("</Functions></ProviderManifest>");
            return sb.ToString();
        }

        private static void Func(System.Text.StringBuilder sb, string name, string ret, params string[] args)
        {
            sb.Append("<Function Name=\"").Append(name).Append("\" BuiltIn=\"true\"><ReturnType Type=\"Edm.").Append(ret).Append("\"/>");
            for (int i = 0; i < args.Length; i++)
                sb.Append("<Parameter Name=\"arg").Append(i).Append("\" Type=\"Edm.").Append(args[i]).Append("\" Mode=\"In\"/>");
            sb.Append("</Function>");
        }

        /// <summary>
        /// Returns null for every information type, unlike the SQL Server manifest, which supplies
        /// the store schema definition and mapping XML when asked for them.
        /// </summary>
        protected override XmlReader GetDbInformation(string informationType) { return null; }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            var name = storeType.EdmType.Name.ToLowerInvariant();
            PrimitiveType edm;
            if (!StoreTypeNameToEdmPrimitiveType.TryGetValue(name, out edm))
                throw new ArgumentException("EF6Npgsql: unknown store type " + name);
            Facet f;
            switch (edm.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.String:
                    {
                        bool fixedLen = name == "char" || name == "nchar";
                        if (storeType.Facets.TryGetValue("MaxLength", false, out f) && !f.IsUnbounded && f.Value is int)
                            return TypeUsage.CreateStringTypeUsage(edm, true, fixedLen, (int)f.Value);
                        return TypeUsage.CreateStringTypeUsage(edm, true, fixedLen);
                    }
                case PrimitiveTypeKind.Binary:
                    if (storeType.Facets.TryGetValue("MaxLength", false, out f) && !f.IsUnbounded && f.Value is int)
                        return TypeUsage.CreateBinaryTypeUsage(edm, false, (int)f.Value);
                    return TypeUsage.CreateBinaryTypeUsage(edm, false);
                case PrimitiveTypeKind.Decimal:
                    {
                        Facet s;
                        if (storeType.Facets.TryGetValue("Precision", false, out f) && f.Value is byte
                            && storeType.Facets.TryGetValue("Scale", false, out s) && s.Value is byte)
                            return TypeUsage.CreateDecimalTypeUsage(edm, (byte)f.Value, (byte)s.Value);
                        return TypeUsage.CreateDecimalTypeUsage(edm);
                    }
                case PrimitiveTypeKind.DateTime:
                    if (storeType.Facets.TryGetValue("Precision", false, out f) && f.Value is byte)
                        return TypeUsage.CreateDateTimeTypeUsage(edm, (byte)f.Value);
                    return TypeUsage.CreateDateTimeTypeUsage(edm, null);
                case PrimitiveTypeKind.Time:
                    return TypeUsage.CreateTimeTypeUsage(edm, null);
                case PrimitiveTypeKind.DateTimeOffset:
                    return TypeUsage.CreateDateTimeOffsetTypeUsage(edm, null);
                default:
                    return TypeUsage.CreateDefaultTypeUsage(edm);
            }
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            var prim = edmType.EdmType as PrimitiveType;
            if (prim == null) throw new ArgumentException("EF6Npgsql: no store type for " + edmType);
            string name;
            switch (prim.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Int64: name = "bigint"; break;
                case PrimitiveTypeKind.Int32: name = "int"; break;
                case PrimitiveTypeKind.Int16: name = "smallint"; break;
                case PrimitiveTypeKind.Byte: case PrimitiveTypeKind.SByte: name = "tinyint"; break;
                case PrimitiveTypeKind.Boolean: name = "boolean"; break;
                case PrimitiveTypeKind.String: name = "text"; break;
                case PrimitiveTypeKind.DateTime: name = "timestamp"; break;
                case PrimitiveTypeKind.DateTimeOffset: name = "timestamptz"; break;
                case PrimitiveTypeKind.Time: name = "time"; break;
                case PrimitiveTypeKind.Double: name = "float8"; break;
                case PrimitiveTypeKind.Single: name = "float4"; break;
                case PrimitiveTypeKind.Decimal: name = "numeric"; break;
                case PrimitiveTypeKind.Guid: name = "uuid"; break;
                case PrimitiveTypeKind.Binary: name = "bytea"; break;
                default: throw new NotSupportedException("EF6Npgsql: no store type for " + prim.PrimitiveTypeKind);
            }
            var store = StoreTypeNameToStorePrimitiveType[name];
            Facet f;
            if (prim.PrimitiveTypeKind == PrimitiveTypeKind.String)
            {
                if (edmType.Facets.TryGetValue("MaxLength", false, out f) && f.Value is int)
                    return TypeUsage.CreateStringTypeUsage(StoreTypeNameToStorePrimitiveType["varchar"], true, false, (int)f.Value);
                return TypeUsage.CreateStringTypeUsage(store, true, false);
            }
            if (prim.PrimitiveTypeKind == PrimitiveTypeKind.Decimal)
            {
                Facet s;
                if (edmType.Facets.TryGetValue("Precision", false, out f) && f.Value is byte
                    && edmType.Facets.TryGetValue("Scale", false, out s) && s.Value is byte)
                    return TypeUsage.CreateDecimalTypeUsage(store, (byte)f.Value, (byte)s.Value);
                return TypeUsage.CreateDecimalTypeUsage(store);
            }
            if (prim.PrimitiveTypeKind == PrimitiveTypeKind.Binary) return TypeUsage.CreateBinaryTypeUsage(store, false);
            if (prim.PrimitiveTypeKind == PrimitiveTypeKind.DateTime) return TypeUsage.CreateDateTimeTypeUsage(store, null);
            return TypeUsage.CreateDefaultTypeUsage(store);
        }

        public override bool SupportsEscapingLikeArgument(out char escapeCharacter) { escapeCharacter = '~'; return true; }

        public override string EscapeLikeArgument(string argument)
        {
            return argument.Replace("~", "~~").Replace("%", "~%").Replace("_", "~_");
        }

        public override bool SupportsInExpression() { return true; }
    }
}
