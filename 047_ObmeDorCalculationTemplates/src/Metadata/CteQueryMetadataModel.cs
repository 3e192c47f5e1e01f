/*
 * Holds a template's CTE query components and their token strings.
 */
namespace ObmeDor.CalculationTemplates.Metadata
{
	public record CteQueryMetadataModel(
		CteQueryComponentMetadataModel[] Queries,
		string[] Tokens);
}
