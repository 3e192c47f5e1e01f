/*
 * Upgrades one resource's XML from a starting version to a target version. It logs through
 * IUpgradeMessageLogger, can read other resources' XML through IResourceXmlProvider, and returns a
 * ResourceUpgradeResult.
 */
using System.Xml.Linq;

using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Resources
{
    public interface ICompositeResourceUpgrader
    {
        ResourceUpgradeResult Upgrade(XElement resourceXml, 
                                      System.Version startingVersion,
                                      System.Version toVersion,
                                      IUpgradeMessageLogger logger,
                                      IResourceXmlProvider resourceXmlProvider);
    }
}
