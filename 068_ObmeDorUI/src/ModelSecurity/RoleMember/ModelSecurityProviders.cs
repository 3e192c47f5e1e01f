using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core;
using ObmeDor.Core.Security;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Security;

namespace ObmeDor.UI.ModelSecurity.RoleMember
{
    /// <summary>
    /// The role member providers of a model, as the suppliers offer them (UserAndGroupRoleMemberSupplier,
    /// RoleMemberSupplierProvider): the portal's groups and users; the directory's groups and users on licences that
    /// allow them; the Entra ID users and groups when the tabular row-level security switch is on, the target is
    /// Azure Analysis Services and directory access is enabled. A role member's provider is found by its id; an id no
    /// provider has gives null.
    /// No connector in this tree supplies role members (the data-source process API has no member search), so there
    /// are no data source providers.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(IModelSecurityProviders) })]
    public class ModelSecurityProviders : IModelSecurityProviders
    {
        private readonly IPelvazoGroupsProvider _groupsProvider;
        private readonly IPelvazoUsersSecurityProvider _usersProvider;
        private readonly IActiveDirectoryGroupProvider _activeDirectoryGroupProvider;
        private readonly IActiveDirectoryUserProvider _activeDirectoryUserProvider;
        private readonly ITabularEntraIdUsersProvider _tabularEntraIdUsersProvider;
        private readonly ITabularEntraIdGroupsProvider _tabularEntraIdGroupsProvider;
        private readonly ITabularEntraIdGraphAccessProvider _tabularEntraIdGraphAccessProvider;
        private readonly ILicenseTypeProvider _licenseTypeProvider;
        private readonly IModelResource _modelResource;

        public ModelSecurityProviders(IPelvazoGroupsProvider groupsProvider, IPelvazoUsersSecurityProvider usersProvider,
            IActiveDirectoryGroupProvider activeDirectoryGroupProvider, IActiveDirectoryUserProvider activeDirectoryUserProvider,
            ITabularEntraIdUsersProvider tabularEntraIdUsersProvider, ITabularEntraIdGroupsProvider tabularEntraIdGroupsProvider,
            ITabularEntraIdGraphAccessProvider tabularEntraIdGraphAccessProvider, ILicenseTypeProvider licenseTypeProvider, IModelResource modelResource)
        {
            _groupsProvider = groupsProvider;
            _usersProvider = usersProvider;
            _activeDirectoryGroupProvider = activeDirectoryGroupProvider;
            _activeDirectoryUserProvider = activeDirectoryUserProvider;
            _tabularEntraIdUsersProvider = tabularEntraIdUsersProvider;
            _tabularEntraIdGroupsProvider = tabularEntraIdGroupsProvider;
            _tabularEntraIdGraphAccessProvider = tabularEntraIdGraphAccessProvider;
            _licenseTypeProvider = licenseTypeProvider;
            _modelResource = modelResource;
        }

        public IEnumerable<IRoleMemberProvider> GetSecurityProviders()
        {
            yield return new UserAndGroupRoleMemberSupplier.GroupsProviderWrapper(_groupsProvider, _modelResource);
            yield return new UserAndGroupRoleMemberSupplier.UsersProviderWrapper(_usersProvider, _modelResource);

            if (!_licenseTypeProvider.IsBasicPlan() && !_licenseTypeProvider.IsFreeTrial())
            {
                yield return _activeDirectoryGroupProvider;
                yield return _activeDirectoryUserProvider;
            }

            if (ModellerCoreSwitch.TabularRowLevelSecurity.Enabled && _tabularEntraIdGraphAccessProvider.IsAzureAnalysisServices && _tabularEntraIdGraphAccessProvider.IsEntraIdDirectoryAccessEnabled)
            {
                yield return _tabularEntraIdUsersProvider;
                yield return _tabularEntraIdGroupsProvider;
            }

            foreach (var provider in GetDataSourceSecurityProviders())
                yield return provider;
        }

        public IEnumerable<IRoleMemberProvider> GetDataSourceSecurityProviders()
        {
            return Enumerable.Empty<IRoleMemberProvider>();
        }

        public IRoleMemberProvider GetSecurityProvider(ProviderId providerId)
        {
            return GetSecurityProviders().FirstOrDefault(p => Equals(p.Id, providerId));
        }
    }
}
