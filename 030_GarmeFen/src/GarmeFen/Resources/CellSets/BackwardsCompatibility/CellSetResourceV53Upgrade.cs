/*
 * Upgrades a cell set resource from version 52 to 53 by reading the theme's Components element as
 * a string dictionary, editing a few PivotTable entries and serializing the dictionary back over
 * that element. When item rows have their own colour, a row header background colour is folded
 * into the shared header background, and the column header keeps its earlier effective colour as
 * an explicit entry. A transparent alternate row colour is removed and ends the step; otherwise
 * the remaining column header and alternate row values go to SnapshotThemeComponents. Downgrade
 * returns the element unchanged.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Serialization;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Serialization;
using Pelvazo.Text.Xml;

namespace GarmeFen.Resources.CellSets.BackwardsCompatibility;

public class CellSetResourceV53Upgrade : ResourceUpgrade
{
    public override Version FromVersion => new Version(52, 0);

    public override Version ToVersion => new Version(53, 0);

    public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
    {
        // The element is found by a fixed path from the resource root down to Components; the same
        // path is used again below once this node has been replaced.
        var componentsElement = resourceXml.Element("ResourceThemeResource", "DisconnectedResourceOfTheme", "SerializableResource", "Theme", "Components");

        var components = componentsElement.Deserialize<SerializableDictionary<string, string>>();
        // Throughout this method a null value is treated as the component not being set in the
        // theme.
        var rowHeaderBackgroundColor = components["Portal.PivotTable.Header.Row.BackgroundColor"];
        
        if (rowHeaderBackgroundColor != null)
        {
            // Item rows count as coloured when the base item colour is set, or when the alternate
            // row colour is set to anything other than transparent.
            var hasItemBackgroundColor = components["Portal.PivotTable.Items.Base.BackgroundColor"] != null;

            if (!hasItemBackgroundColor)
            {
                var alternateRowBackgroundColor = components["Portal.PivotTable.Items.AlternateRow.BackgroundColor"];
                hasItemBackgroundColor = alternateRowBackgroundColor != null && alternateRowBackgroundColor != "transparent";
            }

            if (hasItemBackgroundColor)
            {
                // This is read before the next lines overwrite Header.Base, so the column header
                // keeps the colour it already showed: the first set value among Column,
                // Header.Base and Base, otherwise transparent. Example: if only Base is blue,
                // Column becomes blue while Header.Base takes the row colour.
                var columnHeaderBackgroundColor = components["Portal.PivotTable.Header.Column.BackgroundColor"] ??
                                                 components["Portal.PivotTable.Header.Base.BackgroundColor"] ??
                                                 components["Portal.PivotTable.Base.BackgroundColor"] ?? "transparent";

                components["Portal.PivotTable.Header.Base.BackgroundColor"] = rowHeaderBackgroundColor;
                components["Portal.PivotTable.Header.Column.BackgroundColor"] = columnHeaderBackgroundColor;

                // The row-specific key is dropped because Header.Base now carries its colour, and
                // the edited dictionary replaces the old element.
                components.Remove("Portal.PivotTable.Header.Row.BackgroundColor");
                componentsElement.ReplaceWith(components.Serialize(new XmlSerializerNamespaces(), "Components"));
            }
        }

        if (components["Portal.PivotTable.Items.AlternateRow.BackgroundColor"] == "transparent")
        {
            // ReplaceWith detaches the old node, so after the branch above it has no parent and
            // the new Components element is looked up again. The dictionary in memory still holds
            // the earlier edits, so serializing it here keeps them.
            if (componentsElement.Parent == null)
                componentsElement = resourceXml.Element("ResourceThemeResource", "DisconnectedResourceOfTheme", "SerializableResource", "Theme", "Components");
            
            components.Remove("Portal.PivotTable.Items.AlternateRow.BackgroundColor");
            componentsElement.ReplaceWith(components.Serialize(new XmlSerializerNamespaces(), "Components"));
            //remove Portal.PivotTable.Items.AlternateRow.BackgroundColor
            return new ResourceUpgradeResult(resourceXml);
        }

        //snapshot the rest
        CellSetResourceBackwardsCompatibility.SnapshotThemeComponents(resourceXml, new Dictionary<string, string>
        {
            ["Portal.PivotTable.Header.Column.FontColor"] = "[BaseComponent.Black:1]",
            ["Portal.PivotTable.Header.Column.FontWeight"] = "bold",
            ["Portal.PivotTable.Header.Column.HorizontalBorderColor"] = "[BaseComponent.White:2]",
            ["Portal.PivotTable.Header.Column.HorizontalBorderStyle"] = "solid",
            ["Portal.PivotTable.Header.Column.HorizontalBorderWidth"] = "1px",
            ["Portal.PivotTable.Items.AlternateRow.BackgroundColor"] = "[BaseComponent.White:1]",
        });

        return new ResourceUpgradeResult(resourceXml);
    }

    /// <summary>
    /// Nothing is reverted; the element is returned exactly as received.
    /// </summary>
    public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
    {
        return new ResourceUpgradeResult(resourceXml);
    }
}
