/*
 * Schema settings shared by every blob resource type. Stored XML from version 1.0 upward is
 * brought to 3.0 in two steps: a hash step from 1.0 to 2.0, then a localized-string step from 2.0
 * to 3.0.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Core.Resources.Blobs
{
    public abstract class BaseBlobTypeInfo : ResourceTypeInfo
    {
        public override Version CurrentSchemaVersion => BlobResourceVersion.V2016P1R03;
        public override Version MinimumUpgradableSchemaVersion => BlobResourceVersion.V2016P1R01;
        /// <summary>
        /// Each read of this property builds new upgrader instances.
        /// </summary>
        public override IEnumerable<IResourceUpgrade> Upgrades => new IResourceUpgrade[]
        {
            new BlobHashInitializationUpgrader(),
            new Localization.LocalizableStringDefaultCultureAndDifferentiatorUpgrader(
                BlobResourceVersion.V2016P1R02,
                BlobResourceVersion.V2016P1R03)
        };
    }
}
