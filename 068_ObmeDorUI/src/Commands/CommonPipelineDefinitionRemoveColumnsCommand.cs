/*
 * Removes every column whose id is listed in ColumnIds from the common pipeline definition. It
 * replaces the resource's column list with the filtered copy, and ids that match no column are
 * ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.UI.Models.CommonPipelineDefinition;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class CommonPipelineDefinitionRemoveColumnsCommand : ICommand
{
	private readonly CommonPipelineDefinitionResource _resource;

	public CommonPipelineDefinitionRemoveColumnsCommand(CommonPipelineDefinitionResource resource)
	{
		_resource = resource;
		// Starts empty, so Execute with no ids keeps all columns.
		ColumnIds = new List<Guid>();
	}

	public List<Guid> ColumnIds { get; set; }

	public void Execute()
	{
		// This is a deferred query, so each Contains check runs the Select again: 3 ids against 10
		// columns builds up to 30 typed ids.
		var typedIds = ColumnIds.Select(id => new CommonPipelineColumnId(id));
		_resource.Data.Columns = _resource.Data.Columns
			.Where(c => !typedIds.Contains(c.Id))
			.ToList();
	}

	public void Revert()
	{
		throw new NotImplementedException();
	}
}
