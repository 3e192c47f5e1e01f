/*
 * Creates measured fragments that share one measurer and take the page width per call. A plain
 * string is first wrapped in a ScriptedHtmlFragment with no style sheets. Measuring waits until
 * Height is read.
 */
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.HtmlFragment
{
    public class MeasuredScriptedHtmlFragmentFactory : IMeasuredScriptedHtmlFragmentFactory
    {
        private IHtmlFragmentMeasurer _measurer;

        public MeasuredScriptedHtmlFragmentFactory(IHtmlFragmentMeasurer measurer)
        {
            _measurer = measurer;
        }

        public IMeasuredHtmlFragment Create(string contents, Pixels pageWidth)
        {
            return new MeasuredHtmlFragment(new ScriptedHtmlFragment(contents), _measurer, pageWidth);
        }

        public IMeasuredHtmlFragment Create(IScriptedHtmlFragment fragment, Pixels pageWidth)
        {
            return new MeasuredHtmlFragment(fragment, _measurer, pageWidth);
        }
    }
}
