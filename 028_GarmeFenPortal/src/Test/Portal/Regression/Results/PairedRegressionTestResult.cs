/*
 * Pairs the expected and actual regression outputs of one resource and exposes per-part
 * comparisons, taking Path from the expected side. Passed depends only on the two ASCII
 * renderings, which are compared after stripping dash runs and whitespace. CSS and MDX are
 * compared exactly and do not affect Passed.
 */
using System.Text.RegularExpressions;
using GarmeFen.Portal.CellSetRegressionTesting.Results;
using Pelvazo.Text;

namespace Test.Portal.Regression.Results
{
    public class PairedRegressionTestResult
    {
        public PairedRegressionTestResult(IRegressionTestResourceResult expected,
            IRegressionTestResourceResult actual)
        {
            Expected = expected;
            Actual = actual;
        }

        public string Path => Expected.Path;

        public IRegressionTestResourceResult Expected { get; }

        public IRegressionTestResourceResult Actual { get; }

        public bool Passed => AsciiWithCaptionsMatch && AsciiWithUniqueNamesMatch;

        public bool CssMatches => Expected.Css == Actual.Css;

        public bool AsciiWithUniqueNamesMatch => CompareIgnoringWhiteSpace(Expected.AsciiWithUniqueNames, Actual.AsciiWithUniqueNames);
        
        public bool AsciiWithCaptionsMatch => CompareIgnoringWhiteSpace(Expected.AsciiWithCaptions, Actual.AsciiWithCaptions);

        public bool MdxMatches => Expected.Mdx == Actual.Mdx;
        
        private static bool CompareIgnoringWhiteSpace(string expected, string actual)
        {
            // Runs of two or more dashes are removed first, then all whitespace. Example: "|----|
            // a" and "|  --- |a" both become "||a", while a single "-" is kept.
            var expectedWithoutWhiteSpace = RemoveRepeatedDashes(expected).RemoveAllWhitespace();
            var actualWithoutWhitespace = RemoveRepeatedDashes(actual)?.RemoveAllWhitespace();
            return expectedWithoutWhiteSpace == actualWithoutWhitespace;
        }

        private static string RemoveRepeatedDashes(string input)
        {
            return input is null ? null : new Regex("-{2,}").Replace(input, "");
        }
    }
}
