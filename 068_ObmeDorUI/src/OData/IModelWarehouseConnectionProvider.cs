/*
 * Gives two handles for a published model: a loaned database connection tied to a user, and a
 * command executor that takes no user at all.
 */
using System.Data.Common;
using ObmeDor.Core.Security;
using ObmeDor.Core.Warehouse;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.OData;

public interface IModelWarehouseConnectionProvider
{
    ILoaned<DbConnection> GetWarehouseConnection(PublishedModelResource publishedModelResource, UserId userId);
    IWarehouseCommandExecutor GetWarehouseExecutor(PublishedModelResource publishedModelResource);
}
