using System.Collections.Generic;
namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// PreparedResourceSet for resources known to have no unlicensed or inaccessible components (specifically content databases)
    /// </summary>
    public class FullyLicensedPreparedResourceSet : DirectlyPreparedResourceSet
    {
        public FullyLicensedPreparedResourceSet(IEnumerable<Resource> resources, IEnumerable<Resource> supportingResources)
            : base(resources, supportingResources)
        {
        }

        /// <summary>
        /// Every resource, supporting ones included, is treated as licensed.
        /// </summary>
        public override IEnumerable<Resource> LicensedResources => AllResources;

        public override IEnumerable<Resource> InaccessibleResources
        {
            // Always empty.
            get { yield break;}
        }
    }
}
