/*
 * Internal contract that creates an OData database schema for a published model and a user, with
 * cancellation.
 */
using ObmeDor.Core.Security;
using ObmeDor.Core.Security.Warehouse;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.OData;

internal interface IODataDatabaseSchemaProvider
{
    ODataDatabaseSchema CreateDatabaseSchema(PublishedModelResource publishedModelResource, UserId user, CancellationToken cancellationToken);
}
