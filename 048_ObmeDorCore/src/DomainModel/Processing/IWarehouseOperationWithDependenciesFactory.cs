/*
 * Declares creating an operation-with-dependencies wrapper for either a data script or a pipeline,
 * with one method for each kind.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Processing
{
    public interface IWarehouseOperationWithDependenciesFactory
    {
        IWarehouseOperationWithDependencies CreateForDataScript(IDataScript dataScript);
        IWarehouseOperationWithDependencies CreateForPipeline(IPipeline pipeline);
    }
}
