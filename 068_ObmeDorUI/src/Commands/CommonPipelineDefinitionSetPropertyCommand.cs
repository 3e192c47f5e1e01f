/*
 * Points the generic property-setting command at the whole common pipeline definition by wrapping
 * the shared resource in a view model.
 */
using Pelvazo.Attributes;
using ObmeDor.UI.Models.CommonPipelineDefinition;
using ObmeDor.UI.Resources;
using ObmeDor.UICommon.Commands;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class CommonPipelineDefinitionSetPropertyCommand : SetPropertyCommand<CommonPipelineDefinitionViewModel>
{
	private readonly CommonPipelineDefinitionResource _resource;

	public CommonPipelineDefinitionSetPropertyCommand(IPelvazoPropertyBinder propertyBinder, CommonPipelineDefinitionResource resource) : base(propertyBinder)
	{
		_resource = resource;
	}

	/// <summary>
	/// A new view model is made on every read of Target, each over the same resource.
	/// </summary>
	protected override CommonPipelineDefinitionViewModel Target => new CommonPipelineDefinitionViewModel(_resource);
}
