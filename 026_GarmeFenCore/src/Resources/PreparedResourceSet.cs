/*
 * Subclasses supply main and supporting resources; AllResources chains the two, and the licensed
 * and inaccessible views filter it lazily.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources
{
    public abstract class PreparedResourceSet : IPreparedResourceSet
    {
        public IEnumerable<Resource> AllResources => Resources.Concat(SupportingResources);

        public abstract IEnumerable<Resource> Resources { get; }
        public abstract IEnumerable<Resource> SupportingResources { get; }

        public virtual IEnumerable<Resource> LicensedResources => AllResources.Where(r => r.Properties.Licensed);
        /// <summary>
        /// Checked against User.CurrentUser at each enumeration, so results follow whoever is
        /// current then.
        /// </summary>
        public virtual IEnumerable<Resource> InaccessibleResources => AllResources.Where(r => !SecurityService.CanOpen(r.Properties, User.CurrentUser));
    }
}
