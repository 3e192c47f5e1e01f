/*
 * Reads the optimize-for-warehouse-reporting setting from the model resource on each access. So it
 * gives the current value rather than one captured when the instance was built.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Helper
{
    [InstancePerDependency]
    public class OptimizeForWarehouseReportingProvider : IOptimizeForWarehouseReportingProvider
    {
        private readonly IModelResourceProvider modelResourceProvider;

        public OptimizeForWarehouseReportingProvider(IModelResourceProvider modelResourceProvider)
        {
            this.modelResourceProvider = modelResourceProvider;
        }
        public Core.DomainModel.OptimizeForWarehouse OptimizeForWarehouseReporting => modelResourceProvider!.FindModelResource().Data.OptimizeForWarehouseReporting;
    }
}
