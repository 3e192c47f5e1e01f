/*
 * Creates profile jobs that each wrap a given preview job, sharing the factory's column profiler
 * and warehouse operation context across every job it makes.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Preview;

namespace ObmeDor.Core.Relational.Profiling
{
internal class ProfileLoaderJobFactory : IProfileLoaderJobFactory
{
    private IColumnProfiler _columnProfiler;
    private IWarehouseOperationContext _warehouseOperationContext;

    public ProfileLoaderJobFactory(IColumnProfiler columnProfiler, IWarehouseOperationContext warehouseOperationContext)
    {
        _columnProfiler = columnProfiler;
        _warehouseOperationContext = warehouseOperationContext;
    }

    public IProfileLoaderJob CreateJob(IPreviewLoaderJob previewLoaderJob)
    {
        // Each call returns a new job; the preview job supplies its pipeline.
        return new ProfileLoaderJob(previewLoaderJob, _warehouseOperationContext, _columnProfiler);
    }
}
}
