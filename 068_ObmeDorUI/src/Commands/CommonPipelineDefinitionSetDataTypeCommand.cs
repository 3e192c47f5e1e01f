/*
 * Changes the data type of one column of the common pipeline definition. The view-model data type
 * and optional length are converted through the pipeline provider, then assigned to the column
 * whose id equals ColumnId.
 */
using System;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class CommonPipelineDefinitionSetDataTypeCommand : ICommand
{
    private readonly CommonPipelineDefinitionResource _resource;
    private readonly IPipelineProvider _pipelineProvider;

    public CommonPipelineDefinitionSetDataTypeCommand(CommonPipelineDefinitionResource resource, IPipelineProvider pipelineProvider)
    {
        _resource = resource;
        _pipelineProvider = pipelineProvider;
    }

    public Guid ColumnId { get; set; }
    public DataType DataType { get; set; }
    public int? Length { get; set; }

    public void Execute()
    {
        var typedId = new CommonPipelineColumnId(ColumnId);
        var dataType = DataTypeViewModelConverter.FromViewModel(DataType, Length, _pipelineProvider);

        // Unlike the add and remove commands, this changes the existing column object in place
        // instead of replacing the list. Single throws if the id matches zero or several columns.
        _resource.Data.Columns.Single(c => c.Id == typedId).DataType = dataType;
    }

    public void Revert()
    {
        throw new NotImplementedException();
    }
}
