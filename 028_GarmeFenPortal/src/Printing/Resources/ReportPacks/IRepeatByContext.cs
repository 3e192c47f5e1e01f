/*
 * A filter provider that also carries the captions of its repeat-by context.
 */
using System.Collections.Generic;
using Pelvazo.Query.Filters;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
	public interface IRepeatByContext : IFilterProvider
	{
		IEnumerable<string> Captions { get; }
	}
}
