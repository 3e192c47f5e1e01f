/*
 * Builds the schema reader used for warehouse metadata: a DatabaseSchemaReader reader on the given
 * connection, with its command timeout and owner set, wrapped behind IDatabaseReader.
 */
using System.Data.Common;
using Autofac.AttributeExtensions;
using DatabaseSchemaReader;

namespace ObmeDor.UI.OData.MsSql
{
    [SingleInstance(As = new[] {typeof(IDatabaseReaderFactory)})]
    internal class DatabaseReaderFactory : IDatabaseReaderFactory
    {
        public IDatabaseReader GetReader(DbConnection sqlConnection, int commandTimeoutSeconds, string owner)
        {
            return new DatabaseReaderWrapper(new DatabaseSchemaReader.DatabaseReader(sqlConnection)
            {
                CommandTimeout = commandTimeoutSeconds,
                Owner = owner
            });
        }
    }
}
