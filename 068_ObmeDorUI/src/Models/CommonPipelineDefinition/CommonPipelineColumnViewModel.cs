/*
 * Adapts a domain pipeline column for the UI. Every property reads from or writes to the wrapped
 * column, so a setter changes that column object in place rather than a copy held here. Name and
 * Description use only the default-culture value of each localized text.
 */
using System.Diagnostics.CodeAnalysis;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.UI.Models.Shared;

namespace ObmeDor.UI.Models.CommonPipelineDefinition;

[UsedInTypeScript]
[SuppressMessage("ReSharper", "NotAccessedField.Local")]
public class CommonPipelineColumnViewModel
{
    private readonly CommonPipelineColumn _commonPipelineColumn;

    public CommonPipelineColumnViewModel(CommonPipelineColumn commonPipelineColumn)
    {
        _commonPipelineColumn = commonPipelineColumn;
    }

    public Guid Id => (Guid)_commonPipelineColumn.Id;

    public string Name
    {
        get => _commonPipelineColumn.Name.DefaultCultureValue;
        set => _commonPipelineColumn.Name.SetDefaultCultureValue(value);
    }

    public string Description
    {
        get => _commonPipelineColumn.Description.DefaultCultureValue;
        set => _commonPipelineColumn.Description.SetDefaultCultureValue(value);
    }

    public bool Optional
    {
        get => _commonPipelineColumn.Optional;
        set => _commonPipelineColumn.Optional = value;
    }

    /// <summary>
    /// Each read builds a new data type view model from the column's current DataType.
    /// </summary>
    public DataTypeViewModel DataType => DataTypeViewModelConverter.ToViewModel(_commonPipelineColumn.DataType);
}
