/*
 * Measures how a scorecard HTML fragment lays out at a given page width. Measure builds a copy of
 * the fragment with a measurement style sheet added after its own sheets, keeping its scripts,
 * client object builders and contents. The print page factory turns that copy into a page at the
 * given width. The HTML measurer then returns the ScorecardMeasurement that the column fitter and
 * paginator read.
 */
namespace GarmeFen.Portal.Printing.Resources.Scorecards
{
    using GarmeFen.Core;
    using GarmeFen.Portal.Printing.Phantom.Measurer;
    using GarmeFen.Resources;
    using Pelvazo.Web.Core;
    using Pelvazo.Web.Core.StyleSheets;
    using System.Collections.Generic;
    using System.Linq;

    using HtmlFragment.Scripts;
    using GarmeFen.Resources.Printing;
    using Printing;

    public class ScorecardFragmentMeasurer
        : IScorecardFragmentMeasurer
    {
        private readonly IPrintPageFactory printPageFactory;
        private readonly IScorecardHtmlMeasurer measurer;
        private readonly IEmbeddedTextReader embeddedTextReader;

        public ScorecardFragmentMeasurer(IPrintPageFactory printPageFactory, IScorecardHtmlMeasurer measurer, IEmbeddedTextReader embeddedTextReader)
        {
            this.printPageFactory = printPageFactory;
            this.measurer = measurer;
            this.embeddedTextReader = embeddedTextReader;
        }

        public ScorecardMeasurement Measure(IScriptedHtmlFragment fragment, Pixels pageWidth)
        {
            var measurableFragment = CreateMeasurableFragment(fragment);
            var scorecardHtml = printPageFactory.Create(measurableFragment, pageWidth);
            return measurer.MeasureScorecard(scorecardHtml);
        }

        private IScriptedHtmlFragment CreateMeasurableFragment(IScriptedHtmlFragment fragment)
        {
            // The caller's fragment is left unchanged; only this new fragment carries the extra
            // sheet.
            return new ScriptedHtmlFragment(fragment.StyleSheets.Concat(MeasurementStyles), fragment.Scripts, fragment.ClientObjectBuilders, fragment.Contents);
        }

        private IEnumerable<IStyleSheet> MeasurementStyles
        {
            get
            {
                // A new EmbeddedStyleSheet is created on each enumeration, read from this class's
                // assembly through the injected text reader.
                yield return new EmbeddedStyleSheet("GarmeFen.Portal.Styles.Print.Resources.ScorecardMeasurementStyles.less", GetType().Assembly, embeddedTextReader);
            }
        }
    }
}
