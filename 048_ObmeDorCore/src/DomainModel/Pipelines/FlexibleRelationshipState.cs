/*
 * Holds a flexible relationship: the base relationship data plus a root group of relationship
 * clauses. The full constructor hands the id, name, primary key, origin, score and description to
 * RelationshipState and keeps the clause group. The shorter constructor chains to it with a null
 * description and a fresh clause group that has a new Guid id, an empty node list and the And
 * operator, so a relationship made that way starts with no clauses.
 */
using NodaTime;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using GarmeFen.Core.Localization;
using ObmeDor.Core.Relational.Profiling;

using ObmeDor.Core.Relational;
namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class FlexibleRelationshipState : RelationshipState, IFlexibleRelationshipState
    {
        /// <inheritdoc/>
        public FlexibleRelationshipState(
            RelationshipId id,
            LocalizableString name,
            LocalizableString description,
            IPipelineReferenceState primaryKey,
            IClauseGroupState<IRelationshipClauseState> rootClauseGroup,
            RelationshipOrigin detectionOrigin,
            double detectionScore) : base(id, name, primaryKey, detectionOrigin, detectionScore, description)
        {
            RootClauseGroup = rootClauseGroup;
        }

        /// <inheritdoc/>
        public FlexibleRelationshipState(
            RelationshipId id,
            LocalizableString name,
            IPipelineReferenceState primaryKey,
            RelationshipOrigin detectionOrigin,
            double detectionScore) : this(
                id,
                name,
                null,
                primaryKey,
                new ClauseGroupState<IRelationshipClauseState>(
                    System.Guid.NewGuid(),
                    new System.Collections.Generic.List<IClauseNodeState<IRelationshipClauseState>>(),
                    LogicalOperator.And),
                detectionOrigin,
                detectionScore)
        {
        }

        /// <inheritdoc/>
        public IClauseGroupState<IRelationshipClauseState> RootClauseGroup { get; }
    }
}
