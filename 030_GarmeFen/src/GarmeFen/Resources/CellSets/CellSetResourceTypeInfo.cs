using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.CellSets.BackwardsCompatibility;

namespace GarmeFen.Resources.CellSets
{
    /// <summary>
    /// What every cell set resource type (analyses, drill-through cell sets, 028's named-set and
    /// calculated-member cell sets) shares: the cell set schema version and its upgrade steps
    /// (CellSetResourceV52Upgrade .. V55Upgrade, schema 51 up to 55). Each type gives its own name.
    /// </summary>
    public abstract class CellSetResourceTypeInfo<T> : ResourceTypeInfo where T : CellSetResource
    {
        public override Version CurrentSchemaVersion => new(55, 0);

        public override Version MinimumUpgradableSchemaVersion => new(51, 0);

        public override IEnumerable<IResourceUpgrade> Upgrades =>
        [
            new CellSetResourceV52Upgrade(),
            new CellSetResourceV53Upgrade(),
            new CellSetResourceV54Upgrade(),
            new CellSetResourceV55Upgrade(),
        ];
    }
}
