/*
 * A query exposed in two forms: text and parameters to run, and a separate text and parameters for
 * logging.
 */
using System.Collections.Generic;
using System.Data.SqlClient;

namespace ObmeDor.Warehouse
{
    public interface ISqlQuery
    {
        string GetQuery();
        IReadOnlyList<SqlParameter> GetParameters();
        /// <summary>
        /// The logging pair is kept apart from GetQuery and GetParameters, so the text that gets
        /// logged may differ from the text that runs.
        /// </summary>
        string GetQueryForLogging();
        IReadOnlyList<SqlParameter> GetParametersForLogging();
    }
}
