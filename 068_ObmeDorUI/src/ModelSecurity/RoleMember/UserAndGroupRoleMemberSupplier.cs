/*
 * Combines several member providers behind one virtual supplier with a fixed id. SecurityProviders
 * yields the groups and users providers, wrapped so they are bound to the model resource. It adds
 * the active directory group and user providers unless the license is a basic plan or a free
 * trial. Search queries these providers concurrently and merges their results, and ProviderIds
 * reports their ids, so both follow the license check as it stands when they are enumerated.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.Security;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Security;
using Pelvazo.Threading.Tasks;
using ProviderId = ObmeDor.Core.Security.ProviderId;

namespace ObmeDor.UI.ModelSecurity.RoleMember
{
    /// <summary>
    /// A new instance is created for each dependency that asks for it.
    /// </summary>
    [InstancePerDependency]
    public class UserAndGroupRoleMemberSupplier : IUserAndGroupRoleMemberSupplier
    {
        private readonly IPelvazoGroupsProvider _groupsProvider;
        private readonly IPelvazoUsersSecurityProvider _usersProvider;
        private readonly IActiveDirectoryGroupProvider _activeDirectoryGroupProvider;
        private readonly IActiveDirectoryUserProvider _activeDirectoryUserProvider;
        private readonly ILicenseTypeProvider _licenseTypeProvider;
        private readonly IModelResource _modelResource;
        private readonly ILogger _logger;

        public UserAndGroupRoleMemberSupplier(IPelvazoGroupsProvider groupsProvider, IPelvazoUsersSecurityProvider usersProvider, IActiveDirectoryGroupProvider activeDirectoryGroupProvider, IActiveDirectoryUserProvider activeDirectoryUserProvider, ILicenseTypeProvider licenseTypeProvider, IModelResource modelResource, ILogger logger)
        {
            _groupsProvider = groupsProvider;
            _usersProvider = usersProvider;
            _activeDirectoryGroupProvider = activeDirectoryGroupProvider;
            _activeDirectoryUserProvider = activeDirectoryUserProvider;
            _licenseTypeProvider = licenseTypeProvider;
            _modelResource = modelResource;
            _logger = logger;
        }

        public string Name => RoleText.PelvazoGroupsAndUsersProvider;

        public VirtualProviderId Id => new("All Users and Groups 3A319A2F-C518-4DD8-9E5A-0072D22B6A9E");

        /// <summary>
        /// The license check runs again each time this sequence is enumerated.
        /// </summary>
        public IEnumerable<ProviderId> ProviderIds => SecurityProviders().Select(p => p.Id);

        public async Task<IEnumerable<IModelSecuritySearchResult>> Search(string query, CancellationToken cancellationToken)
        {
            // A provider that throws is logged as a warning and contributes no results, so one
            // failing provider does not fail the whole search. Every Exception is caught, so a
            // cancellation raised inside a provider is also logged and turned into an empty result
            // instead of propagating.
            return (await Task.WhenAll(SecurityProviders().Select(async p =>
            {
                try
                {
                    // Results are tagged with the real provider's id and with this supplier's
                    // virtual id.
                    return (await p.Search(query, cancellationToken).ConfigureAwait(false)).Select(m => new ModelSecuritySearchResult(m, p.Id, Id));
                }
                catch (Exception exception)
                {
                    _logger.Warning(exception, "Failed to search role members from provider {Provider}", p.Name);
                    return Enumerable.Empty<IModelSecuritySearchResult>();
                }
            })).ConfigureAwait(false)).Flatten();
        }

        private IEnumerable<IRoleMemberProvider> SecurityProviders()
        {
            yield return new GroupsProviderWrapper(_groupsProvider, _modelResource);
            yield return new UsersProviderWrapper(_usersProvider, _modelResource);

            // With a basic plan or a free trial the sequence ends after the two wrapped providers,
            // so the active directory providers are neither searched nor listed in ProviderIds.
            if (_licenseTypeProvider.IsBasicPlan() || _licenseTypeProvider.IsFreeTrial())
                yield break;

            yield return _activeDirectoryGroupProvider;
            yield return _activeDirectoryUserProvider;
        }

        /// <summary>
        /// Adapts the synchronous groups provider to IRoleMemberProvider. Search passes only the
        /// query, while user resolution also passes the model resource given at construction.
        /// </summary>
        internal class GroupsProviderWrapper : IRoleMemberProvider
        {
            private readonly IPelvazoGroupsProvider _groupsProvider;
            private readonly IModelResource _modelResource;

            public GroupsProviderWrapper(IPelvazoGroupsProvider groupsProvider, IModelResource modelResource)
            {
                _groupsProvider = groupsProvider;
                _modelResource = modelResource;
            }

            public ProviderId Id => _groupsProvider.Id;

            public string Name => _groupsProvider.Name;

            public Task<IEnumerable<RoleMemberSearchResult>> Search(string query, CancellationToken cancellationToken)
            {
                return _groupsProvider.Search(query).AsTask();
            }

            /// <summary>
            /// The member type and cancellation token are not used; the synchronous result is
            /// wrapped with AsTask.
            /// </summary>
            public Task<Maybe<IReadOnlyList<IMemberUserResolutionResult>>> ResolveUsers(string memberName, string memberType, CancellationToken cancellationToken)
            {
                return _groupsProvider.ResolveUsers(_modelResource, memberName).AsTask();
            }
        }

        /// <summary>
        /// Does the same for the users provider, whose search and user resolution both take the
        /// model resource.
        /// </summary>
        internal class UsersProviderWrapper : IRoleMemberProvider
        {
            private readonly IPelvazoUsersSecurityProvider _usersProvider;
            private readonly IModelResource _modelResource;

            public UsersProviderWrapper(IPelvazoUsersSecurityProvider usersProvider, IModelResource modelResource)
            {
                _usersProvider = usersProvider;
                _modelResource = modelResource;
            }

            public ProviderId Id => _usersProvider.Id;

            public string Name => _usersProvider.Name;

            public Task<IEnumerable<RoleMemberSearchResult>> Search(string query, CancellationToken cancellationToken)
            {
                return _usersProvider.Search(_modelResource, query).AsTask();
            }

            /// <summary>
            /// As with groups, only the member name is passed on, and the member type and
            /// cancellation token are ignored.
            /// </summary>
            public Task<Maybe<IReadOnlyList<IMemberUserResolutionResult>>> ResolveUsers(string memberName, string memberType, CancellationToken cancellationToken)
            {
                return _usersProvider.ResolveUsers(_modelResource, memberName).AsTask();
            }
        }
    }
}
