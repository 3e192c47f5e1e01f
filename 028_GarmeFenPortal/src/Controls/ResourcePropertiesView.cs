/*
 * Properties view of a resource. It uses the resourceProperties template and the Properties view
 * mode, and stores its resource in a ResourcePropertiesViewState instead of the base view state
 * type.
 */
namespace GarmeFen.Portal.Controls;

using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Resources;

internal class ResourcePropertiesView : AngularBootstrapResourceControl
{
	protected override string TemplatePath => "resourceProperties";

	protected override ResourceViewState<Resource> CreateViewState(ViewStateKey viewStateKey)
	{
		return new ResourcePropertiesViewState(ResourceReference.ResourceForWrite, viewStateKey);
	}

	protected override ResourceControlType ViewMode => ResourceControlType.Properties;
}

/// <summary>
/// Adds nothing to its base beyond its own type.
/// </summary>
internal class ResourcePropertiesViewState : ResourceViewState<Resource>
{
	public ResourcePropertiesViewState(Resource resource, ViewStateKey viewStateKey) : base(resource, viewStateKey)
	{
	}
}
