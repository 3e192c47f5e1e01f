/*
 * Moves a cell set resource between format versions 51 and 52 by handing fixed maps of PivotTable
 * theme component values to CellSetResourceBackwardsCompatibility.SnapshotThemeComponents. Upgrade
 * passes one value set and Downgrade another, and both wrap the same element they received in the
 * result. The two maps share eleven keys with different values, and the Downgrade map adds three
 * Header.Column horizontal border keys.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.CellSets.BackwardsCompatibility;

public class CellSetResourceV52Upgrade : ResourceUpgrade
{
    public override Version FromVersion => new Version(51, 0);

    public override Version ToVersion => new Version(52, 0);

    /// <summary>
    /// Upgrade does not read logger or resourceXmlProvider; the whole step is the single call
    /// below.
    /// </summary>
    public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
    {
        // These are the values passed when moving up to 52, for example FontSize 8pt and 1px solid
        // borders, where Downgrade passes 9pt and no borders.
        CellSetResourceBackwardsCompatibility.SnapshotThemeComponents(resourceXml, new Dictionary<string, string>
        {
            ["Portal.PivotTable.Base.FontSize"] = "8pt",
            ["Portal.PivotTable.Base.HorizontalBorderStyle"] = "solid",
            ["Portal.PivotTable.Base.HorizontalBorderWidth"] = "1px",
            ["Portal.PivotTable.Base.Margin"] = "5px",
            ["Portal.PivotTable.Base.VerticalBorderStyle"] = "solid",
            ["Portal.PivotTable.Base.VerticalBorderWidth"] = "1px",
            ["Portal.PivotTable.Formatting.TableBorderStyle"] = "solid",
            ["Portal.PivotTable.Formatting.TableBorderWidth"] = "1px",
            ["Portal.PivotTable.Header.Column.FontColor"] = "#6e6e6e",
            ["Portal.PivotTable.Header.Column.FontWeight"] = "normal",
            ["Portal.PivotTable.Items.AlternateRow.BackgroundColor"] = "transparent"
        });

        return new ResourceUpgradeResult(resourceXml);
    }

    public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
    {
        // Downgrade passes the other value set, such as 9pt, 0px borders and bold column headers,
        // plus the Header.Column border colour, style and width that the Upgrade map lacks;
        // exportVersion and logger are not read.
        CellSetResourceBackwardsCompatibility.SnapshotThemeComponents(resourceXml, new Dictionary<string, string>
        {
            ["Portal.PivotTable.Base.FontSize"] = "9pt",
            ["Portal.PivotTable.Base.HorizontalBorderStyle"] = "none",
            ["Portal.PivotTable.Base.HorizontalBorderWidth"] = "0px",
            ["Portal.PivotTable.Base.Margin"] = "8px",
            ["Portal.PivotTable.Base.VerticalBorderStyle"] = "none",
            ["Portal.PivotTable.Base.VerticalBorderWidth"] = "0px",
            ["Portal.PivotTable.Formatting.TableBorderStyle"] = "none",
            ["Portal.PivotTable.Formatting.TableBorderWidth"] = "0px",
            ["Portal.PivotTable.Header.Column.FontColor"] = "[BaseComponent.Black:1]",
            ["Portal.PivotTable.Header.Column.FontWeight"] = "bold",
            ["Portal.PivotTable.Items.AlternateRow.BackgroundColor"] = "[BaseComponent.White:1]",
            ["Portal.PivotTable.Header.Column.HorizontalBorderColor"] = "[BaseComponent.White:2]",
            ["Portal.PivotTable.Header.Column.HorizontalBorderStyle"] = "solid",
            ["Portal.PivotTable.Header.Column.HorizontalBorderWidth"] = "1px"
        });

        return new ResourceUpgradeResult(resourceXml);
    }
}
