using System;
using System.Collections.Generic;
using System.Diagnostics;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Filter;


namespace ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter
{
    /// <summary>
    /// Clause of a loader filter.
    /// </summary>
    [DebuggerDisplay("SourceClause on {ColumnName} column")]
    public class LoaderClause : IMutableFilterNode<LoaderClause>
    {
        /// <summary>
        /// Initializes a <see cref="LoaderClause"/>.
        /// </summary>
        public LoaderClause(Guid id)
        {
            // A new clause starts with an empty literal value rather than null; null only appears
            // once the setting is cleared.
            ValueExpression = new LiteralLoaderClauseExpression("");
            Id = id;
        }

        /// <summary>
        /// The source column name.
        /// </summary>
        [CanBeNull] public string? ColumnName { get; set; }

        /// <summary>
        /// Flag indicating clause is negated.
        /// </summary>
        public bool Not { get; set; }

        /// <summary>
        /// The clause operator.
        /// </summary>
        public OperatorType Operator { get; set; }

        /// <summary>
        /// The clause value expression.
        ///
        /// Can be null when setting is cleared.
        /// </summary>
        [CanBeNull] public ILoaderClauseExpression? ValueExpression { get; set; }

        // ITreeNode
        /// <summary>
        /// The clause children.
        /// </summary>
        public IEnumerable<IMutableFilterNode<LoaderClause>> Children { get; } = Array.Empty<IMutableFilterNode<LoaderClause>>();

        /// <summary>
        /// The clause parent.
        /// </summary>
        public IMutableClauseGroup<LoaderClause> Parent { get; private set; } = null!;

        /// <summary>
        /// The <see cref="Guid"/> of the clause.
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Sets the clause parent.
        /// </summary>
        public void SetParent(IMutableClauseGroup<LoaderClause> parent)
        {
            Parent = parent;
        }
    }
}
