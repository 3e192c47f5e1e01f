/*
 * Single-instance factory that returns a new PreviewTablePreviewStateManager on each call. Each
 * manager is bound to the command executor and preview context passed in.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.IncrementalLoad
{
    [SingleInstance(As = new[]{typeof(IPreviewTablePreviewStateManagerFactory)})]
    public class PreviewTablePreviewStateManagerFactory : IPreviewTablePreviewStateManagerFactory
    {
        public IPreviewTablePreviewStateManager CreatePreviewStateManager(IWarehouseCommandExecutor executor, IPreviewContext previewContext) =>
            new PreviewTablePreviewStateManager(executor, previewContext);
    }
}
