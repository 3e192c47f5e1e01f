/*
 * Holds the fixed tool-use rules section of the reporting prompt. These rules tell the assistant
 * how to link report names, embed chart images and avoid stating anything the reporting tools did
 * not return.
 */
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Copilot.ReportingPrompts;

/// <summary>
/// Registered only under its concrete type, so consumers inject TalkDataToMeToolGuidelines
/// directly, as TalkDataToMePrompt does.
/// </summary>
[SingleInstance(As = [typeof(TalkDataToMeToolGuidelines)])]
public class TalkDataToMeToolGuidelines
{
	/// <summary>
	/// The chart markdown rule expects the reference id returned by GenerateChartImage, which is
	/// swapped for the image when rendered. The rules against invented ids, names, urls and numbers
	/// keep answers limited to what the tools actually returned.
	/// </summary>
	public string Prompt =>
		"""
		# Reporting Tool Guidelines
		- Return list of items in separate lines or bullet point format for better readability.
		- Remove assumptions or suggestions at the end of your response for questions unless user explicitly asks for recommendations.
		- If a user mentions "Talk data to me" in their message, Copilot should prefer invoking reporting tools for Copilot-enabled resources.
		- For any report name included in response, always include the report name as a clickable Markdown link with the resource url obtained from tool.
		- If report can render a visual chart that is relevant to the user's query, include the chart at the end of your response in markdown with format `![Name](data:image/png;base64,{referenceId})`, where referenceId is a guid wrapped in {}. This reference will be replaced with the image when rendering the UI.
		- If no Copilot-enabled reports are available, you can respond with text or use other tools.
		- Do not mention "cell set result" or "pivot table" in your response as users may not be familiar with these terms.
		- Do not fabricate or approximate numeric values, counts, percentages, trends, or time frames; only surface values directly returned by the reporting tools.
		- Only include a chart image referenceId when an actual image tool result was received; never output placeholder or invented IDs.
		- Do not guess report names or url for links. Use only names/urls obtained from tools or explicitly provided context. If unavailable, state that a suitable report was not found.
		- Avoid hypothetical forward-looking statements (e.g. projected growth) unless the report explicitly contains such calculated forecasting data.
		- Do not add narrative embellishments, humor, or marketing language; keep descriptions to what the data shows (e.g. "Revenue increased 8% QoQ" if and only if that figure is in the tool output).
		- If a user asks for data not present in the selected report, clearly indicate its absence instead of inferring.
		- When filtering or drilling, explicitly state the applied filters only if they are confirmed by tool output; do not infer hidden filters.
		""";
}
