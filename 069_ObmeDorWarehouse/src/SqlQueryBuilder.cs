/*
 * Builds SQL queries in two parallel forms, one to execute and one to log. Each With call returns
 * a new builder with the parameter or literal added, so earlier builders stay unchanged and can be
 * branched. Parameters and literals share one set of names, each given an '@' prefix. Secure
 * entries are replaced by '(redacted)' only in the logging copies. When any literal was added,
 * Build passes the query and each literal mapping to QueryParser, then packs both versions with
 * their parameter arrays into a SqlQuery.
 */
using System;
using System.Collections.Immutable;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace ObmeDor.Warehouse;

public static class SqlQueryBuilder
{
    /// <summary>
    /// Starts a builder with no parameters or literals; the query text is kept as given until
    /// Build.
    /// </summary>
    public static ISqlQueryBuilder Create(string query) =>
        new SqlQueryBuilderInner(
            query,
            ImmutableList<SqlParameter>.Empty,
            ImmutableList<SqlParameter>.Empty,
            ImmutableDictionary<string, string>.Empty,
            ImmutableDictionary<string, string>.Empty
        );


    public static ISqlQueryBuilder LegacyFromQueryAndParameters(string query, SqlParameter[]? parameters)
    {
        ISqlQueryBuilder initial = new SqlQueryBuilderInner(
            query,
            ImmutableList<SqlParameter>.Empty,
            ImmutableList<SqlParameter>.Empty,
            ImmutableDictionary<string, string>.Empty,
            ImmutableDictionary<string, string>.Empty
        );

        // A null array yields the empty builder; otherwise each parameter is folded in with secure
        // set to false, so its real value also appears in the logging copy, and a repeated name
        // throws ParameterAlreadyExistsException.
        return parameters?.Aggregate(initial,
               (current, parameter) => current.WithRawSqlParameter(parameter.ParameterName, parameter, false)
           )
           ?? initial;
    }


    private class SqlQueryBuilderInner : ISqlQueryBuilder
    {
        private string _query;
        private ImmutableList<SqlParameter> _parameters;
        private ImmutableList<SqlParameter> _loggingParameters;
        private readonly ImmutableDictionary<string, string> _literals;
        private readonly ImmutableDictionary<string, string> _loggingLiterals;

        public SqlQueryBuilderInner(
            string query,
            ImmutableList<SqlParameter> parameters,
            ImmutableList<SqlParameter> loggingParameters,
            ImmutableDictionary<string, string> literalAndParameterMapping,
            ImmutableDictionary<string, string> loggingLiteralAndParameterMapping
        )
        {
            _query = query;
            _parameters = parameters;
            _loggingParameters = loggingParameters;
            _literals = literalAndParameterMapping;
            _loggingLiterals = loggingLiteralAndParameterMapping;
        }

        public ISqlQueryBuilder WithRawSqlParameter(string name, SqlParameter parameter, bool secure)
        {
            name = GetSqlStyleParameterName(name);
            ValidateParameterName(name);
            // For a secure parameter the logging list gets a same-named NVarChar parameter holding
            // '(redacted)', while the executed list still gets the original.
            SqlParameter loggingParameter =
                secure
                    ? new SqlParameter(name, SqlDbType.NVarChar)
                    {
                        Value = "(redacted)"
                    }
                    : parameter;

            // The name maps to itself in both literal dictionaries, which reserves it against a
            // later literal or parameter of the same name and keeps the literal count at least the
            // parameter count.
            return new SqlQueryBuilderInner(
                _query,
                _parameters.Add(parameter),
                _loggingParameters.Add(loggingParameter),
                _literals.Add(name, name),
                _loggingLiterals.Add(name, name)
            );
        }

        public ISqlQueryBuilder WithRawLiteral(string name, string value, bool secure = false)
        {
            name = GetSqlStyleParameterName(name);
            ValidateParameterName(name);
            return new SqlQueryBuilderInner(
                _query,
                _parameters,
                _loggingParameters,
                _literals.Add(name, value),
                _loggingLiterals.Add(name, secure ? "(redacted)" : value)
            );
        }


        private static string GetSqlStyleParameterName(string name) =>
            name.StartsWith("@")
                ? name
                : "@" + name;

        private void ValidateParameterName(string name)
        {
            if (_literals.ContainsKey(name))
                throw new ParameterAlreadyExistsException(name);
        }

        public ISqlQuery Build()
        {
            // Each parameter also adds one dictionary entry, so the count exceeds the parameter
            // count only when WithRawLiteral was used; for example, two parameters and one literal
            // give 3 > 2, and with no literals the query text is passed on untouched.
            var containLiteralValues = _literals.Count > _parameters.Count;

            var processedQuery = containLiteralValues
                ? QueryParser.ParseQuery(_query, _literals)
                : _query;

            var processedLoggingQuery = containLiteralValues
                ? QueryParser.ParseQuery(_query, _loggingLiterals)
                : _query;


            return new SqlQuery(
                processedQuery,
                processedLoggingQuery,
                _parameters.ToArray(),
                _loggingParameters.ToArray()
            );
        }
    }
}


public class ParameterAlreadyExistsException(string parameterName)
    : Exception("A parameter called " + parameterName + " already exists.");
