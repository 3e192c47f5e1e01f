/*
 * Holds one picklist member: a caption and its underlying value, each paired with its data type.
 */
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Pipelines.Picklists
{
    public record EnumRow(DataTypeWithValue Caption, DataTypeWithValue Value);
}
