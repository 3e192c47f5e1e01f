/*
 * Holds a query, its parameter column names and the response output summary as one immutable
 * value.
 */
using System.Collections.Generic;


namespace ObmeDor.SummaryModel
{
	/// <summary>
	/// Record equality compares Query, ParameterColumns and ResponseOutput, each by its own Equals.
	/// </summary>
	public record OpenAIConfigurationSummary(
		string                     Query,
		IReadOnlyList<string>      ParameterColumns,
		RestOutputColumnSummary    ResponseOutput
		)
		: IRestSettingsConfigurationSummary;
}
