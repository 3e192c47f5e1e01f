/*
 * Sets up the container for model roles. Load exposes the role's state and a hydrated IModelRole,
 * both read from a ModelRoleResource at resolve time, plus a clear-sensitive-info handler keyed by
 * that resource type. ConfigureForView adds the role view, its rule set and background validation,
 * the model module, the member search cache, and role and cube-member helpers.
 */
using GarmeFen.Core.Resources;
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Security;
using ObmeDor.UI.Commands;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Models;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UI.Resources.Repository;
using ObmeDor.UI.Resources.Validation;
using ObmeDor.UI.Resources.View;
using ObmeDor.UI.Validation;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Modules
{
    public class ModelRoleModule : Module, IViewModule
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.Register(c => c.Resolve<ModelRoleResource>().Data).As<IModelRoleState>();

            // The role is hydrated from the resource together with the pipeline reference factory
            // that is in scope.
            builder.Register(c => c.Resolve<IModelRoleHydrater>().Hydrate(c.Resolve<ModelRoleResource>(), c.Resolve<IPipelineReferenceFactory>())).As<IModelRole>();

            builder.RegisterType<ResourceClearSensitiveInfoHandlerProxy<ModelRoleResource>>().Keyed<IResourceClearSensitiveInfoHandler>(typeof(ModelRoleResource));
        }
        
        public void ConfigureForView(ContainerBuilder builder)
        {
            builder.RegisterType<ModelRoleResourceView>().As<IResourceViewInfo>();

            builder.RegisterResourceRuleSet<ModelRoleResourceRuleSet>();
            builder.RegisterType<ModelRoleBackgroundValidationModule>().As<IBackgroundValidationModule>();

            builder.RegisterModule<ModelModule>();

            // The cache is read from the resolved ModelRoleResourceViewState each time it is
            // requested, not created by this registration.
            builder.Register(c => c.Resolve<ModelRoleResourceViewState>().RoleMemberSearchResultCache).As<IRoleMemberSearchResultCache>();

            builder.RegisterType<ModuleViewModelFactory>().As<IModelModuleInfoViewModelFactory>();
            builder.RegisterType<ModelSubResourceModelViewModel>().As<IModelViewModel>();

            // Callers asking for IModelRolesProvider get RoleModelRolesProvider wrapped around
            // ModelRolesProvider.
            builder.RegisterDecorated<IModelRolesProvider>(typeof(Helper.ModelRolesProvider),typeof(Helper.RoleModelRolesProvider)).As<IModelRolesProvider>();

            // Resolves dropped cube members into the role's dimension permissions (ModelRoleCubeMemberResolutionController, RoleDimensionAddMembersCommand).
            builder.RegisterType<Helper.ModelRoleCubeMemberResolverFactory>().As<IModelRoleCubeMemberResolverFactory>();
        }
    }
}
