/*
 * Supplies a fixed Markdown section that describes the structure of a cell set result to the
 * model.
 */
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Copilot.ReportingPrompts;

[SingleInstance(As = [typeof(ReportingCoreConcepts)])]
public class ReportingCoreConcepts
{
	public string Prompt
	{
		get
		{
			// Raw string literal: the indentation before the closing quotes is stripped from each
			// line, so the content starts at column zero.
			return """
			       # Talk Data To Me (TDTM) Core Concepts

			       ## Data structure for pivot tables (cell set result):
			       - **Members**: An array of member objects, each representing a unique data point in the pivot table.
			       - **Columns**: An array of column names that represent the fields in the pivot table.
			       - **Rows**: An array of row objects, each representing a unique row in the pivot table.
			       - **Cells**: An array of cell values corresponding to the columns for that row.
			       """;
		}
	}
}
