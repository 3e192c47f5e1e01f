/*
 * Holds a query script together with its join template for one CTE query component.
 */
namespace ObmeDor.CalculationTemplates.Metadata
{
    public record CteQueryComponentMetadataModel(string QueryScript, string JoinTemplate);
}
