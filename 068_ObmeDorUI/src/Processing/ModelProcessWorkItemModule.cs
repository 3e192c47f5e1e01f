/*
 * Sets up the dependency container for one background model processing work item. It first finds
 * the organization that owns the item's model, then registers that organization, the task id, the
 * item, logging and the run-as user. The culture provider depends on the user: it uses the
 * preferred cultures from a profile's options for that organization, otherwise the default culture
 * set.
 */
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Logging;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core.Localization;

namespace ObmeDor.UI.Processing;

public class ModelProcessWorkItemModule(IResourceOrganizationResolver organizationResolver, IInsecureResourceService insecureResourceService, IPreferredCulturePicker culturePicker) : IWorkItemModule<ModelProcessWorkItem>
{
    public void Configure(ContainerBuilder builder, ModelProcessWorkItem item)
    {
        // Resolved first because both the organization source and the profile culture lookup need
        // it.
        var org = GetOrganization(item);
        // SingleInstance gives one shared renderer per container built from this builder.
        builder.RegisterType<TaskLogEventRenderer>().As<ITaskLogEventRenderer>().SingleInstance();
        builder.RegisterInstance(new SpecifiedOrganizationSource(org)).As<IOrganizationSource>();
        builder.RegisterInstance(item.TaskId).As<TaskId>();
        builder.RegisterInstance(item).As<ModelProcessWorkItem>();
        builder.RegisterType<ModelProcessingLoggerFactory>().As<IModelProcessingLoggerFactory>();
        // RunAs is registered as given, even when it is null.
        builder.RegisterInstance(new SpecifiedUserProvider(item.RunAs)).As<IUserProvider>();
        // The comparison with true sends a null RunAs to the default culture branch, like a user
        // without a profile.
        if (item.RunAs?.HasProfile == true)
        {
            builder.RegisterInstance(item.RunAs.Profile).As<Profile>();
            // Profile options are read for this organization's id, so the same user can get
            // different cultures in different organizations.
            builder.RegisterInstance(new SpecificCultureProvider(culturePicker.PreferredCultures(item.RunAs.Profile.GetOptions(org.TypedId)))).As<ICultureProvider>();
        }
        else
        {
            builder.RegisterInstance(new SpecificCultureProvider(CultureSet.Default)).As<ICultureProvider>();
        }
    }

    private Organization GetOrganization(ModelProcessWorkItem item)
    {
        // Looks up the model's resource properties by the item's model id, which the resolver maps
        // to an organization.
        var resource = insecureResourceService.GetResourceProperties(item.ModelId);
        return organizationResolver.Organization(resource);
    }
}
