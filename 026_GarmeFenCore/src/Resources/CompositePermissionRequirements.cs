using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Licensing;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Requirements made of several: each action needs what every part requires for it (all parts' constraints
    /// together), and so do the licensed features.
    /// </summary>
    public class CompositePermissionRequirements : PermissionRequirements
    {
        private readonly IReadOnlyList<PermissionRequirements> _parts;

        public CompositePermissionRequirements(IEnumerable<PermissionRequirements> parts)
        {
            _parts = parts.ToList();
        }

        /// <summary>The form 030's resource type infos call: the parts listed one by one.</summary>
        public CompositePermissionRequirements(params PermissionRequirements[] parts)
            : this((IEnumerable<PermissionRequirements>)parts)
        {
        }

        private IPermissionActionConstraint All(Func<PermissionRequirements, IPermissionActionConstraint> constraint) =>
            new PermissionActionConstraintGroup(_parts.Select(constraint).ToList());

        public override IPermissionActionConstraint Design => All(p => p.Design);
        public override IPermissionActionConstraint ManageResources => All(p => p.ManageResources);
        public override IPermissionActionConstraint Open => All(p => p.Open);
        public override IPermissionActionConstraint Use => All(p => p.Use);
        public override IPermissionActionConstraint Distribute => All(p => p.Distribute);
        public override IPermissionActionConstraint ManageSecurity => All(p => p.ManageSecurity);
        public override IPermissionActionConstraint Import => All(p => p.Import);

        public override ILicenseFeatureConstraint RequiredLicensedFeatures =>
            new LicenseFeatureConstraintGroup(LogicalOperator.And, _parts.Select(p => p.RequiredLicensedFeatures).ToList());
    }
}
