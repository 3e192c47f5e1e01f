/*
 * Supplies type metadata for RichTextObject: schema version 3.0, a minimum upgradable schema
 * version of 2.0, and a localized type name. It also supplies permission requirements in which the
 * Design constraint groups the base Design constraint with a View design permission constraint.
 */
using System;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace GarmeFen.Resources.RichTextObjects
{
    public class RichTextObjectTypeInfo : ResourceTypeInfo
    {
        public override Version CurrentSchemaVersion
        {
            get { return new Version(3, 0); }
        }

        public override Version MinimumUpgradableSchemaVersion
        {
            get { return new Version(2, 0); }
        }

        public override string LocalizedName
        {
            get { return ResourceText.TypeName_RichText; }
        }

        public override PermissionRequirements PermissionRequirements
        {
            // A new requirements object is built on every read.
            get { return new RichTextObjectPermissionRequirements(); }
        }
    }


    public class RichTextObjectPermissionRequirements : PermissionRequirements
    {
        public override IPermissionActionConstraint Design
        {
            get
            {
                return new PermissionActionConstraintGroup(base.Design,
                                                           new PermissionActionConstraint(ResourceDesignPermissionAction
                                                                                              .View));
            }
        }
    }
}
