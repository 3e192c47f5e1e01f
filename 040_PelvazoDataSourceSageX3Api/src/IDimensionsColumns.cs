/*
 * Names the six dimension table columns as domain column names.
 * SageX3Schema.Dimension.DimensionColumns supplies an implementation.
 */
namespace Pelvazo.DataSource.SageX3.Api
{
    public interface IDimensionsColumns
    {
        DomainColumnName ShortDescriptionTranslated { get; }
        DomainColumnName ShortDescription { get; }
        DomainColumnName DescriptionTranslated { get; }
        DomainColumnName Description { get; }
        DomainColumnName Dimension { get; }
        DomainColumnName DimensionTypeCode { get; }
    }
}
