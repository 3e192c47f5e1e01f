using System.Collections.Generic;
using DiffMatchPatch;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Models.Summaries.DifferenceNodes
{
    /// <summary>
    /// A change between two texts as the two sides show it: From holds the old text's pieces
    /// (equal or deleted), To the new text's (equal or inserted).
    /// </summary>
    public class LegacyStringDiff
    {
        public LegacyStringDiff(IReadOnlyList<Diff> from, IReadOnlyList<Diff> to)
        {
            From = from;
            To = to;
        }

        public IReadOnlyList<Diff> From { get; }
        public IReadOnlyList<Diff> To { get; }
    }

    /// <summary>
    /// One version of a text in a conflict, as pieces against the first version: equal, inserted
    /// (only in this version) or deleted (only in the first).
    /// </summary>
    [UsedInTypeScript]
    public class StringDiff
    {
        public StringDiff(string value, IReadOnlyList<Diff> diffs)
        {
            Value = value;
            Diffs = diffs;
        }

        public string Value { get; }
        public IReadOnlyList<Diff> Diffs { get; }
    }
}
