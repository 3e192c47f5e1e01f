/*
 * Builds the HTML content of a popup that lists a cube member's properties, each with a checkbox.
 * The constructor resolves the cube definition and a fully populated copy of the member.
 * BuildContent then writes a hidden unique-name field and a table whose rows come from
 * AddPropertyRows. The boxes are pre-checked for the properties configured for the member's level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;
using GarmeFen.Resources.CellSets;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    public class MemberPropertiesPopupContent : WebControl
    {
        private readonly ICubeDefinition _cubeDef;

        public MemberPropertiesPopupContent(CellSetResource resourceInstance, IPelvazoMember member)
        {
            _cubeDef = CubeDefinitionFactory.GetCubeDef(resourceInstance.Connection);
            // The member is looked up again by unique name. If no fully populated member is found,
            // the control is left with no child controls.
            var fullyPopulatedMember = _cubeDef.GetFullyPopulatedMember(member.UniqueName);
            if (fullyPopulatedMember != null)
                BuildContent(resourceInstance, fullyPopulatedMember);
        }

        private void BuildContent(CellSetResource resourceInstance, IPelvazoMember member)
        {
            HtmlInputHidden hidden = new HtmlInputHidden();
            hidden.ID = "memberUn";
            hidden.Attributes["class"] = "memberUn";
            hidden.Value = member.UniqueName;
            Controls.Add(hidden);

            HtmlTable propertiesTable = new HtmlTable();
            propertiesTable.Attributes["class"] = "MemberPropertiesTable";
            Controls.Add(propertiesTable);
            HtmlTableRow headerRow = new HtmlTableRow();
            headerRow.Attributes["class"] = "MemberPropertiesHeaderRow ui-text";
            propertiesTable.Rows.Add(headerRow);
            // The empty first header cell sits above the checkbox column that AddPropertyRows
            // fills.
            headerRow.Cells.Add(new HtmlTableCell{InnerHtml = string.Empty});
            headerRow.Cells.Add(new HtmlTableCell{InnerText = PivotTableText.Label_PropertyName});
            headerRow.Cells.Add(new HtmlTableCell{InnerText = PivotTableText.Label_PropertyValue});

            // Configured properties are filtered by the unique name of the member's level; if the
            // level is not found, the comparison is against null. When nothing matches, the list
            // falls back to Caption alone, so only the caption box starts checked.
            var pelvazoLevel = _cubeDef.GetLevel(member.Hierarchy, member.LNum);
            var selectedProperties = resourceInstance.PivotTableAppearance.MemberProperties
                .Where(mp => mp.LevelUniqueName == pelvazoLevel?.UniqueName)
                .Select(mp => mp.PropertyName)
                .ToList()
                .NullIfEmpty() ?? new List<string> {"Caption"};


            AddPropertyRows(propertiesTable, member, selectedProperties.ToList());
        }

        private void AddPropertyRows(HtmlTable table, IPelvazoMember member, List<string> selectedProperties)
        {
            // Rows appear in a fixed order: Caption, then UName, then the user-defined properties
            // from the cube definition.
            foreach (var prop in IntrinsicPropertyValues(member).Concat(
                member.UserDefinedPropertyValues(_cubeDef)))
            {
                HtmlTableRow propertyRow = new HtmlTableRow();
                propertyRow.Attributes["class"] = "MemberPropertyRow";
                table.Rows.Add(propertyRow);

                HtmlTableCell checkBoxCell = new HtmlTableCell();
                // The checkbox value is the property's internal name, not its caption. Contains
                // performs a case-sensitive match against the selected names.
                checkBoxCell.Controls.Add(new HtmlInputCheckBox{Value = prop.PropertyName, Checked = selectedProperties.Contains(prop.PropertyName)});
                propertyRow.Cells.Add(checkBoxCell);

                HtmlTableCell propertyNameCell = new HtmlTableCell{InnerText = prop.Caption};
                propertyNameCell.Attributes["class"] = "ui-form-label";
                propertyRow.Cells.Add(propertyNameCell);

                HtmlTableCell propertyValueCell = new HtmlTableCell{InnerText = prop.Value};
                propertyValueCell.Attributes["class"] = "selectable ui-text";
                propertyRow.Cells.Add(propertyValueCell);
            }
        }


        /// <summary>
        /// Properties every member has, yielded before the user-defined ones. The name "Caption"
        /// matches the default selection in BuildContent.
        /// </summary>
        private static IEnumerable<MemberPropertyValue> IntrinsicPropertyValues(IPelvazoMember member)
        {
            yield return new MemberPropertyValue("Caption", PivotTableText.Label_CaptionProperty, member.Caption);
            yield return new MemberPropertyValue("UName", PivotTableText.Label_UniqueNameProperty, member.UniqueName);
        }
    }
}
