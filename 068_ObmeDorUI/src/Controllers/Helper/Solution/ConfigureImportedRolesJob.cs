/*
 * An asynchronous job that sets one enabled flag, decided by the roles judge, on every role listed
 * by the sub-resource properties provider. PerformActionAsync first awaits the judge's decision,
 * then enters the thread web context. Inside that context each role is loaded for write, its
 * IsEnabled flag is set, and it is hydrated into a domain role so the users with access can be
 * refreshed. The role is then saved. Roles are handled one at a time, in the order the provider
 * lists them.
 */
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Security;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Commands;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UI.Solution;
using Pelvazo.Web.Core;
using Serilog;

namespace ObmeDor.UI.Controllers.Helper.Solution;

public class ConfigureImportedRolesJob : AsyncJob
{
    private readonly IShouldEnableRolesJudge shouldEnableRolesJudge;
    private readonly IModelSubResourcePropertiesProvider resourcePropertiesProvider;
    private readonly IUserResourceService resourceService;
    private readonly IResourceRepository repository;
    private readonly IThreadWebContext context;
    private readonly IRoleUsersWithAccessRefresher roleUsersWithAccessRefresher;
    private readonly IModelRoleHydrater modelRoleHydrater;
    private readonly IPipelineReferenceFactory pipelineReferenceFactory;

    public ConfigureImportedRolesJob(IShouldEnableRolesJudge shouldEnableRolesJudge,
                                     IModelSubResourcePropertiesProvider resourcePropertiesProvider,
                                     IUserResourceService resourceService,
                                     IResourceRepository repository,
                                     IThreadWebContext context,
                                     IRoleUsersWithAccessRefresher roleUsersWithAccessRefresher,
                                     IModelRoleHydrater modelRoleHydrater,
                                     IPipelineReferenceFactory pipelineReferenceFactory)
    {
        this.shouldEnableRolesJudge = shouldEnableRolesJudge;
        this.resourcePropertiesProvider = resourcePropertiesProvider;
        this.resourceService = resourceService;
        this.repository = repository;
        this.context = context;
        this.roleUsersWithAccessRefresher = roleUsersWithAccessRefresher;
        this.modelRoleHydrater = modelRoleHydrater;
        this.pipelineReferenceFactory = pipelineReferenceFactory;
    }

    /// <summary>
    /// Reports Fail as the error behaviour, so an exception thrown while updating any role is
    /// treated as a failure of the job.
    /// </summary>
    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
    {
        // The decision is awaited before the context is entered, so only the synchronous role
        // updates run inside the context scope.
        bool enableRoles = await shouldEnableRolesJudge.ShouldEnableRoles(cancellationToken).ConfigureAwait(false);
        // The using covers only the next statement: the context is disposed once
        // EnableDisableRoles returns or throws.
        using (context.Context())
            EnableDisableRoles(enableRoles, cancellationToken);
    }

    private void EnableDisableRoles(bool enableRoles, CancellationToken cancellationToken)
    {
        resourcePropertiesProvider.Roles
            .Select(LoadRole)
            .ForEach(delegate(ModelRoleResource role)
            {
                // The flag is set on the writable resource before hydration, so the hydrated role
                // and the access refresh both see the new enabled state.
                role.Data.IsEnabled = enableRoles;
                IModelRole modelRole = modelRoleHydrater.Hydrate(role, pipelineReferenceFactory);
                roleUsersWithAccessRefresher.Refresh(modelRole, cancellationToken);

                // Saved as a system save with no expected revision, after the access refresh for
                // the same role.
                repository.SystemSave(role, ResourceRevision.NoRevision);
            });
    }

    /// <summary>
    /// Each role is fetched by its id in write mode, so its Data can be changed and saved.
    /// </summary>
    private ModelRoleResource LoadRole(ResourceProperties roleResourceProperties) =>
        resourceService.GetForWrite<ModelRoleResource>(roleResourceProperties.Id);
}
