/*
 * Describes the conflict resource type to its base type-info class, with schema version 1.0, a
 * localized name, and both the container and passthrough flags set.
 */
using System;
using GarmeFen.Core.Localization;

namespace GarmeFen.Core.Resources.Conflicts
{
    public class ConflictResourceTypeInfo : ResourceTypeInfo
    {
        public override Version CurrentSchemaVersion
        {
            // Each read builds a new Version object, but Version compares by value, so equal
            // results still match.
            get { return new Version(1, 0); }
        }

        public override Version MinimumUpgradableSchemaVersion
        {
            get { return new Version(1, 0); }
        }

        public override string LocalizedName 
        {
            get { return CoreResourceText.TypeName_ConflictResource; }
        }

        public override bool IsContainer
        {
            get { return true; }
        }

        public override bool IsPassthrough
        {
            get { return true; }
        }
    }
}
