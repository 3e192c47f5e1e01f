/*
 * Adapts a rendered pivot table to the printable table interface by rendering its table and
 * footnote controls to HTML strings and exposing its style text and annotated cells. Each property
 * renders again on every read; nothing is cached.
 */
using System.Collections.Generic;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;
using GarmeFen.Portal.Controls;

namespace GarmeFen.Portal.Printing.Resources.PivotTables
{
    public class RenderedPrintablePivotTable : IPrintablePivotTable
    {
        private RenderedPivotTable renderedPivotTable;

        public RenderedPrintablePivotTable(RenderedPivotTable pivotTable)
        {
            this.renderedPivotTable = pivotTable;
        }

        public string Html
        {
            get { return this.renderedPivotTable.Table.RenderSimpleControlAsString(); }
        }

        public string Style
        {
            get { return this.renderedPivotTable.Style.InnerText; }
        }

        public string Footnotes
        {
            get
            {
                // Returning null instead of an empty string is what makes
                // PivotTableHtmlFragmentFactory fall back to FootnotesFragment.Empty.
                if (this.renderedPivotTable.Footnotes != null)
                {
                    return this.renderedPivotTable.Footnotes.RenderSimpleControlAsString();
                }

                return null;
            }
        }

        public IEnumerable<AnnotatedCell> Annotations
        {
            get { return this.renderedPivotTable.Annotations; }
        }
    }
}
