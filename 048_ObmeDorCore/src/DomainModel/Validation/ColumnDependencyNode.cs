/*
 * Wraps a column as a node in a dependency graph and holds the column nodes it depends on, so
 * generic IHasDependencies code such as cycle detection can walk columns.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation
{
    public class ColumnDependencyNode : IHasDependencies<ColumnDependencyNode>
    {
        private IColumn _column;
        private readonly List<ColumnDependencyNode> _dependencies;

        public ColumnDependencyNode(IColumn column)
        {
            _column = column;
            _dependencies = new List<ColumnDependencyNode>();
        }

        public IColumn Column => _column;
        public IEnumerable<ColumnDependencyNode> Dependencies => _dependencies;

        public void AddDependency(ColumnDependencyNode dependencyNode)
        {
            // Duplicates and self-references are stored as given; no cycle check happens here.
            _dependencies.Add(dependencyNode);
        }
    }
}
