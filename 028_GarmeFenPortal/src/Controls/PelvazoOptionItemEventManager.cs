/*
 * Gives client script a hidden way to post option items back to the server. Its children are a
 * hidden div holding a conditional update panel, which contains a hidden field and a hidden submit
 * button. The script descriptor passes their client IDs to the client component. When the button
 * posts back, the field's JSON is parsed into an option item and handed to every provider
 * registered for it.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GarmeFen.Portal.Helpers;
using Pelvazo.Collections;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls;

public class PelvazoOptionItemEventManager : BaseControl, ICanHasStatePocket, IProvidesStatePocketKeys, IScriptControl
{
	private HtmlGenericControl _divContainer;
	private PelvazoUpdatePanel _updatePanel;
	private HiddenField _hItem;
	private Button _bSubmit;

	protected override void CreateChildControls()
	{
		base.CreateChildControls();
		_divContainer = new HtmlGenericControl("div") { ID = "divContainer" };
		_updatePanel = new PelvazoUpdatePanel
		{
			ID = "upRibbon",
			UpdateMode = UpdatePanelUpdateMode.Conditional
		};
		_hItem = new HiddenField { ID = "hItemName" };
		_bSubmit = new Button { ID = "bSubmit" };
		_bSubmit.Style["display"] = "none";
		_updatePanel.ContentTemplateContainer.Controls.Add(_hItem);
		_updatePanel.ContentTemplateContainer.Controls.Add(_bSubmit);
		_divContainer.Controls.Add(_updatePanel);
		_divContainer.Style["display"] = "none";
		Controls.Add(_divContainer);
	}

	protected override void OnInit(EventArgs e)
	{
		base.OnInit(e);
		// _bSubmit exists only after CreateChildControls, so this call must come before the Click
		// handler is attached.
		EnsureChildControls();
		_bSubmit.Click += _bSubmit_Click;
	}

	protected override void OnPreRenderWhenRendering(EventArgs e)
	{
		base.OnPreRenderWhenRendering(e);
		// Without these registrations the script manager would not emit the descriptor built in
		// GetScriptDescriptors. GetScriptReferences adds no script files.
		ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
		ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);
	}

	private void _bSubmit_Click(object sender, EventArgs e)
	{
		string itemByName = _hItem.Value;
		// The hidden field's value is parsed as JSON into the option item.
		PelvazoOptionItemBase item = LegacyWebFormsSerializer.LegacyParseJson<PelvazoOptionItemBase>(itemByName);
		// Every provider found for the item under the current page key handles it. If none are
		// found, nothing happens.
		GlobalOptions.ForPageKey(PageKey.Current).ControlOptionProvidersFor(item).ForEach(delegate(IControlOptionProvider p)
		{
			p.HandlePostbackEvent(item);
		});
	}

	public IEnumerable<ScriptReference> GetScriptReferences()
	{
		return Array.Empty<ScriptReference>();
	}

	public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
	{
		// Binds the client component to the hidden div and gives it the button and field client
		// IDs.
		ScriptControlDescriptor descriptor = new EscapedScriptControlDescriptor(typeof(PelvazoOptionItemEventManager).FullName, _divContainer.ClientID);
		descriptor.AddProperty("SubmitButtonId", _bSubmit.ClientID);
		descriptor.AddProperty("ItemFieldId", _hItem.ClientID);
		yield return descriptor;
	}
}
