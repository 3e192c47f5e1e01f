using System.Data.SqlClient;

namespace ObmeDor.Warehouse
{
    public interface ISqlQueryBuilder 
    {
        /// <summary>
        /// Pass a parameter where the name will be resolved against parameterised tokens within the query.
        /// </summary>
        ISqlQueryBuilder WithRawSqlParameter(string name, SqlParameter parameter, bool secure = false);

        /// <summary>
        /// Literal text will be embedded into the query in its raw text form.
        /// </summary>
        ISqlQueryBuilder WithRawLiteral(string name, string value, bool secure = false);

        /// <summary>
        /// Names given to the With methods must match the named tokens in the query text.
        /// </summary>
        ISqlQuery Build();
    }
}
