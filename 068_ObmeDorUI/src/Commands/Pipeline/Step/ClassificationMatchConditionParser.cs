/*
 * Splits a wildcard pattern into match conditions: each '*' becomes ZeroOrMoreCharacters, each '.'
 * becomes SingleCharacter, and each run of other characters becomes one string condition.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ObmeDor.SqlGraph;

namespace ObmeDor.UI.Commands.Pipeline.Step
{
    public class ClassificationMatchConditionParser : IClassificationMatchConditionParser
    {
        public IEnumerable<MatchCondition> ParseMatchString(string value)
        {
            // An empty value yields one empty string condition. The regex then finds only an empty
            // match, which the length check drops.
            if (value.Length == 0)
                yield return MatchCondition.StringCondition(string.Empty);

            // For "ab*c." the matches are "ab", "*", "c", "." and a trailing empty match. This
            // gives String(ab), ZeroOrMore, String(c), SingleCharacter.
            foreach (Match match in new Regex(@"([\.\*])|([^\.\*]*)").Matches(value))
            {
                if(match.Value == "*")
                    yield return MatchCondition.ZeroOrMoreCharacters;
                else if (match.Value == ".")
                    yield return MatchCondition.SingleCharacter;
                else if(match.Value is { Length: > 0 })
                    yield return MatchCondition.StringCondition(match.Value);
            }
        }
    }
}
