/*
 * Looks up a directory group by identity within the given PrincipalContext and wraps the match as
 * a SyncedGroupPrincipal; the attribute registers one shared instance exposed as
 * IUncachedGroupPrincipalService.
 */
using System.DirectoryServices.AccountManagement;
using Autofac.AttributeExtensions;
using Pelvazo.Utilities;

namespace GarmeFen.Core.Security
{
    [SingleInstance(As = new[] { typeof(IUncachedGroupPrincipalService) })]
    public class GroupPrincipalService : IUncachedGroupPrincipalService, IGroupPrincipalService
    {
        public IGroupPrincipal FindByIdentity(PrincipalContext context, string identityValue)
        {
            return GroupPrincipal.FindByIdentity(context, identityValue).Safe(g => new SyncedGroupPrincipal(g));
        }
    }
}
