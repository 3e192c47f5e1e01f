/*
 * Filters a section, either alone or under a repeat-by context, into a filtered section.
 */
using GarmeFen.Core;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
	public interface ISectionFilterer
    {
		IFilteredSection Filter(ISection section);
		IFilteredSection Filter(ISection section, IRepeatByContext repeatByContext);
    }
}
