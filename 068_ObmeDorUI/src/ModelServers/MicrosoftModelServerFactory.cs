/*
 * Supplies the default model server resource type, and creates a default resource of that type for
 * the injected organization-scoped user profile.
 */
using System;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.ModelServers
{
    /// <summary>
    /// Create a default MicrosoftModelServerResource
    /// </summary>
    public class MicrosoftModelServerFactory : IModelServerFactory
    {
        private readonly IOrganizationScopedProfile _userProfile;

        public MicrosoftModelServerFactory( IOrganizationScopedProfile userProfile )
        {
            _userProfile = userProfile;
        }

        public Type DefaultModelServerType => typeof(MicrosoftModelServerResource);
        /// <summary>
        /// Uses the type from DefaultModelServerType, so changing that property changes what gets
        /// created.
        /// </summary>
        public Resource CreateDefault() => Resource.CreateDefault( DefaultModelServerType, _userProfile );
    }
}
