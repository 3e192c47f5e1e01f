/*
 * Backs the model creation wizard's settings screen. Every property reads or writes state held in
 * the shared ModelWizardResource and its model resource, so the view model keeps no settings of
 * its own. The database name follows the model name and location automatically until the user
 * overrides it. "Overridden" is not a stored flag: it is worked out by comparing the stored
 * database name with the generated one.
 */
namespace ObmeDor.UI.Models;

using System;
using System.Diagnostics.CodeAnalysis;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;
using ModelServers;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using Core.DomainModel;
using Pelvazo.Utilities;

[UsedInTypeScript]
public class ModelCreationSettingsViewModel
{
    private readonly ModelWizardResource modelWizardResource;
    private readonly IUserResourceService resourceService;
    private readonly IHasCubeServerJudge hasCubeServerJudge;
    private readonly IModelViewModelFactory modelViewModelFactory;
    private readonly IOrganization organization;
    private readonly IModelDatabaseNameGenerator databaseNameGenerator;

    public ModelCreationSettingsViewModel(
        ModelWizardResource modelWizardResource,
        IUserResourceService resourceService,
        IHasCubeServerJudge hasCubeServerJudge,
        IModelViewModelFactory modelViewModelFactory,
        IOrganization organization,
        IModelDatabaseNameGenerator databaseNameGenerator)
    {
        this.modelWizardResource = modelWizardResource;
        this.resourceService = resourceService;
        this.hasCubeServerJudge = hasCubeServerJudge;
        this.modelViewModelFactory = modelViewModelFactory;
        this.organization = organization;
        this.databaseNameGenerator = databaseNameGenerator;
    }

    /// <summary>
    /// The location setter checks the overridden state before it changes the location. The
    /// generated name depends on the location, so once the location has changed, the stored name
    /// would no longer match and would look overridden.
    /// </summary>
    public Guid? ModelLocationFolderId
    {
        get => modelWizardResource.ModelLocation?.Id;
        set
        {
            // The check has to happen while the old location is still in place.
            var nameIsNotFiddled = OverriddenDatabaseName == null;
            this.modelWizardResource.ModelLocation = value.SafeStruct(v => resourceService.GetForWrite<Folder>(v));
            if (nameIsNotFiddled)
            {
                OverriddenDatabaseName = databaseNameGenerator.DerivedDatabaseName(Name, modelWizardResource.ModelLocation, organization);
            }
        }
    }

    public bool DeployAnalytics
    {
        get => modelWizardResource.DeployAnalytics;
        set => modelWizardResource.DeployAnalytics = value;
    }

    public string Name
    {
        get => ModelViewModel.Name;
        // If the name is not overridden, the database name is regenerated from the new value
        // before the model name is stored. For example, with the name Sales whose stored database
        // name matches the name generated from Sales, renaming to Costs stores the name generated
        // from Costs. The getter then reports null, meaning not overridden, again. If the name
        // were stored first, the old generated name would no longer match, and the new name would
        // seem to be an override.
        set
        {
            if (OverriddenDatabaseName == null)
            {
                OverriddenDatabaseName = databaseNameGenerator.DerivedDatabaseName(value, modelWizardResource.ModelLocation, organization);
            }

            ModelViewModel.Name = value;
        }
    }

    public string? OverriddenDatabaseName
    {
        // Returns null when the stored database name equals the name generated from the current
        // name and location. Otherwise it returns the stored name as the user's override.
        get => Model.Name.Database == databaseNameGenerator.DerivedDatabaseName(Name, modelWizardResource.ModelLocation, organization)
            ? null
            : Model.Name.Database;
        [param: DisallowNull]
        set => Model.Name = Model.Name.CloneAndSet(new DatabaseName(value));
    }

    public char[] SpecialCharacters => ModelDatabaseNameGenerator.InvalidCharsArray;

    public string ModelServerId
    {
        get => ModelViewModel.ModelServerId;
        // Setting a server also sets ForceWarehouseOnly: it becomes true when the judge reports no
        // cube server for the selected server's cube.
        set
        {
            ModelViewModel.ModelServerId = value;
            ForceWarehouseOnly = hasCubeServerJudge.HasCubeServer(this.ModelServerReference.ResourceForRead.Data.Cube) is false;
        }
    }

    public string ModelServerName => ModelViewModel.ModelServerName;

    public Guid PersonalFolderId => this.organization.PersonalFoldersId;

    public bool ForceWarehouseOnly
    {
        get => ModelViewModel.ForceWarehouseOnly;
        set => ModelViewModel.ForceWarehouseOnly = value;
    }

    /// <summary>
    /// Goes through the factory on every access. Changes made through it land on the wizard's model
    /// resource.
    /// </summary>
    private ModelViewModel ModelViewModel => this.modelViewModelFactory.Create(this.modelWizardResource.ModelResource);

    private IModelState Model => this.modelWizardResource.ModelResource.Data;

    private ResourceReference<ModellerResource<IModelServer>>? ModelServerReference =>
        this.modelWizardResource.ModelResource.ModelServerResourceReference;

    /// <summary>
    /// Falls back to the enum's default when there is no server reference or no readable resource.
    /// </summary>
    public StorageEngine StorageEngine => ModelServerReference?.ResourceForRead?.Data.Cube.StorageEngine ?? default;
}
