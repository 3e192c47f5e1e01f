using GarmeFen.Resources.Query.DomGenerators;
using Pelvazo.Mdx.MdxClass;
using Xunit;

namespace GarmeFen.Resources.Tests
{
    // A query part's unique name is parsed into 045's MDX model (what the generator puts in the
    // statement) and printed back by 045's printer unchanged: key lists and escaped brackets included.
    public class UniqueNameParserTests
    {
        [Theory]
        [InlineData("[Product].[Category].&[4]&[Bikes]")]
        [InlineData("[Measures].[Sales]]Amount]")]
        public void UniqueNameIsPrintedBackAsParsed(string uniqueName)
        {
            var member = new UniqueNameParser().Parse(uniqueName);

            Assert.Equal(uniqueName, MdxPrinter.Print(member));
        }
    }
}
