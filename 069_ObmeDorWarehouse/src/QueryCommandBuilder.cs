/*
 * Builds a query command from the injected factory's connection-bound command, then sets its text
 * and attaches copies of the parameters.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using Pelvazo.Collections;

namespace ObmeDor.Warehouse
{
    public class QueryCommandBuilder : IDbCommandBuilder
    {
        private readonly IDbProviderFactory dbProviderFactory;

        public QueryCommandBuilder(IDbProviderFactory dbProviderFactory)
        {
            this.dbProviderFactory = dbProviderFactory;
        }

        public DbCommand BuildCommand(DbConnection connection, string query, params SqlParameter[] parameters)
        {
            var command = dbProviderFactory.CreateDbCommand(connection);
            command.CommandText = query;
            
            parameters.ForEach(parameter =>
            {
                // Each parameter is cloned because a SqlParameter can sit in only one parameter
                // collection, so callers can reuse the same parameters across commands.
                command.Parameters.Add(((ICloneable)parameter).Clone());
            });
            
            return command;
        }
    }
}
