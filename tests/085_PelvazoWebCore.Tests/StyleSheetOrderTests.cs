/*
 * Checks that StyleSheetSorter orders sheets so that each comes after the sheets it depends on,
 * whatever order they are given in.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Web.Core.StyleSheets;
using Xunit;

namespace Pelvazo.Web.Core.Tests
{
    public class StyleSheetOrderTests
    {
        private class Sheet(string id, params string[] dependencies) : IStyleSheet
        {
            public string Id => id;
            public Less Content => null;
            public IEnumerable<string> Dependencies => dependencies;
            public string Hash() => id;
        }

        [Fact]
        public void Style_sheets_compile_after_the_sheets_they_depend_on()
        {
            // "theme" also depends on "not-loaded", which is absent from the list; the expected
            // order shows such a dependency is skipped rather than failing the sort.
            var sheets = new IStyleSheet[] { new Sheet("app", "theme"), new Sheet("theme", "base", "not-loaded"), new Sheet("base") };

            var order = new StyleSheetSorter().Order(sheets).Select(s => s.Id);

            Assert.Equal(new[] { "base", "theme", "app" }, order);
        }
    }
}
