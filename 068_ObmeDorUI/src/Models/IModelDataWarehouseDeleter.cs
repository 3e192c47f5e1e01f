/*
 * Deletes a model resource's data warehouse and cube in one call.
 */
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Models
{
    public interface IModelDataWarehouseDeleter
    {
        void DeleteDataWarehouseAndCube(IModelResource resource);
    }
}
