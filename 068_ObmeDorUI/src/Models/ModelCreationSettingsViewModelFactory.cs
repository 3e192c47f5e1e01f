/*
 * Creates settings view models for the model wizard. It holds one set of injected services,
 * including a single ModelWizardResource, and passes all of them to every view model it builds.
 */
namespace ObmeDor.UI.Models;

using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.Core.DomainModel;
using UI.Resources;
using ModelServers;

public class ModelCreationSettingsViewModelFactory : IModelCreationSettingsViewModelFactory
{
    private readonly ModelWizardResource modelWizardResource;
    private readonly IUserResourceService resourceService;
    private readonly IModelViewModelFactory modelViewModelFactory;
    private readonly IHasCubeServerJudge hasCubeServerJudge;
    private readonly IOrganization organization;
    private readonly IModelDatabaseNameGenerator databaseNameGenerator;

    public ModelCreationSettingsViewModelFactory(
        ModelWizardResource modelWizardResource,
        IUserResourceService resourceService,
        IModelViewModelFactory modelViewModelFactory,
        IHasCubeServerJudge hasCubeServerJudge,
        IOrganization organization,
        IModelDatabaseNameGenerator databaseNameGenerator)
    {
        this.modelWizardResource = modelWizardResource;
        this.resourceService = resourceService;
        this.modelViewModelFactory = modelViewModelFactory;
        this.hasCubeServerJudge = hasCubeServerJudge;
        this.organization = organization;
        this.databaseNameGenerator = databaseNameGenerator;
    }

    /// <summary>
    /// Each call returns a new view model, but all of them share the same wizard resource, so they
    /// read and edit the same wizard state. The arguments follow the view model constructor's
    /// order, in which the cube server judge and the model view model factory appear in the
    /// opposite order from this class's constructor.
    /// </summary>
    public ModelCreationSettingsViewModel CreateModelCreationSettingsViewModel() =>
        new(
            modelWizardResource,
            resourceService,
            hasCubeServerJudge,
            modelViewModelFactory,
            organization,
            databaseNameGenerator);
}
