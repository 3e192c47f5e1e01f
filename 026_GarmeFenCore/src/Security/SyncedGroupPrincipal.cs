/*
 * Wraps a directory group and returns its members as synced principals. It reads them under the
 * shared lock keyed "Members".
 */
using System.DirectoryServices.AccountManagement;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Threading;

namespace GarmeFen.Core.Security;

public class SyncedGroupPrincipal : SyncedPrincipal, IGroupPrincipal
{
    public SyncedGroupPrincipal(GroupPrincipal principal) : base(principal)
    {
    }

    private GroupPrincipal GroupPrincipal => (GroupPrincipal)Principal;

    public IReadOnlyCollection<IPrincipal> Members
    {
        get
        {
            lock (KeyedLocks.Get("Members"))
            {
                // ToList runs the whole member enumeration inside the lock; every read queries
                // again and returns a new list.
                return GroupPrincipal.Members.Select(PrincipalHelper.ToSyncedPrincipal).ToList();
            }
        }
    }
}
