/*
 * Opens warehouse access for a published model using the model's own OData SQL login and tags
 * connections with the requesting user through SQL Server session context. GetWarehouseExecutor
 * returns a command executor that the caller disposes. GetWarehouseConnection builds on it: it
 * stamps the user id into the session and returns a loan whose release undoes that and frees both
 * the connection and the executor.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Security;
using ObmeDor.Core.Warehouse;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.OData
{
    [SingleInstance(As = new[] { typeof(IModelWarehouseConnectionProvider) })]
    public class ModelWarehouseConnectionProvider : IModelWarehouseConnectionProvider
    {
        private readonly IConfiguredWarehouseServerFactory warehouseServerFactory;

        public ModelWarehouseConnectionProvider(IConfiguredWarehouseServerFactory warehouseServerFactory)
        {
            this.warehouseServerFactory = warehouseServerFactory;
        }

        /// <inheritdoc/>
        public IWarehouseCommandExecutor GetWarehouseExecutor(PublishedModelResource publishedModelResource)
        {
            // The login comes from the published model's data, not from the requesting user; the
            // user is carried only in session context.
            var credentials = publishedModelResource.Data.ODataUserCredentials;
            return this.warehouseServerFactory
                .CreateWithLogin(
                    publishedModelResource.ModelServerResourceReference.ResourceForRead.Data.Warehouse,
                    publishedModelResource.Organization.TypedId,
                    new SqlUserCredentials(credentials.Username, credentials.Password))
                .CreateWarehouseConnectionProvider(publishedModelResource.Data)
                .CreateCommandExecutor();
        }

        public ILoaned<DbConnection> GetWarehouseConnection(PublishedModelResource publishedModelResource, UserId userId)
        {
            var commandExecutor = this.GetWarehouseExecutor(publishedModelResource);
            var scoped = commandExecutor.GetDbConnection();
            // Set before the connection is handed out, so commands run on the loan see the user's
            // name under the session key.
            SetUserSessionContext(scoped.Value, userId);
            return new Loaned<DbConnection>(
                scoped.Value,
                () =>
                {
                    // Runs while the connection is still open, because clearing needs a command on
                    // it. The connection is then released before the executor it came from.
                    ClearUserSessionContext(scoped.Value);
                    scoped.Dispose();
                    commandExecutor.Dispose();
                });
        }

        private static void SetUserSessionContext(DbConnection dbConnection, UserId user)
        {
            var connection = dbConnection as SqlConnection;
            if (connection is null)
            {
                throw new ArgumentException("Expected SqlConnection", nameof(dbConnection));
            }

            using (var command = connection.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.Text;
                // The trailing 0 is the read_only flag, which leaves the key writable so
                // ClearUserSessionContext can reset it later on the same session.
                command.CommandText = "EXEC sys.sp_set_session_context @key, @value, 0";
                command.Parameters.Add("@key", System.Data.SqlDbType.NVarChar, 64).Value = "PELVAZOUserName";
                command.Parameters.Add("@value", System.Data.SqlDbType.NVarChar, 4000).Value = user.Value;
                command.ExecuteNonQuery();
            }
        }

        private static void ClearUserSessionContext(DbConnection dbConnection)
        {
            // Unlike SetUserSessionContext, this ignores a non-SQL connection instead of rejecting
            // it. Setting NULL as the value removes the key.
            if (!(dbConnection is SqlConnection connection))
            {
                return;
            }

            using (var command = connection.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = "EXEC sys.sp_set_session_context @key, NULL";
                command.Parameters.Add("@key", System.Data.SqlDbType.NVarChar, 64).Value = "PELVAZOUserName";
                command.ExecuteNonQuery();
            }
        }
    }
}
