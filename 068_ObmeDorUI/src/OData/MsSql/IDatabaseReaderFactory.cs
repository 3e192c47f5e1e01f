/*
 * Creates a schema reader from a connection, a command timeout in seconds and an owner.
 */
using System.Data.Common;

namespace ObmeDor.UI.OData.MsSql;

internal interface IDatabaseReaderFactory
{
    IDatabaseReader GetReader(DbConnection sqlConnection, int commandTimeoutSeconds, string owner);
}
