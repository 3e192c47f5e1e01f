/*
 * Pairs the measured HTML of a pivot table's footnotes with the annotated cells they belong to;
 * Empty combines the empty measured fragment with no annotations, for tables that have no
 * footnotes.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;
using GarmeFen.Portal.Printing.HtmlFragment;

namespace GarmeFen.Portal.Printing.Resources.PivotTables
{
    public class FootnotesFragment
    {
        public static readonly FootnotesFragment Empty = new FootnotesFragment(EmptyMeasuredHtmlFragment.Instance, Enumerable.Empty<AnnotatedCell>());
        
        public FootnotesFragment(IMeasuredHtmlFragment fragment, IEnumerable<AnnotatedCell> annotations)
        {
            Fragment = fragment;
            Annotations = annotations;
        }

        public IMeasuredHtmlFragment Fragment { get; private set; }
        public IEnumerable<AnnotatedCell> Annotations { get; private set; }
    }
}
