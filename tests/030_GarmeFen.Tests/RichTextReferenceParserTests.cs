using System;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Resources.RichTextObjects;
using Xunit;

namespace GarmeFen.Resources.Tests
{
    // The references a rich text keeps on save are the ones its content still names.
    public class RichTextReferenceParserTests
    {
        [Fact]
        public void A_reference_in_content_with_an_unclosed_tag_is_still_found()
        {
            var id = Guid.NewGuid();
            var content = new LocalizableString("<div><p>Sales: <span class=\"PelvazoResourceReference:" + id.ToString("B") + "\">total</span>");

            var found = new RichTextReferenceParser("PelvazoResourceReference").Parse(content).ToList();

            Assert.Equal(new[] { id }, found);
        }
    }
}
