/*
 * Creates the sequence of repeat-by contexts; it takes no arguments.
 */
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Resources.ReportPacks;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
	public interface IRepeatByContextFactory
    {
		IEnumerable<IRepeatByContext> Create();
    }
}
