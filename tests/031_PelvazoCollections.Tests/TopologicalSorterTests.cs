/*
 * Sorts nodes so that each comes after the nodes it depends on, with dependencies read through a
 * lookup function. The first test checks that nodes without a dependency relation keep their input
 * order. The second test checks that a cycle or a self-dependency throws
 * CyclicDependencyException.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Pelvazo.Collections.Tests
{
    public class TopologicalSorterTests
    {
        [Fact]
        public void Dependencies_come_before_their_dependents_and_independent_nodes_keep_order()
        {
            var dependencies = new Dictionary<string, string[]>
            {
                ["A"] = new[] { "B" },
                ["B"] = new[] { "C" },
                ["C"] = new string[0],
                ["D"] = new string[0],
            };

            // Input order D, A, B, C, with A needing B and B needing C. D is unrelated and stays
            // first, then the chain follows as C, B, A.
            var sorted = new TopologicalSorter<string>(new[] { "D", "A", "B", "C" }, n => dependencies[n]).Sort();

            Assert.Equal(new[] { "D", "C", "B", "A" }, sorted);
        }

        [Fact]
        public void A_cycle_or_a_self_dependency_throws()
        {
            var cyclic = new Dictionary<string, string[]> { ["A"] = new[] { "B" }, ["B"] = new[] { "A" } };
            Assert.Throws<CyclicDependencyException>(() => new TopologicalSorter<string>(new[] { "A", "B" }, n => cyclic[n]).Sort());
            // A node listing itself as a dependency counts as a cycle.
            Assert.Throws<CyclicDependencyException>(() => new TopologicalSorter<string>(new[] { "A" }, n => new[] { "A" }).Sort());
        }
    }
}
