using System.Collections;
using System.Collections.Generic;

namespace Pelvazo.Web.Core.StyleSheets
{
    /// <summary>
    /// The sheets handed to the compiler for one style sheet: the sheet itself, so its Less content
    /// is compiled (and cached under its hash) on its own.
    /// </summary>
    public class StyleSheetCompilationSource : IEnumerable<IStyleSheet>
    {
        private readonly IStyleSheet _styleSheet;

        public StyleSheetCompilationSource(IStyleSheet styleSheet)
        {
            _styleSheet = styleSheet;
        }

        public IEnumerator<IStyleSheet> GetEnumerator()
        {
            yield return _styleSheet;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
