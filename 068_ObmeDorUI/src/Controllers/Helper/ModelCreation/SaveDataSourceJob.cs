/*
 * Saves or creates the wizard's data source resource inside a scope from the thread web context.
 * InitializeEmptyModelJobFactory uses it as the model initialisation job when the wizard has no
 * solution.
 */
using System.Threading;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core;

using SerilogLogger = Serilog.ILogger;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public class SaveDataSourceJob : Job, IInitializeNewlyCreatedModelJob
    {
        private readonly IResourceRepository _resourceRepository;
        private readonly ModelWizardResource _modelWizardResource;
        private readonly IThreadWebContext _context;

        public SaveDataSourceJob(IResourceRepository resourceRepository,
            ModelWizardResource modelWizardResource,
            IThreadWebContext context)
        {
            _resourceRepository = resourceRepository;
            _modelWizardResource = modelWizardResource;
            _context = context;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.RunParentsThenThrow;

        protected override void PerformAction(SerilogLogger logger, CancellationToken cancellationToken)
        {
            using (_context.Context())
            {
                // Nothing is caught here, so a repository failure propagates out of PerformAction.
                // The data source's Parent is whatever was assigned earlier; SaveModelJob sets it
                // to the model resource.
                _resourceRepository.SaveOrCreate(_modelWizardResource.DataSourceResource);
            }
        }
    }
}
