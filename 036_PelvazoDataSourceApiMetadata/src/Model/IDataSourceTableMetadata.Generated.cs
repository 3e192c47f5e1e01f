/*
 * Text keys a source uses to label its tables in singular and plural form, plus a tooltip key.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IDataSourceTableMetadata
    {
        string SingularTableLabelKey { get; }
        string PluralTableLabelKey { get; }
        string TooltipKey { get; }
    }
}
