/*
 * Settings for creating a history output column, adding a settable data type.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    public interface ICreatingOutputHistoryColumnSettings : ICreatingOutputColumnSettings
    {
        DataType DataType { get; set; }
    }
}
