/*
 * Extends the base permission requirements for six overridden actions: design, manage resources,
 * open, distribute, import and manage security. Each returns a group that pairs the base
 * constraint with a constraint on the Preview design action. Every getter builds a new group each
 * time it is read.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace ObmeDor.UI.Resources
{
    public class DataModelingPermissionRequirements : PermissionRequirements
    {
        /// <summary>
        /// The base getter is read each time this property is read, so any change to the base
        /// requirement carries into the group. The Preview constraint is the only thing added here,
        /// and the other five overrides follow the same pattern.
        /// </summary>
        public override IPermissionActionConstraint Design =>
            new PermissionActionConstraintGroup(
                base.Design,
                new PermissionActionConstraint(
                    ResourceDesignPermissionAction.Preview ) );

        public override IPermissionActionConstraint ManageResources =>
            new PermissionActionConstraintGroup(
                base.ManageResources,
                new PermissionActionConstraint(
                    ResourceDesignPermissionAction.Preview ) );

        public override IPermissionActionConstraint Open =>
            new PermissionActionConstraintGroup(
                base.Open,
                new PermissionActionConstraint(
                    ResourceDesignPermissionAction.Preview ) );

        public override IPermissionActionConstraint Distribute =>
            new PermissionActionConstraintGroup(
                base.Distribute,
                new PermissionActionConstraint(
                    ResourceDesignPermissionAction.Preview ) );

        public override IPermissionActionConstraint Import =>
            new PermissionActionConstraintGroup(
                base.Import,
                new PermissionActionConstraint(
                    ResourceDesignPermissionAction.Preview ) );
                    
        public override IPermissionActionConstraint ManageSecurity =>
            new PermissionActionConstraintGroup(
                base.ManageSecurity,
                new PermissionActionConstraint(
                    ResourceDesignPermissionAction.Preview ) );
    }
}
