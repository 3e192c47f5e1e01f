/*
 * Describes the gauge style resource type. Its schema version is now 2.0, documents from 1.0 can
 * be upgraded, and a single upgrade step from 1.0 to 2.0 rewrites their localizable strings.
 */
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.Kpis;

public class GaugeStyleTypeInfo : ResourceTypeInfo
{
    public override Version CurrentSchemaVersion => new(2, 0);
    public override Version MinimumUpgradableSchemaVersion => new(1, 0);
    public override string LocalizedName => ResourceText.TypeName_GaugeStyle;

    /// <summary>
    /// The first delegate rewrites localizable strings in the XML, and the second delegate always
    /// throws NotSupportedException.
    /// </summary>
    public override IEnumerable<IResourceUpgrade> Upgrades => [
        new BasicResourceUpgrade(new Version(1, 0), new Version(2, 0), (xml, messages) => LocalizableStringBackwardsCompatibility.UpgradeLocalizableStrings(xml), (_, _) => throw new NotSupportedException()),
        ];
}
