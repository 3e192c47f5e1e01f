/*
 * Wraps a fragment in elements carrying the given CSS classes, listed inner to outer, and keeps it
 * plain or scripted to match the input; CreateWithInlineStyle wraps a scripted fragment once with
 * a class and an inline style.
 */
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;

namespace GarmeFen.Portal.Printing.HtmlFragment
{
    public interface IWrappedHtmlFragmentFactory
    {
        /// <summary>
        /// With params, passing no classes gives an empty array.
        /// </summary>
        IHtmlFragment Create(IHtmlFragment fragment, params string[] innerToOuterWrappedClasses);
        IScriptedHtmlFragment Create(IScriptedHtmlFragment fragment, params string[] innerToOuterWrappedClasses);
        IScriptedHtmlFragment CreateWithInlineStyle(IScriptedHtmlFragment fragment, string wrappedClass, string inlineStyle);
    }
}
