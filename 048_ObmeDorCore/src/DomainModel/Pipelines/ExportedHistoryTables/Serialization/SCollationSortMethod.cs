/*
 * Lists collation sort methods, with Binary as 0 and Dictionary as 1.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization
{
    public enum SCollationSortMethod
    {
        Binary,
        Dictionary
    }
}
