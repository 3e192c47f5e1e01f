/*
 * Compiles MDX text with MdxParser.Compile into the MdxClass model and prints it back with
 * MdxPrinter. Several tests also check that compiling the printed text again prints the same text.
 * What Compile returns depends on the input, so tests cast the result to List or
 * DataDefinitionStatement, or keep it as IMdxObject.
 */
using System.Text.RegularExpressions;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Mdx.Parser;
using Xunit;

namespace Pelvazo.Mdx.Parser.Tests
{
    public class MdxCompileTests
    {
        /// <summary>
        /// Whitespace runs collapse to one space and the ends are trimmed, so the printer's line
        /// breaks and indentation never affect a comparison.
        /// </summary>
        private static string Print(IMdxObject mdx)
        {
            var printer = new MdxPrinter();
            mdx.AcceptVisitor(printer);
            return Regex.Replace(printer.Result, @"\s+", " ").Trim();
        }

        [Fact]
        public void A_select_with_a_calculated_member_two_axes_and_a_slicer_compiles_into_the_model_and_prints_back()
        {
            const string mdx = "WITH MEMBER [Measures].[Double] AS [Measures].[Sales] * 2 "
                + "SELECT {[Measures].[Sales], [Measures].[Double]} ON COLUMNS, [Date].[Year].Members ON ROWS "
                + "FROM [Sales] WHERE ([Product].[Category].&[1])";

            string printed = Print(MdxParser.Compile(mdx));

            // The printer normalises keyword case (MEMBER becomes Member), turns COLUMNS and ROWS
            // into AXIS (0) and AXIS (1), and spaces the braces and commas.
            Assert.Equal("WITH Member [Measures].[Double] AS [Measures].[Sales] * 2 SELECT { [Measures].[Sales] , "
                + "[Measures].[Double] } ON AXIS (0), [Date].[Year].Members ON AXIS (1) FROM [Sales] "
                + "WHERE ([Product].[Category].&[1])", printed);
            // Compiling the printed form again must print the same text, so printer output is
            // itself valid parser input.
            Assert.Equal(printed, Print(MdxParser.Compile(printed)));
        }

        [Fact]
        public void A_malformed_statement_is_reported_with_its_line_and_character()
        {
            var error = Assert.Throws<MdxParseException>(() =>
                MdxParser.Compile("SELECT {[Measures].[Sales]} ON COLUMNS\nFROM [Sales] WHERE )"));

            Assert.Equal("Error parsing MDX near line 2, character 20", error.Message);
        }

        [Fact]
        public void Comments_are_skipped_and_functions_and_non_empty_axes_compile()
        {
            const string mdx = "SELECT NON EMPTY Crossjoin({[A].[B]}, [C].[D].Children) ON 0 /* rows */\n"
                + "FROM [Sales] -- the cube\nWHERE [X].[Y]";

            Assert.Equal("SELECT NON EMPTY Crossjoin( { [A].[B] }, [C].[D].Children ) ON AXIS (0) FROM [Sales] WHERE [X].[Y]",
                Print(MdxParser.Compile(mdx)));
        }

        [Fact]
        public void A_with_clause_body_compiles_to_a_list_of_with_expressions()
        {
            // With no WITH or SELECT around them, the MEMBER and SET definitions compile to a List
            // holding one WithExpression each.
            var list = (List)MdxParser.Compile("MEMBER [Measures].[A] AS 1 SET [S] AS {[Measures].[A]}");

            Assert.Equal(2, list.ExpressionList.Count);
            Assert.All(list.ExpressionList, e => Assert.IsType<WithExpression>(e));
        }

        [Fact]
        public void A_bare_expression_compiles_to_the_expression_itself()
        {
            IMdxObject expression = MdxParser.Compile("IIF([Measures].[A] > 0, [Measures].[A] / [Measures].[B], NULL)");

            Assert.IsNotType<List>(expression);
            // IIF prints as IIf, with a space inside each parenthesis.
            Assert.Equal("IIf( [Measures].[A] > 0, [Measures].[A] / [Measures].[B], NULL )", Print(expression));
        }

        [Fact]
        public void Cell_properties_that_are_keywords_compile_as_030_generates_them()
        {
            const string mdx = "SELECT {[Measures].[Sales]} ON 0 FROM [Sales] "
                + "CELL PROPERTIES back_color, format_string, language, value, formatted_value";

            string printed = Print(MdxParser.Compile(mdx));

            // Names such as language and value are accepted as cell property names and printed in
            // lower case, in their original order.
            Assert.EndsWith("FROM [Sales] CELL PROPERTIES back_color, format_string, language, value, formatted_value", printed);
            Assert.Equal(printed, Print(MdxParser.Compile(printed)));
        }

        [Fact]
        public void A_current_cube_action_keeps_its_name()
        {
            var statement = (DataDefinitionStatement)MdxParser.Compile("CREATE ACTION CURRENTCUBE.[Open Site] FOR CUBE AS (\"http://x\")");

            // The CURRENTCUBE. prefix is not part of ActionName, which keeps its square brackets.
            Assert.Equal("[Open Site]", ((CreateActionStatement)statement.DefinitionStatement).ActionName);
        }
    }
}
