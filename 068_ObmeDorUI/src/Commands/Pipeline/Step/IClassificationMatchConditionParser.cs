/*
 * Parses a match string into a sequence of classification match conditions.
 */
using System.Collections.Generic;
using ObmeDor.SqlGraph;

namespace ObmeDor.UI.Commands.Pipeline.Step {
    public interface IClassificationMatchConditionParser {
        IEnumerable<MatchCondition> ParseMatchString(string value);
    }
}
