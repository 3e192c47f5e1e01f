using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using Pelvazo.Query.QueryParts;
using ObmeDor.UI.Resources;
using ObmeDor.Ssas.Tabular;

namespace ObmeDor.UI.ModelServers.Processing
{
    /// <summary>
    /// A new instance per resolution, holding the scoped model resource and the resource service.
    /// </summary>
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
    }
}
