/*
 * Builds a select statement the way the query generators assemble it, two members on the columns
 * and a cube name, and checks the exact text MdxPrinter produces as a visitor.
 */
using Pelvazo.Mdx.MdxClass;
using Xunit;

namespace Pelvazo.Mdx.MdxClass.Tests
{
    public class MdxPrintingTests
    {
        [Fact]
        public void A_select_built_as_the_query_generators_build_it_prints_as_MDX()
        {
            var columns = new MdxSet()
                .Member(new Member().Dimension("Measures").Dimension("Sales Amount"))
                .Member(new Member().Dimension("Date").Dimension("Calendar").Key("2026"));
            var query = new SelectStatement().Select(columns).From("Sales");

            var printer = new MdxPrinter();
            query.AcceptVisitor(printer);

            // Line endings are normalised to \n so the text matches on any platform; a member
            // given by Key prints with the & prefix.
            Assert.Equal(
                "SELECT\n\t{\n\t\t[Measures].[Sales Amount]\n\t, \n\t\t[Date].[Calendar].&[2026]\n\t} ON AXIS (0)\n\nFROM\n\tSales\n",
                printer.Result.Replace("\r\n", "\n"));
        }
    }
}
