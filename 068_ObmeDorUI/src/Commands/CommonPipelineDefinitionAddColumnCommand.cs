/*
 * Appends a new column to the common pipeline definition held by the resource, built from the id,
 * name, description and data type sent with the command. Before the column is made, the view-model
 * data type and its optional length are turned into a domain data type through the pipeline
 * provider.
 */
using System;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class CommonPipelineDefinitionAddColumnCommand : ICommand
{
    private readonly CommonPipelineDefinitionResource _resource;
    private readonly IPipelineProvider _pipelineProvider;

    public CommonPipelineDefinitionAddColumnCommand(CommonPipelineDefinitionResource resource, IPipelineProvider pipelineProvider)
    {
        _resource = resource;
        _pipelineProvider = pipelineProvider;
    }

    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public DataType DataType { get; set; }
    public int? Length { get; set; }

    public void Execute()
    {
        var dataType = DataTypeViewModelConverter.FromViewModel(DataType, Length, _pipelineProvider);
        var name = new LocalizableString(Name);
        var description = new LocalizableString(Description);
        var column = new CommonPipelineColumn(new CommonPipelineColumnId(Id), name, description, dataType, false);

        // The column list is swapped for a new list, so the Columns setter is invoked. The id is
        // not checked, so a repeated id is appended too, and that makes the Single lookups in the
        // other column commands throw.
        _resource.Data.Columns = _resource.Data.Columns.Append(column).ToList();
    }

    public void Revert()
    {
        throw new NotImplementedException();
    }
}
