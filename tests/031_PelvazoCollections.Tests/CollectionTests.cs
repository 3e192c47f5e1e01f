/*
 * Exercises collection helpers: live transposed views of row lists, key rewriting that merges
 * colliding dictionary values, comparisons of sequences as multisets, and batching of neighbouring
 * items with equal keys.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Pelvazo.Collections.Tests
{
    public class CollectionTests
    {
        [Fact]
        public void A_transposed_view_follows_its_data_and_transposes_back_to_it()
        {
            var rows = new List<IReadOnlyList<int>> { new List<int> { 1, 2, 3 }, new List<int> { 4, 5, 6 } };

            var columns = rows.Transpose();

            Assert.Equal(3, columns.Count);
            Assert.Equal(new[] { 2, 5 }, columns[1]);
            // Transposing the view again gives back the original list instance. The view reads
            // through to the rows, so a later write to rows[0][1] appears as columns[1][0].
            Assert.Same(rows, columns.Transpose());
            ((List<int>)rows[0])[1] = 9;
            Assert.Equal(9, columns[1][0]);
        }

        [Fact]
        public void Dictionary_keys_can_be_rewritten_with_colliding_values_merged()
        {
            var totals = new Dictionary<string, int> { ["a"] = 1, ["A"] = 2, ["b"] = 5 };

            // Upper-casing maps both "a" and "A" to "A", and the merge lambda adds their values, 1
            // and 2, into 3.
            totals.TransformKeysAndMergeValues(k => k.ToUpperInvariant(), (existing, moved) => existing + moved);

            Assert.Equal(new Dictionary<string, int> { ["A"] = 3, ["B"] = 5 }, totals);
        }

        [Fact]
        public void Unordered_comparison_counts_repeated_items()
        {
            // With false the order is ignored but counts still matter, so {1,1,2} and {1,2,2}
            // differ. Without the argument order counts, so {1,2} and {2,1} differ.
            Assert.True(new[] { 1, 2, 2 }.AreEqual(new[] { 2, 1, 2 }, false));
            Assert.False(new[] { 1, 1, 2 }.AreEqual(new[] { 1, 2, 2 }, false));
            Assert.False(new[] { 1, 2 }.AreEqual(new[] { 2, 1 }));
        }

        [Fact]
        public void Runs_of_equal_keys_batch_together_only_when_neighbouring()
        {
            // The keys run a, a, b, a, giving three batches, because the last "a" is not next to
            // the first run.
            var batches = new[] { "a1", "a2", "b1", "a3" }.BatchBy(s => s[0]).Select(b => string.Join(",", b)).ToArray();

            Assert.Equal(new[] { "a1,a2", "b1", "a3" }, batches);
        }
    }
}
