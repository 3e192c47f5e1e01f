/*
 * Declares compiling a set of style sheets into one CSS string.
 */
using System.Collections.Generic;

namespace Pelvazo.Web.Core.StyleSheets
{
    public interface IStyleSheetCompiler
    {
        string CompileToCss(IEnumerable<IStyleSheet> styleSheets);
    }
}
