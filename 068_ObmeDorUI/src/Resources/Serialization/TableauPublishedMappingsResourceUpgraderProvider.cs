/*
 * Supplies upgrade steps for published mappings resources, as a new, empty list on each read.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources.Serialization
{
    internal class TableauPublishedMappingsResourceUpgraderProvider
    {
        public static IEnumerable<ResourceUpgrade> Upgraders => new List<ResourceUpgrade>();
    }
}
