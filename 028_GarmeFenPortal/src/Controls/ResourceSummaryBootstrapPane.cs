/*
 * Summary pane that turns incoming JSON parameters into the key of a summary view state for an
 * Angular view. If the parameters already hold a key, it is reused. Otherwise a summary view state
 * is built from the resource ids and revision time, then saved, and its key is used. Only the key
 * reaches the client, and the work is repeated each time a control instance is created.
 */
namespace GarmeFen.Portal.Controls;

using System;
using System.Web.UI;
using GarmeFen.Core;
using GarmeFen.Portal.Modules;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Resources;

internal class ResourceSummaryBootstrapPane : BaseBootstrapPane
{
	private readonly string _parametersJson;

	// ResourceLoadManager's form: the "resourceSummary" named pane with its parameters as JSON
	// (ResourceSummaryViewParameters), either an existing view state key or the resources to compare.
	public ResourceSummaryBootstrapPane(string parametersJson)
		: base(ResourceSummaryText.Label_Summary, PortalContent.Controls_UserControls_Images_Summary_svg, IconNames.Document)
	{
		_parametersJson = parametersJson;
	}

	public override string? LegacyPaneHelpTag => null;

	public override PanedControl CreateControlInstance(TemplateControl container, string id)
	{
		var viewStateKey = InitializeViewState();

		var parametersJson = LegacyWebFormsSerializer.LegacyToJson(
			new
			{
				viewStateKey
			});

		return
			new ResourceSummaryView(viewStateKey, id, parametersJson);
	}

	string InitializeViewState()
	{
		var parameters = LegacyWebFormsSerializer.LegacyParseJson<ResourceSummaryViewParameters>(_parametersJson);

		// Both null and an empty string count as no key.
		if (!parameters.viewStateKey.IsNullOrEmpty())
		{
			return parameters.viewStateKey;
		}

		return CreateViewState(parameters);
	}

	string CreateViewState(ResourceSummaryViewParameters parameters)
	{
		IResourceSummaryViewStateFactory resourceSummaryViewStateFactory = null!;
		IViewStateRepository viewStateRepository = null!;
		FakeInjection.Construct.With(
			(IViewStateRepository repository, IResourceSummaryViewStateFactory factory) =>
			{
				viewStateRepository = repository;
				resourceSummaryViewStateFactory = factory;
			});

		// When both a revision time and a source id are set, the resource at that revision is
		// compared with a summary of the same resource that has no time. Otherwise both nullable
		// ids go to the other overload.
		var viewState = parameters is
			{
				revisionTime: not null, fromResourceId: not null
			} ?
				resourceSummaryViewStateFactory.Create(
					new PersistedResourceSummary(
						parameters.fromResourceId.Value,
						parameters.revisionTime),
					new PersistedResourceSummary(
						parameters.fromResourceId.Value))
				: resourceSummaryViewStateFactory.Create(
					parameters.fromResourceId,
					parameters.toResourceId);

		// Saved before the key is returned, so the key handed to the view refers to stored state.
		viewStateRepository.Save(viewState);

		return viewState.ViewStateKey;
	}


	/// <summary>
	/// LegacyParseJson fills these fields from the incoming JSON, so their names must match its
	/// members.
	/// </summary>
	[Serializable]
	[AllowLegacyDeserialization]
	public class ResourceSummaryViewParameters
	{
		public string? viewStateKey;
		public Guid? fromResourceId;
		public Guid? toResourceId;
		public DateTimeOffset? revisionTime;
	}
}
