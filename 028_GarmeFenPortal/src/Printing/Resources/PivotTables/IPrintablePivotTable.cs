/*
 * Holds a printable pivot table as HTML, style and footnote strings, plus its annotated cells.
 */
using System.Collections.Generic;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;

namespace GarmeFen.Portal.Printing.Resources.PivotTables
{
	public interface IPrintablePivotTable
	{
		string Html { get; }
		string Style { get; }
		string Footnotes { get; }
		IEnumerable<AnnotatedCell> Annotations { get; }
	}
}
