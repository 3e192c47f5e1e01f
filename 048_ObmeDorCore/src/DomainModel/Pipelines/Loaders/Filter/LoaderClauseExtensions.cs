/*
 * Deep-copies a loader filter tree. CloneNode dispatches each node to a clause copy or a group
 * copy, and group copies recurse through CloneNode for every child. Ids are kept, so the copy
 * mirrors the original node for node.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter
{
    /// <summary>
    /// Extensions for loader filter clauses.
    /// </summary>
    public static class LoaderClauseExtensions
    {
        /// <summary>
        /// Clones the node.
        /// </summary>
        public static IMutableFilterNode<LoaderClause> CloneNode(this IMutableFilterNode<LoaderClause> node)
        {
            return node.Match(
                clause => CloneClause(clause),
                @group => CloneGroup(@group));
        }

        private static IMutableFilterNode<LoaderClause> CloneClause(LoaderClause clause)
        {
            // Keeps the original Id and copies the value expression through its own Clone; a null
            // expression stays null. Parent is not copied here.
            return new LoaderClause(clause.Id)
            {
                ColumnName = clause.ColumnName,
                Not = clause.Not,
                Operator = clause.Operator,
                ValueExpression = clause.ValueExpression?.Clone()
            };
        }

        private static IMutableFilterNode<LoaderClause> CloneGroup(IMutableClauseGroup<LoaderClause> clauseGroup)
        {
            var group = ClauseGroup.CreateClauseGroup(clauseGroup.Id, clauseGroup.Children.Select(CloneNode));
            // The logical operator is set separately because CreateClauseGroup takes only the id
            // and the children.
            group.SetLogicalOperator(clauseGroup.LogicalOperator);
            return group;
        }
    }
}
