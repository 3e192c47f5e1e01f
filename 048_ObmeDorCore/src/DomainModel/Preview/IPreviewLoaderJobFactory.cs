/*
 * Declares creating a preview loader job for one pipeline from a preview context and a warehouse
 * operation context, plus a flag for using processed data when it is available.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IPreviewLoaderJobFactory
    {
        IPreviewLoaderJob CreateJob(
            IPipeline pipeline, 
            IPreviewContext previewContext, 
            IWarehouseOperationContext warehouseOperationContext,
            bool useProcessedDataIfAvailable);
    }
}
