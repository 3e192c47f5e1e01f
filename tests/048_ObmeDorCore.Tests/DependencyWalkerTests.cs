/*
 * Orders nodes so each one comes after the nodes it depends on, using ListWalker with
 * HasDependenciesDependencyProvider. It also checks that a dependency missing from the list
 * throws.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Dependencies;
using Xunit;

namespace ObmeDor.Core.Tests
{
    public class DependencyWalkerTests
    {
        private sealed class Node : IHasDependencies<Node>
        {
            public Node(string name, params Node[] dependencies) { Name = name; Dependencies = dependencies; }
            public string Name { get; }
            public IEnumerable<Node> Dependencies { get; }
        }

        [Fact]
        public void Items_come_after_what_they_depend_on_and_a_missing_dependency_is_reported()
        {
            var dates = new Node("Dates");
            var customers = new Node("Customers");
            var sales = new Node("Sales", customers, dates);
            var provider = new HasDependenciesDependencyProvider<Node>();

            // The input order is Sales, Customers, Dates; the result puts Sales last, after its
            // two dependencies in the order Sales declares them.
            var order = new ListWalker<Node>(new[] { sales, customers, dates }, provider).Nodes.Select(n => n.Name);

            Assert.Equal(new[] { "Customers", "Dates", "Sales" }, order);
            // Dates is a dependency of Sales but is not in the list, so asking for Nodes throws.
            Assert.Throws<CyclicOrMissingDependencyException>(() => new ListWalker<Node>(new[] { sales, customers }, provider).Nodes);
        }
    }
}
