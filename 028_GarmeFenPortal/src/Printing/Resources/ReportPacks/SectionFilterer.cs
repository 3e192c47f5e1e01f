/*
 * Turns a section into a FilteredSection that uses the report pack filter provider. The
 * one-argument overload uses a NullRepeatByContext.
 */
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
	public class SectionFilterer : ISectionFilterer
	{
		private readonly IReportPackFilterProvider _filterProvider;

		public SectionFilterer(IReportPackFilterProvider filterProvider)
		{
			_filterProvider = filterProvider;
		}

		public IFilteredSection Filter(ISection section)
		{
			return Filter(section, new NullRepeatByContext());
		}

		public IFilteredSection Filter(ISection section, IRepeatByContext repeatByContext)
		{
			// A null section gives null rather than a wrapper, in both overloads.
			if (section == null)
				return null;

			return new FilteredSection(_filterProvider, section, repeatByContext);
		}
	}
}
