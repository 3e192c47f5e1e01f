/*
 * Wraps a fragment's HTML in div elements carrying CSS classes, keeping its style sheets. For
 * scripted fragments it also keeps the scripts and client object builders. The IHtmlFragment
 * overload returns a plain HtmlFragment, which carries only contents and style sheets. Create
 * nests one div per class by folding the class list over the contents, while CreateWithInlineStyle
 * adds a single div that may also carry a style attribute.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using Pelvazo.Text;

namespace GarmeFen.Portal.Printing.HtmlFragment
{
    [SingleInstance(As = new[] { typeof(IWrappedHtmlFragmentFactory) })]
    public class WrappedHtmlFragmentFactory : IWrappedHtmlFragmentFactory
    {
        public IHtmlFragment Create(IHtmlFragment fragment, params string[] innerToOuterWrappedClasses)
        {
            var content = WrapContent(fragment, innerToOuterWrappedClasses);

            return new Printing.HtmlFragment.HtmlFragment(fragment.StyleSheets, content);
        }

        public IScriptedHtmlFragment Create(IScriptedHtmlFragment fragment, params string[] innerToOuterWrappedClasses)
        {
            var content = WrapContent(fragment, innerToOuterWrappedClasses);

            return new ScriptedHtmlFragment(fragment.StyleSheets, fragment.Scripts, fragment.ClientObjectBuilders, content);
        }

        public IScriptedHtmlFragment CreateWithInlineStyle(IScriptedHtmlFragment fragment, string wrappedClass, string inlineStyle)
        {
            var content = HtmlStyleWrapper.CssClassedAndInlineStyledContent(fragment.Contents, wrappedClass, inlineStyle);

            return new ScriptedHtmlFragment(fragment.StyleSheets, fragment.Scripts, fragment.ClientObjectBuilders, content);
        }

        // The first class wraps the contents directly, and each later class wraps the previous
        // result. Classes a then b around x give <div class="b"><div class="a">x</div></div>, and
        // no classes return the contents unchanged.
        private static string WrapContent(IHtmlFragment fragment, IEnumerable<string> innerToOuterWrappedClasses)
        {
            return innerToOuterWrappedClasses.Aggregate(fragment.Contents, HtmlStyleWrapper.CssClassedContent);
        }

        private static class HtmlStyleWrapper
        {
            private const string CssClassedTemplate = "<div class=\"{0}\">{1}</div>";
            private const string CssClassedAndInlineStyledTemplate = "<div class=\"{0}\"{1}>{2}</div>";
            private const string InlineStyleTemplate = " style=\"{0}\"";

            public static string CssClassedContent(string content, string cssClasses)
            {
                return CssClassedTemplate.FormatWith(cssClasses, content);
            }

            public static string CssClassedAndInlineStyledContent(string content, string cssClasses, string inlineStyles)
            {
                // The style attribute, with its leading space, appears only for non-blank styles.
                // Class c, style color:red and contents x give <div class="c"
                // style="color:red">x</div>, while a blank style gives <div class="c">x</div>.
                var inlineStyleAttribute = inlineStyles.IsNotEmptyOrWhiteSpace() ? InlineStyleTemplate.FormatWith(inlineStyles) : string.Empty;

                return CssClassedAndInlineStyledTemplate.FormatWith(cssClasses, inlineStyleAttribute, content);
            }
        }
    }
}
