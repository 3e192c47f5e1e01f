/*
 * Diffs two strings into a legacy diff, or many strings into a sequence of string diffs.
 */
using System.Collections.Generic;

namespace Pelvazo.Web.Core.Models.Summaries.DifferenceNodes 
{
    public interface IStringDiffBuilder 
    {
        LegacyStringDiff Build(string fromValue, string toValue);

        IEnumerable<StringDiff> Build(IReadOnlyCollection<string> values);
    }
}
