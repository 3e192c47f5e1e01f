using System.Collections.Generic;
using System.Data.SqlClient;

namespace ObmeDor.Warehouse
{
    /// <summary>
    /// A built query: the text and parameters sent to the server, and the pair written to the log
    /// (where secure values are masked). Made by <see cref="SqlQueryBuilder"/>.
    /// </summary>
    public sealed class SqlQuery : ISqlQuery
    {
        private readonly string _query;
        private readonly string _queryForLogging;
        private readonly IReadOnlyList<SqlParameter> _parameters;
        private readonly IReadOnlyList<SqlParameter> _parametersForLogging;

        public SqlQuery(string query, string queryForLogging, IReadOnlyList<SqlParameter> parameters, IReadOnlyList<SqlParameter> parametersForLogging)
        {
            _query = query;
            _queryForLogging = queryForLogging;
            _parameters = parameters;
            _parametersForLogging = parametersForLogging;
        }

        public string GetQuery() => _query;

        public IReadOnlyList<SqlParameter> GetParameters() => _parameters;

        public string GetQueryForLogging() => _queryForLogging;

        public IReadOnlyList<SqlParameter> GetParametersForLogging() => _parametersForLogging;

        public override string ToString() => _queryForLogging;
    }
}
