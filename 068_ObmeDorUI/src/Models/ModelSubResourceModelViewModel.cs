/*
 * Exposes a read-only view of a model resource and its model for the UI, implementing the same
 * IModelViewModel contract as ModelViewModel. Every property is computed again on each read from
 * the injected objects, so it reflects later changes to them. Warehouse-only status and the
 * simple-view restriction are left to the judge and the solution access.
 */
namespace ObmeDor.UI.Models
{
    using System;
    using Pelvazo.Attributes;
    using GarmeFen.Core.Resources.DataSources;
    using GarmeFen.Core.Security;
    using ObmeDor.Core.DomainModel;
    using ObmeDor.UI.Controllers.SolutionUpgrade;
    using ObmeDor.UI.Processing;
    using ObmeDor.UI.Resources;

    [UsedInTypeScript]
    public class ModelSubResourceModelViewModel : IModelViewModel
    {
        public ModelSubResourceModelViewModel(IModelResource modelResource,
                                              IReadOnlyModel model,
                                              IWarehouseOnlyModelResourceJudge warehouseOnlyModelJudge,
                                              IReadOnlySolutionAccess solutionAccess,
                                              IUserProvider user)
        {
            this.modelResource = modelResource;
            this.model = model;
            this.warehouseOnlyModelJudge = warehouseOnlyModelJudge;
            this.solutionAccess = solutionAccess;
            this.user = user;
        }

        private IModelResource modelResource;
        private IReadOnlyModel model;
        private IWarehouseOnlyModelResourceJudge warehouseOnlyModelJudge;
        private IReadOnlySolutionAccess solutionAccess;
        private IUserProvider user;
        public Guid ResourceId => modelResource.Id;
        public Guid? ModelServerId => modelResource.ModelServerId;
        /// <summary>
        /// The null-conditional chain returns null when the resource has no server reference or no
        /// readable resource, while Data and Cube are dereferenced without a check.
        /// </summary>
        public StorageEngine? StorageEngine => modelResource.ModelServerResourceReference?.ResourceForRead?.Data.Cube.StorageEngine;
        public SemanticLayerType SemanticLayerType => modelResource.Data.SemanticLayerType;
        public bool OptimizeForWarehouse => model.OptimizeForWarehouseReporting;
        public bool WarehouseOnly => warehouseOnlyModelJudge.IsWarehouseOnly(modelResource);
        public string? TimeZoneId => model.TimeZoneId;
        public bool MeasuresHaveNamePriorityInTabular => model.MeasuresHaveNamePriorityInTabular;
        /// <summary>
        /// The result depends on both the resource's properties and whichever user the provider
        /// returns at read time.
        /// </summary>
        public bool ShowSimpleModelView => solutionAccess.ModelRestrictedToSimpleModelView(modelResource.Properties, user.User);
    }
}
