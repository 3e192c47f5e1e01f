/*
 * Updating output column settings with three constructors: name with id, id alone, or id with
 * update options, each forwarded unchanged to the base.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;

using ObmeDor.Core.Relational;

public class UnpivotPassThroughColumnSettings : UpdatingOutputColumnSettings
{
    public UnpivotPassThroughColumnSettings(DisplayName name, ColumnId columnId) : base(name, columnId)
    {
    }

    public UnpivotPassThroughColumnSettings(ColumnId columnId) : base(columnId)
    {
    }

    public UnpivotPassThroughColumnSettings(ColumnId columnId, ColumnUpdateOptions options)
        : base(options, columnId)
    {
    }
}
