/*
 * The factory maps every resource properties entry to a model role summary. The mapping is lazy,
 * so nothing is built until the result is enumerated. Each summary keeps its properties and reads
 * every value from them on each access.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Models.Security
{
    public class ModelRoleSummaryViewModelsFactory : IModelRoleSummaryViewModelsFactory
    {
        public IEnumerable<ModelRoleSummaryViewModel> Create(IReadOnlyList<ResourceProperties> resourceProperties)
        {
            return resourceProperties.Select(p => new ModelRoleSummaryViewModel(p));
        }
    }

    public class ModelRoleSummaryViewModel
    {
        private readonly ResourceProperties _modelRoleProperties;

        public ModelRoleSummaryViewModel(ResourceProperties modelRoleProperties)
        {
            _modelRoleProperties = modelRoleProperties;
        }

        public string Description => _modelRoleProperties.Description.DefaultCultureValue;
        public System.Guid ResourceId => _modelRoleProperties.Id;
        public string Name => _modelRoleProperties.Name.DefaultCultureValue;
        /// <summary>
        /// Id and IsEnabled each repeat the extended-property lookup on every read. Id is the
        /// domain id, distinct from ResourceId.
        /// </summary>
        public System.Guid Id => _modelRoleProperties.ExtendedProperties.OfTypeOrDefault<ModelRoleResourceProperties>().DomainId;
        public bool IsEnabled => _modelRoleProperties.ExtendedProperties.OfTypeOrDefault<ModelRoleResourceProperties>().IsEnabled;
    }
}
