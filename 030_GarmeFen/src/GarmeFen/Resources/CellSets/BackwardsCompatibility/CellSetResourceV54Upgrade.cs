/*
 * Moves cell set resource XML from version 53 to 54 by handing it to SnapshotThemeComponents with
 * a fixed palette of theme component keys, then wraps that same element in the result. The
 * downgrade makes no change.
 */
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.CellSets.BackwardsCompatibility;

public class CellSetResourceV54Upgrade : ResourceUpgrade
{
    /// <summary>
    /// Keyed BaseComponent.Accent1 through Accent6, each mapped to a hex color string. It is passed
    /// as the palette argument to SnapshotThemeComponents.
    /// </summary>
    public static readonly Dictionary<string, string> Pelvazo2023Palette = new()
    {
        { "BaseComponent.Accent1", "#70C1B3" },
        { "BaseComponent.Accent2", "#50514F" },
        { "BaseComponent.Accent3", "#F25F5C" },
        { "BaseComponent.Accent4", "#FFE066" },
        { "BaseComponent.Accent5", "#247BA0" },
        { "BaseComponent.Accent6", "#CDDC39" }
    };

    public override Version FromVersion => new (53, 0);
    public override Version ToVersion => new (54, 0);

    public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger,
        IResourceXmlProvider resourceXmlProvider)
    {
        CellSetResourceBackwardsCompatibility.SnapshotThemeComponents(resourceXml, Pelvazo2023Palette);
        return new ResourceUpgradeResult(resourceXml);
    }

    public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion,
        IUpgradeMessageLogger logger)
    {
        // No reverse step is taken for any export version: the XML goes back exactly as given.
        return new ResourceUpgradeResult(resourceXml);
    }
}
