/*
 * Holds a finished printed pivot table: its page fragments in order, the footnotes fragment and
 * the stylesheet that fixes cell sizes. Pages are copied into a list at construction, so a lazily
 * built page sequence is evaluated once. HeadPage and TailPages split that list into the first
 * page and the rest.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Portal.Printing.HtmlFragment;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Printing.Resources.PivotTables
{
    public class PrintablePivotTableHtmlDocument
    {
        public static readonly PrintablePivotTableHtmlDocument Empty = new PrintablePivotTableHtmlDocument(Enumerable.Empty<IMeasuredHtmlFragment>(), FootnotesFragment.Empty, StyleSheet.Empty); 
        private FootnotesFragment _footnotes;
        private readonly IEnumerable<IMeasuredHtmlFragment> _pivotTablePages;

        public PrintablePivotTableHtmlDocument(IEnumerable<IMeasuredHtmlFragment> pivotTablePages, FootnotesFragment footnotes, IStyleSheet style)
        {
            _footnotes = footnotes;
            _pivotTablePages = pivotTablePages.ToList();
            DimensionsStyle = style;
        }

        public IMeasuredHtmlFragment HeadPage
        {
            // With no pages the empty measured fragment is returned, so callers need no empty
            // check.
            get { return _pivotTablePages.DefaultIfEmpty(EmptyMeasuredHtmlFragment.Instance).First(); }
        }

        public IEnumerable<IMeasuredHtmlFragment> TailPages
        {
            // Empty when there are zero or one pages.
            get { return _pivotTablePages.Skip(1); }
        }

        public IEnumerable<IMeasuredHtmlFragment> AllPages
        {
            get { return _pivotTablePages; }
        }

        public IStyleSheet DimensionsStyle { get; private set; }

        public FootnotesFragment Footnotes
        {
            get { return _footnotes; }
        }
    }
}
