/*
 * Lets the generic property-setting command act on one column of the common pipeline definition.
 * The column is found by ColumnId in the resource's column list and wrapped in a view model for
 * the base class.
 */
using System;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.UI.Models.CommonPipelineDefinition;
using ObmeDor.UI.Resources;
using ObmeDor.UICommon.Commands;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class CommonPipelineColumnSetPropertyCommand : SetPropertyCommand<CommonPipelineColumnViewModel>
{
	private readonly CommonPipelineDefinitionResource _resource;

	public CommonPipelineColumnSetPropertyCommand(IPelvazoPropertyBinder propertyBinder, CommonPipelineDefinitionResource resource) : base(propertyBinder)
	{
		_resource = resource;
	}

	public Guid ColumnId { get; set; }
	protected override CommonPipelineColumnViewModel Target
	{
		get
		{
			var typedId = new CommonPipelineColumnId(ColumnId);
			// Single throws when no column, or more than one, has this id, and a fresh view model
			// is built on every read of Target.
			return new CommonPipelineColumnViewModel(_resource.Data.Columns.Single(c => c.Id == typedId));
		}
	}
}
