/*
 * Supplies a fixed markdown prompt section describing the members, columns, rows and cells of a
 * pivot-table result. It is shared by the reporting prompt and the provider's support prompt.
 */
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Copilot.ReportingPrompts;

[SingleInstance(As = [typeof(TalkDataToMeCoreConcepts)])]
public class TalkDataToMeCoreConcepts
{
	public string Prompt =>
		"""
		# Talk Data To Me (TDTM) Core Concepts

		## Data structure for pivot tables (cell set result):
		- **Members**: An array of member objects, each representing a unique data point in the pivot table.
		- **Columns**: An array of column names that represent the fields in the pivot table.
		- **Rows**: An array of row objects, each representing a unique row in the pivot table.
		- **Cells**: An array of cell values corresponding to the columns for that row.
		""";
}
