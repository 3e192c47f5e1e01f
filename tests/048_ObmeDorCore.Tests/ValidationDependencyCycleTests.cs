/*
 * Checks cycle detection for any type implementing IHasDependencies, using a small Node whose
 * dependencies are a mutable list. One test gives CachedDependencyCycleProvider two roots and
 * expects every cycle reachable from them, including a node that depends on itself. The other
 * expects DependencyCycleDetector to find no cycle where nodes are shared but no path loops back.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Validation;
using Xunit;

namespace ObmeDor.Core.Tests
{
    public class ValidationDependencyCycleTests
    {
        private class Node : IHasDependencies<Node>
        {
            public Node(string name) => Name = name;
            public string Name { get; }
            public List<Node> DependsOn { get; } = new();
            public IEnumerable<Node> Dependencies => DependsOn;
        }

        [Fact]
        public void CycleProviderReportsEachCycleReachedFromTheRootsAndNothingElse()
        {
            Node a = new("A"), b = new("B"), c = new("C"), d = new("D"), self = new("Self");
            a.DependsOn.Add(b);
            b.DependsOn.Add(c);
            c.DependsOn.Add(a);
            d.DependsOn.Add(a);
            self.DependsOn.Add(self);

            // D leads into the A, B, C loop but is not part of it, so only A>B>C is reported,
            // starting at A. Sorting makes the comparison independent of report order.
            var cycles = new CachedDependencyCycleProvider<Node>(new DependencyCycleDetector(), new[] { d, self })
                .GetDependencyCycles()
                .Select(cycle => string.Join(">", cycle.Nodes.Select(n => n.Name)))
                .OrderBy(s => s);

            Assert.Equal(new[] { "A>B>C", "Self" }, cycles);
        }

        [Fact]
        public void NoCycleInATreeOfDependencies()
        {
            Node a = new("A"), b = new("B"), c = new("C");
            // C is reached through both A and B. A shared node with no path back to its dependents
            // is not a cycle.
            a.DependsOn.AddRange(new[] { b, c });
            b.DependsOn.Add(c);

            Assert.Empty(new DependencyCycleDetector().DetectDependencyCycles(new[] { a, b }));
        }
    }
}
