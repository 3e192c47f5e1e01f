/*
 * Immutable holder of three text keys for a data source's singular table label, plural table label
 * and tooltip, set once in the constructor.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class DataSourceTableMetadata : IDataSourceTableMetadata
    {
        public DataSourceTableMetadata(string singularTableLabelKey, string pluralTableLabelKey, string tooltipKey)
        {
            SingularTableLabelKey = singularTableLabelKey;
            PluralTableLabelKey = pluralTableLabelKey;
            TooltipKey = tooltipKey;
        }

        public string SingularTableLabelKey { get; }
        public string PluralTableLabelKey { get; }
        public string TooltipKey { get; }
    }
}
