// Stand-in for Microsoft.Ajax.Utilities (AjaxMin, not served): the members 028 calls; NUglify does
// the minifying with the same settings.
using System.Linq;
using NUglify;

namespace Microsoft.Ajax.Utilities
{
    public enum OutputMode
    {
        SingleLine,
        MultipleLines
    }

    public enum CssColor
    {
        Strict,
        Hex,
        Major,
        NoSwap
    }

    public enum LocalRenaming
    {
        KeepAll,
        KeepLocalizationVars,
        CrunchAll
    }

    public class CssSettings
    {
        public CssColor ColorNames { get; set; } = CssColor.Strict;
        public int LineBreakThreshold { get; set; } = int.MaxValue - 1000;
        public bool MinifyExpressions { get; set; } = true;
        public OutputMode OutputMode { get; set; } = OutputMode.SingleLine;
        public bool TermSemicolons { get; set; }
    }

    public class CodeSettings
    {
        public bool CollapseToLiteral { get; set; } = true;
        public int LineBreakThreshold { get; set; } = int.MaxValue - 1000;
        public bool InlineSafeStrings { get; set; } = true;
        public LocalRenaming LocalRenaming { get; set; } = LocalRenaming.CrunchAll;
        public bool MacSafariQuirks { get; set; } = true;
        public bool MinifyCode { get; set; } = true;
        public OutputMode OutputMode { get; set; } = OutputMode.SingleLine;
        public bool RemoveFunctionExpressionNames { get; set; } = true;
    }

    /// <summary>
    /// Minifies style sheets and scripts. As the original, errors don't throw: what could be
    /// minified is returned, and <see cref="ErrorList"/> holds the messages.
    /// </summary>
    public class Minifier
    {
        /// <summary>
        /// In this stub the list holds the error messages as plain strings, and each minify call
        /// replaces it with the errors of that call alone; AjaxMin's ErrorList holds ContextError
        /// objects instead.
        /// </summary>
        public System.Collections.Generic.IList<string> ErrorList { get; private set; } = new System.Collections.Generic.List<string>();

        public string MinifyStyleSheet(string source, CssSettings settings)
        {
            var result = Uglify.Css(source ?? string.Empty, new NUglify.Css.CssSettings
            {
                ColorNames = Same<NUglify.Css.CssColor>(settings.ColorNames),
                LineBreakThreshold = settings.LineBreakThreshold,
                MinifyExpressions = settings.MinifyExpressions,
                OutputMode = Same<NUglify.OutputMode>(settings.OutputMode),
                TermSemicolons = settings.TermSemicolons
            });
            return Result(result);
        }

        public string MinifyJavaScript(string source, CodeSettings settings)
        {
            var result = Uglify.Js(source ?? string.Empty, new NUglify.JavaScript.CodeSettings
            {
                CollapseToLiteral = settings.CollapseToLiteral,
                LineBreakThreshold = settings.LineBreakThreshold,
                InlineSafeStrings = settings.InlineSafeStrings,
                LocalRenaming = Same<NUglify.JavaScript.LocalRenaming>(settings.LocalRenaming),
                MacSafariQuirks = settings.MacSafariQuirks,
                MinifyCode = settings.MinifyCode,
                OutputMode = Same<NUglify.OutputMode>(settings.OutputMode),
                RemoveFunctionExpressionNames = settings.RemoveFunctionExpressionNames
            });
            return Result(result);
        }

        // NUglify's enums carry the same member names.
        private static T Same<T>(System.Enum value) => (T)System.Enum.Parse(typeof(T), value.ToString());

        private string Result(UglifyResult result)
        {
            ErrorList = result.Errors.Select(e => e.ToString()).ToList();
            return result.Code ?? string.Empty;
        }
    }
}
