/*
 * Reports the print title's height. It looks up page information for the current print settings
 * and reads the printable area's width. The title fragment factory builds a fragment at that
 * width, and the fragment's height is returned.
 */
using GarmeFen.Portal.Printing.Resources.RichTexts;
using GarmeFen.Resources;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.RichTextObjects.SerializationModel;

namespace GarmeFen.Portal.Printing.Phantom.Measurer
{
    public class TitleMeasurer : ITitleMeasurer
    {
        private readonly IHasPrintSettings _hasPrintSettings;
        private readonly ITitleFragmentFactory _titleFragmentFactory;
        private readonly IPrintPageInfoProvider _printPageInfoProvider;

        public TitleMeasurer(IHasPrintSettings hasPrintSettings, ITitleFragmentFactory titleFragmentFactory,
                IPrintPageInfoProvider printPageInfoProvider)
        {
            _hasPrintSettings = hasPrintSettings;
            _titleFragmentFactory = titleFragmentFactory;
            _printPageInfoProvider = printPageInfoProvider;
        }

        public Pixels MeasureTitleHeight()
        {
            var printableAreaWidth = this._printPageInfoProvider.Get(this._hasPrintSettings).GetPrintableAreaSize().Width;
            // Only the width is supplied; the height comes from the fragment the factory builds.
            GarmeFen.Portal.Printing.HtmlFragment.IMeasuredHtmlFragment fragmentHtml = this._titleFragmentFactory.Create( printableAreaWidth);
            return fragmentHtml.Height;
        }
    }
}
