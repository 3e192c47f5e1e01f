/*
 * Wraps the unscaled pivot table fragment factory so table fragments come out scaled. The
 * measurement path and the single-page path both render through the unscaled factory and then
 * through the scaler. The measurement path also appends an embedded measurement stylesheet, while
 * the page path attaches a height taken from pagination instead. Footnotes are passed through
 * unscaled.
 */
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards;
using GarmeFen.Portal.Printing.HtmlFragment;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;
using Pelvazo.Collections;
using Pelvazo.Olap.Query;
using Pelvazo.Web.Core.Content;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Printing.Resources.PivotTables
{
    public class ScaledPivotTableFragmentFactory : IScaledPivotTableFragmentFactory
    {
        private IPivotTableHtmlFragmentFactory unscaledFactory;
        private IPivotTableHtmlFragmentScaler fragmentScaler;
        private IEmbeddedStyleSheetFactory cssFactory;
        public ScaledPivotTableFragmentFactory(IPivotTableHtmlFragmentFactory unscaledFactory, IPivotTableHtmlFragmentScaler fragmentScaler, IEmbeddedStyleSheetFactory cssFactory)
        {
            this.unscaledFactory = unscaledFactory;
            this.fragmentScaler = fragmentScaler;
            this.cssFactory = cssFactory;
        }

        public IScriptedHtmlFragment CreateForDimensionMeasurement(IPagingRectangle pageRect, int footnotesOffset, float scaleFactor)
        {
            var scaledFragment = CreateScaledFragment(pageRect, footnotesOffset, scaleFactor);
            // The measurement stylesheet is appended after the scale sheet, so it comes last in
            // the list.
            return new ScriptedHtmlFragment(scaledFragment.StyleSheets.Append(PivotTableMeasurementStyles), scaledFragment.Scripts, scaledFragment.ClientObjectBuilders, scaledFragment.Contents);
        }

        private IStyleSheet PivotTableMeasurementStyles
        {
            // Loaded from a resource embedded in this class's assembly; the cast requires the
            // injected factory to also implement IAssemblyContentFactory, or it throws
            // InvalidCastException.
            get { return ((IAssemblyContentFactory<IStyleSheet>)this.cssFactory).Get(GetType().Assembly, "GarmeFen.Portal.Styles.Print.Resources.PivotTableMeasurementStyles.less"); }
        }

        public IMeasuredHtmlFragment CreateFragmentForSinglePage(IPagingRectangle pageRect, int footnotesOffset, float scaleFactor, PivotTablePage pivotTablePage)
        {
            var fragment = CreateScaledFragment(pageRect, footnotesOffset, scaleFactor);
            // The height is the row space the page uses, taken from pagination rather than
            // measured from the rendered HTML.
            return new PremeasuredHtmlFragment(fragment, (Pixels)pivotTablePage.Rows.SpaceUsed);
        }

        private IScriptedHtmlFragment CreateScaledFragment(IPagingRectangle pageRect, int footnotesOffset, float scaleFactor)
        {
            var unscaledFragment = this.unscaledFactory.Create(pageRect, footnotesOffset);
            return fragmentScaler.ScaleFragment(unscaledFragment, scaleFactor);
        }

        public FootnotesFragment CreateFootnotesOnly(Pixels pageWidth, IPagingRectangle pageRect)
        {
            // Footnotes skip the scaler, so they keep their natural size whatever the table's
            // scale.
            return unscaledFactory.CreateFootnotesOnly(pageWidth, pageRect);
        }
    }
}
