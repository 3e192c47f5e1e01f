/*
 * Null-object printable pivot table, returned by PrintablePivotTableFactory when no print snapshot
 * exists: every text member is empty and the annotation sequence yields nothing, so callers handle
 * it like a real table.
 */
using System.Collections.Generic;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;

namespace GarmeFen.Portal.Printing.Resources.PivotTables
{
    public class EmptyPrintablePivotTable : IPrintablePivotTable
    {
        /// <summary>
        /// The instance.
        /// </summary>
        public static readonly EmptyPrintablePivotTable Instance = new EmptyPrintablePivotTable();

        /// <summary>
        /// The private constructor keeps Instance as the only object of this type.
        /// </summary>
        private EmptyPrintablePivotTable()
        {
        }

        public string Html
        {
            get { return string.Empty; }
        }

        public string Style
        {
            get { return string.Empty; }
        }

        public string Footnotes
        {
            // Empty rather than null, so PivotTableHtmlFragmentFactory.CreateFootnotesOnly still
            // builds a measured fragment from it instead of returning FootnotesFragment.Empty.
            get { return string.Empty; }
        }

        public IEnumerable<AnnotatedCell> Annotations
        {
            get { yield break; }
        }
    }
}
