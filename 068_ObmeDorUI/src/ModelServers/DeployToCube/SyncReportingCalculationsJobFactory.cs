/*
 * Builds the job that syncs reporting calculations. Each call to Create composes three jobs: one
 * deploys user calculations, one syncs system calculations and one clears user calculations. All
 * three are passed with the model to the sync job. The factory keeps no state beyond the services
 * it was given, and it hands those on unchanged.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Resources;
using GarmeFen.Resources.DataSources;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.ModelServers.DeployToCube
{
    /// <summary>
    /// Registered per dependency, so each consumer that resolves it gets its own factory instance.
    /// </summary>
    [InstancePerDependency]
    public class SyncReportingCalculationsJobFactory : ISyncReportingCalculationsJobFactory
    {
        private readonly IReadOnlyModel _model;
        private readonly ICanDeployReportingCalculations _canDeployReportingCalculations;
        private readonly IDeployToCubeValidator _deployToCubeValidator;
        private readonly IAvailableReportingCalculations _availableReportingCalculations;
        private readonly IThreadWebContext _webContext;
        private readonly IModelResource _modelResource;
        private readonly IResourceReferenceProvider _resourceReferenceProvider;
        private readonly IResourceAncestryService _resourceAncestryService;

        public SyncReportingCalculationsJobFactory( IReadOnlyModel model,
            ICanDeployReportingCalculations canDeployReportingCalculations,
            IDeployToCubeValidator deployToCubeValidator,
            IAvailableReportingCalculations availableReportingCalculations, IThreadWebContext webContext,
            IModelResource modelResource, IResourceReferenceProvider resourceReferenceProvider,
            IResourceAncestryService resourceAncestryService )
        {
            _model = model;
            _canDeployReportingCalculations = canDeployReportingCalculations;
            _deployToCubeValidator = deployToCubeValidator;
            _availableReportingCalculations = availableReportingCalculations;
            _webContext = webContext;
            _modelResource = modelResource;
            _resourceReferenceProvider = resourceReferenceProvider;
            _resourceAncestryService = resourceAncestryService;
        }

        /// <summary>
        /// Each call returns new job objects that share the injected services. Only the deploy job
        /// receives the validator, the model resource and the reference and ancestry services. The
        /// system sync job gets the permission check, the available calculations and the web
        /// context, and the clear job gets only the permission check.
        /// </summary>
        public ISyncReportingCalculationsJob Create() =>
            new SyncReportingCalculationsJob(
                new DeployUserReportingCalculationsJob( _canDeployReportingCalculations, _deployToCubeValidator,
                    _availableReportingCalculations, _webContext, _modelResource, _resourceReferenceProvider,
                    _resourceAncestryService ),
                new SyncSystemReportingCalculationsJob( _canDeployReportingCalculations,
                    _availableReportingCalculations, _webContext ),
                new ClearUserReportingCalculationsJob( _canDeployReportingCalculations ),
                _model );
    }
}
