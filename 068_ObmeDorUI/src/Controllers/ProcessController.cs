/*
 * Starts model processing runs on behalf of the signed-in user and answers related queries. Each
 * starting action builds a process configuration from the model's options, wraps it in a work item
 * marked as a manual trigger with the user's name, and hands it to the enqueuer under the model's
 * default-culture name. Process and PublishRoles carry a write lock and may save the resource
 * first. StartConfiguredProcess picks a stored configuration by id and adds email settings.
 * CalculatePublishableChanges and HasPublishedModel only report state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Models;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Resources;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;
using static Pelvazo.Collections.CollectionExtensions;
using static ObmeDor.UI.Localization.ModelText;

namespace ObmeDor.UI.Controllers;

[Lock(LockType.Read)]
[ResourceController]
[TypeScriptService]
public class ProcessController: Controller
{
    /// <summary>
    /// The resource being edited; its UnsavedChanges flag decides whether Process saves it and
    /// whether CalculatePublishableChanges reports its id.
    /// </summary>
    Resource resource;
    readonly IResourceRepository repository;
    readonly IUserProvider userProvider;
    readonly IModelProcessEnqueuer enqueuer;
    readonly IModelResource modelResource;
    readonly IModelProcessWorkItemFactory modelProcessWorkItemFactory;
    readonly IPublishedModelResourceProvider publishedModelResourceProvider;
    readonly IPublishableChangesViewModelFactory publishableChangesViewModelFactory;
    readonly IScheduledProcessConfigurationFactory scheduledProcessConfigurationFactory;
    readonly IPublishRolesProcessConfigurationFactory publishRolesProcessConfigurationFactory;
    readonly IAdHocProcessConfigurationFactory adHocProcessConfigurationFactory;

    public ProcessController(Resource resource, IResourceRepository repository, IUserProvider user,
        IModelProcessEnqueuer enqueuer, IModelResource modelResource, IModelProcessWorkItemFactory modelProcessWorkItemFactory,
        IPublishedModelResourceProvider publishedModelResourceProvider, IPublishableChangesViewModelFactory publishableChangesViewModelFactory,
        IScheduledProcessConfigurationFactory scheduledProcessConfigurationFactory, IPublishRolesProcessConfigurationFactory publishRolesProcessConfigurationFactory,
        IAdHocProcessConfigurationFactory adHocProcessConfigurationFactory)
    {
        this.resource = resource;
        this.repository = repository;
        userProvider = user;
        this.enqueuer = enqueuer;
        this.modelResource = modelResource;
        this.modelProcessWorkItemFactory = modelProcessWorkItemFactory;
        this.publishedModelResourceProvider = publishedModelResourceProvider;
        this.publishableChangesViewModelFactory = publishableChangesViewModelFactory;
        this.scheduledProcessConfigurationFactory = scheduledProcessConfigurationFactory;
        this.publishRolesProcessConfigurationFactory = publishRolesProcessConfigurationFactory;
        this.adHocProcessConfigurationFactory = adHocProcessConfigurationFactory;
    }

    [Lock(LockType.Write)]
    public void Process(AdHocProcessOptionsViewModel optionsViewModel)
    {
        // The save happens only for a publishing run with pending edits, so those edits are stored
        // before the work item is queued; a non-publishing run or an already saved resource skips
        // it.
        if(optionsViewModel.Publish && resource.UnsavedChanges)
        {
            repository.SaveOrCreate(resource);
        }

        var configuration = adHocProcessConfigurationFactory.CreateAdHocProcessConfiguration(optionsViewModel, modelResource.Data.ProcessOptions);
        var item = CreateUserActionWorkItem(configuration);
        enqueuer.Enqueue(item, modelResource.Name.DefaultCultureValue);
    }

    [Lock(LockType.Write)]
    public void PublishRoles()
    {
        // Unlike Process, this saves the resource every time, whether or not it has unsaved
        // changes.
        repository.SaveOrCreate(resource);
        var configuration = publishRolesProcessConfigurationFactory.Create(modelResource.Data.ProcessOptions);
        var item = CreateUserActionWorkItem(configuration);
        enqueuer.Enqueue(item, modelResource.Name.DefaultCultureValue);
    }

    ModelProcessWorkItem CreateUserActionWorkItem(ModelProcessConfiguration processConfiguration)
    {
        // The trigger text is filled with the current user's name and recorded as a manual trigger
        // on the work item.
        var triggerInfoMessage = TriggerText_ManualProcess.FormatWith(userProvider.User.Name);

        return modelProcessWorkItemFactory.CreateModelProcessWorkItem(modelResource.Id, processConfiguration, userProvider.User, TriggerInfo.Manual(triggerInfoMessage));
    }

    public void StartConfiguredProcess(Guid processId)
    {
        // Single throws when no stored configuration has this id, and also when more than one
        // does.
        var processConfiguration = modelResource.Data.ProcessConfigurations.Single(p=>p.Id==processId);
        
        var triggerInfoMessage = TriggerText_ManualProcessConfiguration.FormatWith(processConfiguration.Name, userProvider.User.Name);

        // The stored options are turned into a scheduled-style configuration, but the trigger is
        // still recorded as manual, with the configuration's name and the user's name in its text.
        var item = modelProcessWorkItemFactory.CreateModelProcessWorkItem(modelResource.Id, scheduledProcessConfigurationFactory.CreateScheduledProcessConfiguration(processConfiguration.Options, modelResource), userProvider.User, TriggerInfo.Manual(triggerInfoMessage));
        item.ProcessConfigurationId = processConfiguration.Id;
        item.EmailOn = processConfiguration.SendEmail;
        // ToList copies the owners into a new list, so the work item holds its own list of email
        // recipients.
        item.EmailTo = modelResource.ModelOwners.ToList();
        enqueuer.Enqueue(item, modelResource.Name.DefaultCultureValue);
    }

    public JsonNetResult<PublishableChangesViewModel> CalculatePublishableChanges()
    {
        // Only this resource is considered: its id when it has unsaved changes, otherwise an empty
        // set.
        var unsavedResourceIds = resource.UnsavedChanges ? resource.Id.ToEnumerable() : Array.Empty<Guid>();
        return JsonNetResult.Create<PublishableChangesViewModel>(publishableChangesViewModelFactory.PublishableChanges(unsavedResourceIds));
    }

    public JsonNetResult<bool> HasPublishedModel()
    {
        // True whenever the provider returns any published model resource, false when it returns
        // null.
        return JsonNetResult.Create<bool>(publishedModelResourceProvider.GetPublishedModelResource() != null);
    }
}
