// Stand-in for the Data Access Application Block's SqlHelper (not served): runs a command on a new connection
// through System.Data.SqlClient. Only the members the tree calls.
using System.Data;
using System.Data.SqlClient;

namespace Microsoft.ApplicationBlocks.Data
{
    public sealed class SqlHelper
    {
        private SqlHelper()
        {
        }

        /// <summary>Runs the command and returns its reader; closing the reader closes the connection.</summary>
        public static SqlDataReader ExecuteReader(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            var connection = new SqlConnection(connectionString);
            try
            {
                connection.Open();
                var command = CreateCommand(connection, commandType, commandText, commandParameters);
                return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                connection.Dispose();
                throw;
            }
        }

        /// <summary>Runs the command and returns the number of rows it changed.</summary>
        public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            using (var connection = new SqlConnection(connectionString))
            {
                connection.Open();
                using (var command = CreateCommand(connection, commandType, commandText, commandParameters))
                {
                    return command.ExecuteNonQuery();
                }
            }
        }

        private static SqlCommand CreateCommand(SqlConnection connection, CommandType commandType, string commandText, SqlParameter[] commandParameters)
        {
            var command = new SqlCommand(commandText, connection) { CommandType = commandType };
            if (commandParameters != null)
            {
                command.Parameters.AddRange(commandParameters);
            }
            return command;
        }
    }
}
