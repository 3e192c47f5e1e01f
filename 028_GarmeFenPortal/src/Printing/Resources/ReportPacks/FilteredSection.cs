/*
 * Wraps a report pack section so that its header and footer rich text carry the report pack's
 * filter providers for a given repeat-by context. Page numbering passes through unchanged.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Collections;
using Pelvazo.Query.Filters;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
	public class FilteredSection : IFilteredSection
	{
		private readonly IReportPackFilterProvider _filterProvider;
		private readonly ISection _section;
		private readonly IRepeatByContext _repeatByContext;

		public FilteredSection(IReportPackFilterProvider filterProvider, ISection section, IRepeatByContext repeatByContext)
		{
			_filterProvider = filterProvider;
			_section = section;
			_repeatByContext = repeatByContext;
		}

		/// <summary>
		/// Header and Footer call Filtered on every read, so each read clones and initialises
		/// again.
		/// </summary>
		public RichTextObject Header => Filtered(_section.Header);
		public RichTextObject Footer => Filtered(_section.Footer);
		public PageNumbering PageNumbering => _section.PageNumbering;

		private RichTextObject Filtered(ResourceReference<RichTextObject> richTextObject)
		{
			// A missing reference or a reference with no readable resource gives null rather than
			// an exception.
			if (richTextObject?.ResourceForRead == null)
				return null;

			// Filter providers are initialised on the object returned by Clone, not on
			// ResourceForRead itself.
			var resource = (RichTextObject)richTextObject.ResourceForRead.Clone();
			resource.FilterProviders.Init(_filterProvider.Providers(_repeatByContext));
			return resource;
		}
	}
}
