using System.Linq;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    /// <summary>
    /// Configures the resources a solution import put into a new solution folder (ISolutionImportResourceInitializer,
    /// written from its caller and neighbours). An upgrade carries the existing model's owners over
    /// (SolutionUpgrade.CopyModelState) and ModelImporter already maps the cube connections, so what a new import lacks
    /// is its models' default owners: each model under the folder gets the partners as owners
    /// (IDefaultModelOwnerPopulator, as the create-model wizard does) and is saved when any was added.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ISolutionImportResourceInitializer) })]
    public class SolutionImportResourceInitializer : ISolutionImportResourceInitializer
    {
        private readonly IInsecureResourceService _insecureResourceService;
        private readonly IDefaultModelOwnerPopulator _defaultModelOwnerPopulator;
        private readonly ISystemResourceRepository _resourceRepository;
        private readonly ILogger _logger;

        public SolutionImportResourceInitializer(IInsecureResourceService insecureResourceService, IDefaultModelOwnerPopulator defaultModelOwnerPopulator,
            ISystemResourceRepository resourceRepository, ILogger logger)
        {
            _insecureResourceService = insecureResourceService;
            _defaultModelOwnerPopulator = defaultModelOwnerPopulator;
            _resourceRepository = resourceRepository;
            _logger = logger;
        }

        public Task ConfigureImportedResources(Folder folder, OrganizationId organizationId)
        {
            var models = _insecureResourceService.SearchDescendantResources(folder.Id, ResourceTypeFilter.For<ModelResource>()).OfType<ModelResource>().ToList();
            foreach (var model in models.Where(_defaultModelOwnerPopulator.AddPartners))
            {
                _logger.ForContext("OrganizationId", organizationId).Debug("Added the default model owners to the imported model {ModelId}", model.Id);
                _resourceRepository.SystemSave(model);
            }
            return Task.CompletedTask;
        }
    }
}
