/*
 * A job that exposes three sub-jobs as read-only properties: model validation initialization,
 * warehouse creation and cube creation.
 */
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Helper.Warehouse;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public interface ICreateWarehouseAndCubeJob : IJob
    {
        IInitializeModelValidationJob InitializeModelValidationJob { get; }
        ICreateWarehouseJob CreateWarehouseJob { get; }
        CreateCubeJob CreateCubeJob { get; }
    }
}
