/*
 * Registers what is tied to one user for a scope: a user provider fixed to the given user, that
 * user's profile when there is one, organization-scoped profile and profile options, activity
 * logging and unauthorized-message helpers, and seven client object builders. Registrations that
 * need a profile return null objects when the user has none, so they resolve either way.
 */
using Pelvazo.ActivityLogging;
using GarmeFen.Core.Security;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Scripts;
using GarmeFen.Portal.ActivityLogging;
using GarmeFen.Portal.Filters.Attributes;
using GarmeFen.Portal.Helpers.Authentication;
using GarmeFen.Portal.Models;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Modules
{
    public class UserModule : Module
    {
        public UserModule(User user)
        {
            _user = user;
        }

        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterInstance(new SpecifiedUserProvider(_user)).As<IUserProvider>();
            // The profile is registered only when present; the lambdas below read _user.Profile
            // directly instead of resolving it.
            if (_user.HasProfile)
            {
                builder.RegisterInstance(_user.Profile);
            }
            builder.Register(c =>
                                     {
                                         // With no profile the Null object is returned and
                                         // IOrganization is never resolved.
                                         if(!_user.HasProfile)
                                         {
                                             return OrganizationProfile.Null;
                                         }

                                         // Combines the profile with the IOrganization resolved in
                                         // the current scope.
                                         IOrganizationScopedProfile profile = new OrganizationScopedProfile(_user.Profile, c.Resolve<IOrganization>());
                                         return profile;
                                     }
                ).As<IOrganizationScopedProfile>();
            builder.Register(c =>
            {
                if (!_user.HasProfile)
                {
                    return ProfileOptions.Null;
                }

                // Options are keyed by the Id of the resolved IOrganization.
                IProfileOptions options = new ProfileOptions(_user.Profile, c.Resolve<IOrganization>().Id);
                return options;
            }).As<IProfileOptions>();

            builder.RegisterType<ActivityLogUserSetter>().As<IActivityLogInfoSetter>();
            builder.RegisterType<UnauthorizedUserMessageBuilder>().As<IUnauthorizedUserMessageBuilder>();

            // All seven builders below are registered under the same IClientObjectBuilder service.
            builder.RegisterType<LicensedFeaturesClientObjectBuilder>().As<IClientObjectBuilder>();
            builder.RegisterType<ResourceTypePermissionsClientObjectBuilder>().As<IClientObjectBuilder>();
            builder.RegisterType<ConsumerVariablesClientObjectBuilder>().As<IClientObjectBuilder>();        
            builder.RegisterType<OrganizationPermissionsClientObjectBuilder>().As<IClientObjectBuilder>();
            builder.RegisterType<GlobalPermissionsClientObjectBuilder>().As<IClientObjectBuilder>();
            builder.RegisterType<TenantPermissionsClientObjectBuilder>().As<IClientObjectBuilder>();
            builder.RegisterType<ResourceDesignPermissionsClientObjectBuilder>().As<IClientObjectBuilder>();
        }

        /// <summary>
        /// Set once by the constructor; Load and the registered lambdas read it whenever they run.
        /// </summary>
        private readonly User _user;
    }
}
