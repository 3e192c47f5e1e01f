/*
 * Answers whether the model is warehouse-only by passing the injected model resource to the
 * resource-level judge. InstancePerDependency makes Autofac build a new instance for each
 * resolution, and each one is bound to the model resource resolved with it.
 */
namespace ObmeDor.UI.Processing
{
    using Autofac.AttributeExtensions;
    using ObmeDor.Core.DomainModel;
    using ObmeDor.UI.Resources;

    [InstancePerDependency]
    public class WarehouseOnlyModelJudge : IWarehouseOnlyModelJudge
    {
        private readonly IModelResourceBase _modelResource;
        private readonly IWarehouseOnlyModelResourceJudge _warehouseOnlyModelJudge;

        public WarehouseOnlyModelJudge(IModelResourceBase modelResource, IWarehouseOnlyModelResourceJudge warehouseOnlyModelJudge)
        {
            _modelResource = modelResource;
            _warehouseOnlyModelJudge = warehouseOnlyModelJudge;
        }

        public bool IsWarehouseOnly()
        {
            return _warehouseOnlyModelJudge.IsWarehouseOnly(_modelResource);
        }
    }
}
