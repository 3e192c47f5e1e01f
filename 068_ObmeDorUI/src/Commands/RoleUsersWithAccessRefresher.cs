/*
 * Recomputes which users a model role's members resolve to. Refresh resolves all members
 * concurrently, each against the security provider whose Id matches the member's Provider. Results
 * pass a licensing filter, and the combined ResolvedModelRoleMembers goes to the role in one
 * UpdateResolvedMembers call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using GarmeFen.Licensing;
using Pelvazo.Collections;
using ObmeDor.Core.Security;
using Pelvazo.Text;

namespace ObmeDor.UI.Commands
{
    public class RoleUsersWithAccessRefresher : IRoleUsersWithAccessRefresher
    {
        private readonly IModelSecurityProviders    _modelSecurityProviders;
        private readonly ILicensedFeaturesProvider _staticLicensedFeaturesProvider;

        public RoleUsersWithAccessRefresher(IModelSecurityProviders modelSecurityProviders, ILicensedFeaturesProvider staticLicensedFeaturesProvider)
        {
            _modelSecurityProviders         = modelSecurityProviders;
            _staticLicensedFeaturesProvider = staticLicensedFeaturesProvider;
        }

        public async Task Refresh(IModelRole modelRole, CancellationToken cancellationToken)
        {
            // Materialized once, so every member's lookup scans the same array rather than
            // enumerating the providers again.
            IRoleMemberProvider[] securityProviders = _modelSecurityProviders.GetSecurityProviders().ToArray();

            var result = new ResolvedModelRoleMembers(
                await Task.WhenAll(
                    from member in modelRole.Members
                    select ResolveForMember(member, securityProviders, cancellationToken)
                ).ConfigureAwait(false));

            modelRole.UpdateResolvedMembers(result);

        }

        private async Task<ResolvedModelRoleMember> ResolveForMember(ModelRoleMember member,
            IEnumerable<IRoleMemberProvider> securityProviders,
            CancellationToken cancellationToken)
        {
            var provider = securityProviders.FirstOrDefault(p => p.Id == member.Provider);
            // A member that names an unknown provider still appears in the result, with no users
            // and a false flag.
            if (provider == null)
                return new ResolvedModelRoleMember(member, Array.Empty<IMemberUserResolutionResult>(), false);

            Maybe<IReadOnlyList<IMemberUserResolutionResult>> resolutions =
                await provider.ResolveUsers(member.Name, member.MemberType, cancellationToken).ConfigureAwait(false);

            IReadOnlyList<IMemberUserResolutionResult> safe = resolutions.Or(Array.Empty<IMemberUserResolutionResult>());

            // The flag comes from the unfiltered Maybe, so Include dropping every user does not
            // clear it.
            return new ResolvedModelRoleMember(member,
                safe.Select(Include).Values().ToArray(),
                resolutions.Any());
        }

        /// <summary>
        /// With reporting licensed, every result is kept. Otherwise resolved results need a
        /// non-empty Sid, and unresolved ones pass. For example, a resolved result with a Sid, a
        /// resolved one with an empty Sid and an unresolved one keep all three when licensed and
        /// two when not.
        /// </summary>
        private Maybe<IMemberUserResolutionResult> Include(IMemberUserResolutionResult result) =>
            _staticLicensedFeaturesProvider.IsLicensed("Feature.Reporting")
                ? result.Maybe()
                : result.Match<Maybe<IMemberUserResolutionResult>>(
                    resolved => resolved.Sid.IsNotEmpty() ? resolved : Maybe.None<IMemberUserResolutionResult>(),
                    unresolved => unresolved
                );
    }
}
