using System;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Resources;

/// <summary>
/// A resource upgrade step made of two functions that change the resource XML in place: one upgrades from
/// FromVersion to ToVersion, one downgrades back.
/// </summary>
public class BasicResourceUpgrade : ResourceUpgrade
{
    private readonly Action<XElement, IUpgradeMessageLogger> _upgrade;
    private readonly Action<XElement, IUpgradeMessageLogger> _downgrade;

    public BasicResourceUpgrade(Version fromVersion, Version toVersion, Action<XElement, IUpgradeMessageLogger> upgrade, Action<XElement, IUpgradeMessageLogger> downgrade)
    {
        FromVersion = fromVersion;
        ToVersion = toVersion;
        _upgrade = upgrade;
        _downgrade = downgrade;
    }

    public override Version FromVersion { get; }

    public override Version ToVersion { get; }

    public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
    {
        _upgrade(resourceXml, logger);
        return new ResourceUpgradeResult(resourceXml);
    }

    public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
    {
        _downgrade(resourceXml, logger);
        return new ResourceUpgradeResult(resourceXml);
    }
}
