/*
 * Adds user reads, each under its own lock key, and lists the user's authorization groups,
 * skipping entries the directory will not resolve.
 */
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Collections.Generic;
using Pelvazo.Threading;

namespace GarmeFen.Core.Security;

public class SyncedUserPrincipal : SyncedPrincipal, IUserPrincipal
{
    public SyncedUserPrincipal(UserPrincipal principal) : base(principal)
    {
    }

    private UserPrincipal UserPrincipal => (UserPrincipal)Principal;

    public string EmailAddress
    {
        get
        {
            lock (KeyedLocks.Get("EmailAddress"))
            {
                return UserPrincipal.EmailAddress;
            }
        }
    }

    public bool? Enabled
    {
        get
        {
            lock (KeyedLocks.Get("Enabled"))
            {
                return UserPrincipal.Enabled;
            }
        }
    }

    public bool IsAccountLockedOut()
    {
        lock (KeyedLocks.Get("IsAccountLockedOut"))
        {
            return UserPrincipal.IsAccountLockedOut();
        }
    }


    /// <summary>
    /// Takes no lock; each read runs a new GetAuthorizationGroups query, keeps only GroupPrincipal
    /// results and wraps them as SyncedGroupPrincipal, with ToList forcing the lazy enumeration.
    /// </summary>
    public IEnumerable<IPrincipal> AuthorizationGroups =>
        SafeEnumerateAuthorizationGroups(UserPrincipal.GetAuthorizationGroups())
            .OfType<GroupPrincipal>()
            .Select(g => new SyncedGroupPrincipal(g))
            .ToList();

    private static IEnumerable<Principal> SafeEnumerateAuthorizationGroups(
        PrincipalSearchResult<Principal> principalSearchResult)
    {
        var iterGroup = principalSearchResult.GetEnumerator();
        // The using disposes the enumerator even if a consumer stops iterating early.
        using (iterGroup)
        {
            while (iterGroup.MoveNext())
            {
                Principal p;
                // Reading Current can fail for a single entry; catching here skips it and lets
                // MoveNext continue.
                try
                {
                    p = iterGroup.Current;
                }
                catch (NoMatchingPrincipalException)
                {
                    // we don't care about the actual exception. We only care that that we
                    // hit a foreign security principal we don't have rights to access.
                    continue;
                }
                catch (PrincipalOperationException)
                {
                    // Treated like the case above: one skipped entry, not a failed listing.
                    continue;
                }

                // Null entries are dropped, so callers see only real principals.
                if (p != null)
                {
                    yield return p;
                }
            }
        }
    }
}
