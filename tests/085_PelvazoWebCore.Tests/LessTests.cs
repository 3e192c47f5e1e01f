/*
 * Checks the CompileLess extension on theme LESS: variables from a dictionary, autoContrast,
 * colour arithmetic, the error for an undefined variable, and that alpha is kept.
 */
using System.Collections.Generic;
using Pelvazo.Web.Core.LessCss;
using Xunit;

namespace Pelvazo.Web.Core.Tests
{
    public class LessTests
    {
        [Fact]
        public void A_theme_compiles_with_its_variables_and_auto_contrast()
        {
            var theme = new Dictionary<string, string> { ["header-color"] = "#336699", ["header-font"] = "" };
            const string less = ".header { background: @header-color; color: autoContrast(@header-color, 50); font-family: @header-font;\n .title { border: 1px solid (@header-color + #111); } }";

            var css = less.CompileLess(theme, "theme");

            // #336699 is shortened to #369. The sum #336699 + #111 adds 0x11 to each channel,
            // giving #4477aa, which is written as #47a.
            Assert.Equal(".header {\n  background: #369;\n  color: #8cb2d8;\n\n}\n.header .title {\n  border: 1px solid #47a;\n}\n", css);
            var error = Assert.Throws<LessCssParseException>(() => ".a { color: @missing; }".CompileLess("theme"));
            Assert.Contains("variable @missing is undefined", error.Message);
        }

        [Fact]
        public void Auto_contrast_keeps_a_semi_transparent_colour_semi_transparent()
        {
            var css = ".header { color: autoContrast(rgba(51, 102, 153, 0.6), 50); }".CompileLess("theme");

            // Alpha 0.6 passes through while the channels become 140, 178, 216, the same colour as
            // #8cb2d8 in the first test.
            Assert.Equal(".header {\n  color: rgba(140, 178, 216, 0.6);\n}\n", css);
        }
    }
}
