/*
 * Checks the SQL Server server command executor's database rename against a fake server that
 * records every statement and mimics two of the server's refusals. The fake takes the target
 * database from the text after "ALTER DATABASE [" and the new name from the last bracketed name of
 * a MODIFY NAME statement, so it only understands statements of that shape.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using ObmeDor.Core.Warehouse;
using Xunit;

namespace ObmeDor.Warehouse.MsSqlServer.Tests
{
    public class ServerDatabaseRenameTests
    {
        /// <summary>
        /// The server command executor as its factory joins it; the server refuses a name that is taken and
        /// any statement on a database it doesn't hold.
        /// </summary>
        [Fact]
        public void A_rename_to_a_taken_name_fails_with_that_error_and_puts_the_database_back_in_multi_user_mode()
        {
            // Both names exist on the fake server, so renaming "Sales" to "Sales_Old" hits the
            // taken-name refusal.
            var server = new Server("Sales", "Sales_Old");
            var executor = new MsSqlServerServerCommandExecutor(
                new MsSqlServerWarehouseQuerySqlGenerator(new MsSqlServerIdentifierSqlGenerator(), MsSqlServerWarehouseSchemaInfo.Default, new MsSqlServerQueryDataTypeNameGenerator()),
                new WindowsCollationNameGenerator(), server, new ServerCommandExecutor(server, new MsSqlServerIdentifierSqlGenerator()));

            // The fake's message passes through unchanged, and the MULTI_USER statement checked
            // below must still be the last statement recorded after the failed rename.
            var error = Assert.Throws<InvalidOperationException>(() => executor.RenameDatabase("Sales", "Sales_Old"));

            Assert.Equal("The database name 'Sales_Old' already exists.", error.Message);
            Assert.Equal("ALTER DATABASE [Sales] SET MULTI_USER;", server.Statements.Last());
        }

        private sealed class Server : IServerQueryExecutor
        {
            private readonly HashSet<string> _databases;

            public Server(params string[] databases) => _databases = new HashSet<string>(databases);

            public List<string> Statements { get; } = new List<string>();

            public void ExecuteNonQuery(string query, params SqlParameter[] parameters)
            {
                // The statement is recorded before any check, so statements that fail still appear
                // in Statements.
                Statements.Add(query);
                // Takes the text after the fixed prefix up to the first ']': "ALTER DATABASE
                // [Sales] SET MULTI_USER;" gives "Sales".
                var database = query.Substring("ALTER DATABASE [".Length).Split(']')[0];
                if (!_databases.Contains(database)) throw new InvalidOperationException($"Database '{database}' does not exist.");
                // For "... MODIFY NAME = [Sales_Old]" the last '[' split gives "Sales_Old]", and
                // cutting at ']' leaves "Sales_Old"; statements without MODIFY NAME have no new
                // name.
                var newName = query.Contains("MODIFY NAME = [") ? query.Split('[').Last().Split(']')[0] : null;
                if (newName != null && _databases.Contains(newName)) throw new InvalidOperationException($"The database name '{newName}' already exists.");
            }

            public object ExecuteScalar(string query, CancellationToken cancellationToken) => throw new NotSupportedException();
            public object ExecuteScalar(string query, SqlParameter[] parameters, CancellationToken cancellationToken) => throw new NotSupportedException();
            public bool ExecuteExists(string query, CancellationToken cancellationToken) => throw new NotSupportedException();
            public bool ExecuteExists(string query, SqlParameter[] parameters, CancellationToken cancellationToken) => throw new NotSupportedException();
            public void Dispose() { }
        }
    }
}
