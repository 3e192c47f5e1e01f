using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace Pelvazo.Web.Core.Resources
{
    /// <summary>
    /// The filters the resource trees, searches and explorers apply to each resource: access is whether the current
    /// user may open it (the security service, as the secure resource provider checks it); visibility and hiding
    /// the descendants are asked of every registered visibility judge.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(IResourceVisibilityFilters) })]
    public class ResourceVisibilityFilters : IResourceVisibilityFilters
    {
        private readonly ISecurityService securityService;
        private readonly IUserProvider userProvider;
        private readonly IEnumerable<IResourceVisibilityJudge> judges;

        public ResourceVisibilityFilters(ISecurityService securityService, IUserProvider userProvider, IEnumerable<IResourceVisibilityJudge> judges)
        {
            this.securityService = securityService;
            this.userProvider = userProvider;
            this.judges = judges;
        }

        public bool CanAccess(ResourceProperties properties) => securityService.CanOpen(properties, userProvider.User);

        // A resource is visible only when no judge hides it.
        public bool IsVisible(ResourceProperties properties) => judges.All(j => j.IsVisible(properties));

        // Any judge may hide a resource's subtree.
        public bool ShouldHideDescendants(ResourceProperties properties) => judges.Any(j => j.ShouldHideDescendants(properties));

        // No caller and no sibling in the tree says which folders are browsable: the rule is not written here.
        public bool IsInBrowsableFolder(ResourceProperties properties) =>
            throw new NotSupportedException("Which folders are browsable is decided by no code in this tree.");
    }
}
