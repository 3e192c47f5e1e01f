/*
 * Converts between a comma-separated in-clause string and its values. Joining escapes backslashes
 * and commas in each value, and splitting reverses those steps.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Autofac.AttributeExtensions;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance(As = new[] { typeof(IInClauseExpressionValueSplitter) })]
    public class InClauseExpressionValueSplitter : IInClauseExpressionValueSplitter
    {
        private const string SplitCharacter = ",";
        private const string EscapeCharacter = @"\";

        // A comma after an odd number of backslashes is escaped and kept. After an even number of
        // backslashes it separates values, so a\,b stays one value but a\\,b splits.
        private static readonly Regex SplitRegex = new Regex($@"(?<!($|[^\{EscapeCharacter}])(\{EscapeCharacter}\{EscapeCharacter})*?\{EscapeCharacter}){SplitCharacter}",
                RegexOptions.Compiled);

        // An empty input yields one empty value. Trimming happens after unescaping, so surrounding
        // whitespace is not kept.
        public IEnumerable<string> SplitExpressionValue(string expressionValue) =>
            SplitRegex.Split(expressionValue)
                .Select(UnescapeValue)
                .Select(v => v.Trim());

        public string JoinExpressionValues(IEnumerable<string> expressionValues) =>
            expressionValues.Select(v => v.EscapeByDoubling(EscapeCharacter))
                .Select(v => v.EscapeBy(SplitCharacter, EscapeCharacter)).Join(SplitCharacter);

        private static string UnescapeValue(string value) =>
            value.Replace($@"\{SplitCharacter}", SplitCharacter).UnescapeByDoubling(EscapeCharacter);
    }
}
