/*
 * Extends the interactive pivot table with a member-properties popup and a wider default set of
 * enabled modules. CreateChildControls adds the popup div, and OnLoad sets its title.
 * PivotTableConfig passes the popup's client id to the client configuration.
 */
using System;
using System.Web.UI.HtmlControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls;

public class PivotTableView : PivotTableInteractive
{
	protected HtmlGenericControl memberPropertiesPopup;

	public override PivotTableModules EnabledModules
	{
		// The ??= computes the defaults only while the controller holds no value. After that, the
		// stored value, including any set through the setter, is returned unchanged.
		get
		{
			// These defaults are more specific than what's in PivotTableInteractive, so we don't want them to be persisted.
			return Controller.RequestedEnabledModules ??= base.EnabledModules
				| PivotTableModules.MemberPropertiesPopup
				| PivotTableModules.ExpandCollapse
				| PivotTableModules.HeaderReordering
				| PivotTableModules.HeaderResizing
				| PivotTableModules.Selection
				| PivotTableModules.Sorting
				| PivotTableModules.DrillDown
				| PivotTableModules.TextEntry
				| PivotTableModules.Paging
				| PivotTableModules.FreezePanes;
		}
		set => Controller.RequestedEnabledModules = value;
	}

	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);
		// Ensures the popup exists before its title is set.
		EnsureChildControls();
		memberPropertiesPopup.Attributes["title"] = PivotTableText.Label_MemberPropertiesTitle;
	}

	protected override void CreateChildControls()
	{
		base.CreateChildControls();
		memberPropertiesPopup = new HtmlGenericControl("div");
		memberPropertiesPopup.Attributes["class"] = "MemberPropertiesPopup";
		Controls.Add(memberPropertiesPopup);
	}

	protected override PivotTableConfig PivotTableConfig
	{
		get
		{
			var config = base.PivotTableConfig;
			config.MemberPropertiesPopupContainerId = memberPropertiesPopup.ClientID;
			return config;
		}
	}
}
