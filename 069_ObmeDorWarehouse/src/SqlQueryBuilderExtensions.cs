using System.Data;
using System.Data.SqlClient;
using Pelvazo.Text;

namespace ObmeDor.Warehouse
{
    /// <summary>
    /// The typed With steps the warehouse executors build their queries with, each on top of the builder's raw
    /// parameter or literal: an identifier goes in bracketed (closing brackets doubled), a string literal quoted
    /// (quotes doubled), a string or binary value as a SQL parameter of that type.
    /// </summary>
    public static class SqlQueryBuilderExtensions
    {
        public static ISqlQueryBuilder WithIdentifier(this ISqlQueryBuilder builder, string name, string identifier, bool secure = false) =>
            builder.WithRawLiteral(name, "[" + identifier.EscapeByDoubling("]") + "]", secure);

        public static ISqlQueryBuilder WithStringLiteral(this ISqlQueryBuilder builder, string name, string value, bool secure = false) =>
            builder.WithRawLiteral(name, "N'" + value.EscapeByDoubling("'") + "'", secure);

        /// <summary>
        /// Without a size the parameter takes its value's length.
        /// </summary>
        public static ISqlQueryBuilder WithStringParameter(this ISqlQueryBuilder builder, string name, string value, int? size = null, bool secure = false)
        {
            var parameter = new SqlParameter(ParameterName(name), SqlDbType.NVarChar) { Value = value };
            if (size.HasValue)
                parameter.Size = size.Value;
            return builder.WithRawSqlParameter(name, parameter, secure);
        }

        public static ISqlQueryBuilder WithBinaryParameter(this ISqlQueryBuilder builder, string name, byte[] value, bool secure = false) =>
            builder.WithRawSqlParameter(name, new SqlParameter(ParameterName(name), SqlDbType.VarBinary) { Value = value }, secure);

        private static string ParameterName(string name) => name.StartsWith("@") ? name : "@" + name;
    }
}
