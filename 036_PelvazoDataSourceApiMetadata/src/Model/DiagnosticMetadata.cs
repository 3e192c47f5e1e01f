/*
 * Immutable record naming one diagnostic by key, with label and tooltip keys.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public record DiagnosticMetadata(string Key, string LabelKey, string TooltipKey);
}
