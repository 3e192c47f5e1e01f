/*
 * Lists the suppliers a model can pick role members from. The combined user and group supplier
 * always comes first. When enabled, the tabular Entra ID users and groups providers follow, then
 * one adapter for each data source security provider. Suppliers is an iterator, so its checks run
 * again and new adapters are built each time it is enumerated.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core;
using ObmeDor.Core.Security;

namespace ObmeDor.UI.ModelSecurity.RoleMember
{
    [InstancePerDependency]
    public class RoleMemberSupplierProvider : IRoleMemberSupplierProvider
    {
        private readonly IModelSecurityProviders _modelSecurityProviders;
        private readonly IUserAndGroupRoleMemberSupplier _userAndGroupRoleMemberSupplier;
        private readonly ITabularEntraIdUsersProvider _tabularEntraIdUsersProvider;
        private readonly ITabularEntraIdGroupsProvider _tabularEntraIdGroupsProvider;
        private readonly ITabularEntraIdGraphAccessProvider _tabularEntraIdGraphAccessProvider;

        public RoleMemberSupplierProvider(IModelSecurityProviders modelSecurityProviders, IUserAndGroupRoleMemberSupplier userAndGroupRoleMemberSupplier, ITabularEntraIdUsersProvider tabularEntraIdUsersProvider, ITabularEntraIdGroupsProvider tabularEntraIdGroupsProvider, ITabularEntraIdGraphAccessProvider tabularEntraIdGraphAccessProvider)
        {
            _modelSecurityProviders = modelSecurityProviders;
            _userAndGroupRoleMemberSupplier = userAndGroupRoleMemberSupplier;
            _tabularEntraIdUsersProvider = tabularEntraIdUsersProvider;
            _tabularEntraIdGroupsProvider = tabularEntraIdGroupsProvider;
            _tabularEntraIdGraphAccessProvider = tabularEntraIdGraphAccessProvider;
        }

        public IEnumerable<IRoleMemberSupplier> Suppliers()
        {
            yield return _userAndGroupRoleMemberSupplier;

            // The Entra ID providers are offered only when the TabularRowLevelSecurity switch is
            // on and the graph access provider reports both IsAzureAnalysisServices and
            // IsEntraIdDirectoryAccessEnabled. If any check fails they are left out, and the data
            // source suppliers still follow.
            if (ModellerCoreSwitch.TabularRowLevelSecurity.Enabled && _tabularEntraIdGraphAccessProvider.IsAzureAnalysisServices && _tabularEntraIdGraphAccessProvider.IsEntraIdDirectoryAccessEnabled)
            {
                yield return new ModelSecurityProviderAdapter(_tabularEntraIdUsersProvider);
                yield return new ModelSecurityProviderAdapter(_tabularEntraIdGroupsProvider);
            }

            foreach (var ds in _modelSecurityProviders.GetDataSourceSecurityProviders())
            {
                yield return new ModelSecurityProviderAdapter(ds);
            }
        }
    }
}
