/*
 * Base for resource views hosted in Angular. OnInit resolves a view state repository and a view
 * model factory, then creates and saves a resource view state the first time the state pocket has
 * no key for one. The script descriptor and ParametersJson then pass that key, the state pocket
 * key, the resource id, the view mode and the event mappings to the client. Subclasses supply
 * ViewMode and may override CreateViewState to save a different view state type. ResourceReference
 * must be set before OnInit, because the default CreateViewState reads its writable resource.
 */
namespace GarmeFen.Portal.Controls;

using System;
using System.Collections.Generic;
using System.Web.UI;
using Newtonsoft.Json;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.OptionItemTypes.Home;
using GarmeFen.Portal.OptionItemTypes.Tabs;
using GarmeFen.Portal.Modules;
using Pelvazo.JsonSerialization;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Resources;


internal abstract class AngularBootstrapResourceControl : AngularBootstrapControl, IResourceControl, ICanHasStatePocket
{
	IViewStateRepository _viewStateRepository = null!;
	IResourceInfoViewModelFactory _resourceInfoViewModelFactory = null!;

	protected abstract ResourceControlType ViewMode { get; }


	protected override void OnInit(EventArgs e)
	{
		// Both fields are filled here and nowhere else, so this must run before the save below and
		// before the script descriptor is read.
		FakeInjection.Construct.With((IViewStateRepository viewStateRepository, IResourceInfoViewModelFactory viewModelFactory) =>
		{
			_viewStateRepository = viewStateRepository;
			_resourceInfoViewModelFactory = viewModelFactory;
		});

		// A null key means no view state has been saved for this state pocket yet. Later requests
		// find the stored key and skip the save, so the same view state keeps being used.
		if (this.ViewStateKey == null)
		{
			var viewStateKey = Pelvazo.Web.Core.Resources.ViewStateKey.Generate();
			ViewStateKey = viewStateKey;
			_viewStateRepository.Save(ViewStateKey, CreateViewState(viewStateKey));
		}

		base.OnInit(e);
	}

	protected virtual ResourceViewState<Resource> CreateViewState(ViewStateKey viewStateKey)
	{
		return new ResourceViewState<Resource>(ResourceReference.ResourceForWrite, viewStateKey);
	}

	protected override ExtractableScriptControlDescriptor ScriptControlDescriptor
	{
		get
		{
			var descriptor = base.ScriptControlDescriptor;
			descriptor.AddProperty("ViewStateKey", ViewStateKey);
			descriptor.AddProperty("StatePocketKey", StatePocketKey);
			descriptor.AddScriptProperty("ClientEventMappings", LegacyWebFormsSerializer.LegacyToJson(ClientEventMappings));
			descriptor.AddProperty("RibbonItemIds", RibbonItemIds);
			descriptor.AddScriptProperty("ResourceInfo", _resourceInfoViewModelFactory.Create(this.ResourceInstanceGeneric).PelvazoToClientJson());

			return descriptor;
		}
	}

	/// <summary>
	/// Option ids of the Undo and Redo ribbon items, sent to the client as one object with undo and
	/// redo members.
	/// </summary>
	static object RibbonItemIds =>
		new
		{
			undo = PelvazoOptionItemBase.OptionId<Undo>(),
			redo = PelvazoOptionItemBase.OptionId<Redo>(),
		};

	protected override string ViewStateKey
	{
		// Yields null when the pocket holds no string under this name, which OnInit treats as a
		// first visit.
		get => (StatePocket[@"ResourceViewStateKey"] as string)!;
		set => StatePocket[@"ResourceViewStateKey"] = value;
	}

	protected override string ParametersJson
	{
		get =>
			LegacyWebFormsSerializer.LegacyToJson(new
			{
				viewStateKey = ViewStateKey,
				resourceId = ResourceId,
				viewMode = ViewMode.ToString()
			});
	}

	protected override void Render(HtmlTextWriter writer)
	{
		writer.AddAttribute(HtmlTextWriterAttribute.Class, @"AngularBootstrapView");
		writer.AddAttribute(@"popup-container", string.Empty);
		base.Render(writer);
	}

	/// <summary>
	/// Save, SaveAs and SaveAndClose all map to the one onSave event name, so the client cannot
	/// tell them apart by name alone.
	/// </summary>
	private IEnumerable<ClientEventMapping> ClientEventMappings
	{
		get
		{
			yield return new ClientEventMapping(this, @"undoCommand", typeof(Undo));
			yield return new ClientEventMapping(this, @"redoCommand", typeof(Redo));
			yield return new ClientEventMapping(this, @"onSave", typeof(Save));
			yield return new ClientEventMapping(this, @"onSave", typeof(SaveAs));
			yield return new ClientEventMapping(this, @"onSave", typeof(SaveAndClose));
			yield return new ClientEventMapping(this, @"onViewResource", typeof(ViewResource));
			yield return new ClientEventMapping(this, @"onViewProperties", typeof(ViewProperties));
			yield return new ClientEventMapping(this, @"onViewSecurity", typeof(ViewSecurity));
			yield return new ClientEventMapping(this, @"summary", typeof(Summary));
		}
	}

	Guid ResourceId => ResourceReference.Id;

	public Resource ResourceInstanceGeneric => ResourceReference.ResourceForWrite;

	public IResourceReference ResourceReference { get; set; } = null!;

	public ResourceControlType DesiredViewMode { get; set; }

	public bool CanViewReportingOptions => true;

	public Type DefaultRibbonTab => typeof(Home);

	public bool CanBeSetAsHomepage => true;

	public bool CanBeSetAsFavorite => true;

	/// <summary>
	/// Saving is never vetoed by this control, and UpdateResource does no work.
	/// </summary>
	public bool ProceedWithSave() => true;

	public void UpdateResource()
	{
	}

	public NavigationPaneConfig CreateNavigationPaneConfig() => NavigationPaneConfig.Default;
}
