/*
 * Holds the outcome of upgrading one resource's XML: the upgraded element plus any new resources,
 * each paired with its search metadata.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace GarmeFen.Core.Resources
{
    public record ResourceUpgradeResult(XElement UpgradedXml, IEnumerable<NewResourceXml> NewResources)
    {
        /// <summary>
        /// Used when an upgrade creates no new resources.
        /// </summary>
        public ResourceUpgradeResult(XElement upgradedXml) : this(upgradedXml, Enumerable.Empty<NewResourceXml>())
        {
        }

    }

    public record NewResourceXml(XElement Resource, XElement SearchMetadata);
}
