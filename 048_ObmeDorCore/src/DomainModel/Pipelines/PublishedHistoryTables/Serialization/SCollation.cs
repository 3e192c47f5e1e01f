/*
 * Serialized collation: a sort method, plus case and accent flags that matter only for dictionary
 * sort.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables.Serialization
{
    internal class SCollation
    {
        public SCollationSortMethod SortMethod { get; set; }
        public bool CaseSensitive { get; set; }
        public bool AccentSensitive { get; set; }
    }
}
