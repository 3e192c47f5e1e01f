/*
 * Names the six columns of the texts-to-translate table.
 * SageX3Schema.SchemaTextsToTranslate.TextsToTranslateColumns implements it.
 */
namespace Pelvazo.DataSource.SageX3.Api
{
    public interface ITextToTranslateColumns
    {
        DomainColumnName Language { get; }
        DomainColumnName Table { get; }
        DomainColumnName Text { get; }
        DomainColumnName Identifier2 { get; }
        DomainColumnName Identifier1 { get; }
        DomainColumnName Field { get; }
    }
}
