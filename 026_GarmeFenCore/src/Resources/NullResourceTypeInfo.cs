/*
 * Describes the null resource type, with schema version 1.0 as both current and minimum upgradable
 * and a localized name, hidden from export, paste and view.
 */
using System;

namespace GarmeFen.Core.Resources
{
    public class NullResourceTypeInfo : ResourceTypeInfo
    {
        public override Version CurrentSchemaVersion => new Version(1, 0);

        public override Version MinimumUpgradableSchemaVersion => new Version(1, 0);

        public override string? LocalizedName => CoreResourceText.NullResource;

        public override bool IsExportable => false;

        public override bool CanBePasted => false;
        public override bool IsVisible => false;
    }
}
