/*
 * Declares how an OData database schema is built for one user from a published model resource,
 * with cancellation support.
 */
using System.Threading;
using ObmeDor.Core.Security.Warehouse;
using ObmeDor.Core.Security;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.OData
{
    internal interface IOdataDatabaseSchemaProvider
    {
        ODataDatabaseSchema CreateDatabaseSchema(PublishedModelResource publishedModelResource, UserId user, CancellationToken cancellationToken);
    }
}
