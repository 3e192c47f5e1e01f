using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using DiffMatchPatch;

namespace Pelvazo.Web.Core.Models.Summaries.DifferenceNodes
{
    /// <summary>
    /// Builds text differences with diff-match-patch, cleaned up to whole words and phrases so a
    /// reader sees the changed parts rather than scattered characters.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IStringDiffBuilder) })]
    public class StringDiffBuilder : IStringDiffBuilder
    {
        public LegacyStringDiff Build(string fromValue, string toValue)
        {
            var diffs = Diff(fromValue, toValue);
            return new LegacyStringDiff(
                diffs.Where(d => d.operation != Operation.INSERT).ToList(),
                diffs.Where(d => d.operation != Operation.DELETE).ToList());
        }

        public IEnumerable<StringDiff> Build(IReadOnlyCollection<string> values)
        {
            var first = values.FirstOrDefault() ?? string.Empty;
            return values.Select(v => new StringDiff(v, Diff(first, v ?? string.Empty)));
        }

        private static List<Diff> Diff(string from, string to)
        {
            var dmp = new diff_match_patch();
            var diffs = dmp.diff_main(from, to);
            dmp.diff_cleanupSemantic(diffs);
            return diffs;
        }
    }
}
