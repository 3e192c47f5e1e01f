/*
 * Turns a sequence of annotated cells into a sequence of integer footnote offsets.
 */
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;

namespace GarmeFen.Portal.Printing.Resources.PivotTables
{
	public interface IFootnoteOffsetFactory
    {
		IEnumerable<int> Create(IEnumerable<AnnotatedCell> annotations);
    }
}
