/*
 * Gathers the calculated members to deploy into the tabular model for the injected model resource.
 * It merges the model's own calculations with the referenced ones and loads them as full
 * resources.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Collections;
using Pelvazo.Query.QueryParts;
using ObmeDor.UI.Resources;
using ObmeDor.Ssas.Tabular;

namespace ObmeDor.UI.ModelServers.Processing
{
    [InstancePerDependency( As = new[] {typeof( ITabularCalculationSource )} )]
    class TabularCalculationSource : ITabularCalculationSource
    {
        private readonly IModelResource _modelResource;
        private readonly IInsecureResourceService _insecureResourceService;

        public TabularCalculationSource( IModelResource modelResource,
            IInsecureResourceService insecureResourceService )
        {
            _modelResource = modelResource;
            _insecureResourceService = insecureResourceService;
        }

        /// <summary>
        /// The model's own calculations (its descendants of that type), then, while referenced calculations are deployed
        /// (the switch ModelReportingCalculationsController lists them under), the ones it references that still exist.
        /// </summary>
        public IReadOnlyList<PelvazoCalculatedMember> GetCalculationsForModel()
        {
            // These are property records only; full resources are loaded later, for both sources
            // together.
            var own = _insecureResourceService.SearchDescendantResourceProperties(_modelResource.Id, ResourceTypeFilter.For<PelvazoCalculatedMember>());
            // A reference whose properties lookup returns null is dropped here, before any
            // resource is loaded.
            var referenced = ModellerCoreSwitch.DeployAccountMappingToTabular.Enabled
                ? _modelResource.ReferencedCalculations.Select(r => _insecureResourceService.GetResourceProperties(r.Id)).NotNull()
                : Enumerable.Empty<ResourceProperties>();
            // Own calculations come first and referenced ones follow. A calculation that is both
            // owned and referenced appears twice, since Concat does not remove duplicates. ToList
            // loads every resource immediately.
            return own.Concat(referenced)
                      .Select(p => _insecureResourceService.GetForRead<PelvazoCalculatedMember>(p.Id))
                      .ToList();
        }
    }
}
