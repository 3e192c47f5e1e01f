/*
 * Flattens a relationship clause tree into view models, passing each leaf clause the foreign-key
 * pipeline, the local schema and the primary-key pipeline. Every clause also gets its path of
 * enclosing group ids.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.UI.Models.Step.Filter;

namespace ObmeDor.UI.Models.Step;

internal class RelationshipClauseViewModelBuilder(IPipeline foreignKey, IPipelineTableSchema localSchema, IPipeline primaryKey)
{
    /// <summary>
    /// Only one of the two properties is set, and that one is chosen by the constructor. This lets
    /// CreateViewModels split the items with NotNull.
    /// </summary>
    private class ClauseOrGroupViewModel
    {
        public ClauseOrGroupViewModel(ClauseGroupStateViewModel<IRelationshipClauseState> clauseGroup)
        {
            ClauseGroup = clauseGroup;
        }

        public ClauseOrGroupViewModel(RelationshipClauseViewModel clause)
        {
            Clause = clause;
        }

        public ClauseGroupStateViewModel<IRelationshipClauseState>? ClauseGroup { get; }

        public RelationshipClauseViewModel? Clause { get; }
    }

    public ClauseNodeViewModels<IRelationshipClauseState, RelationshipClauseViewModel> CreateViewModels(
        IClauseGroupState<IRelationshipClauseState> rootClauseGroup)
    {
        // Each child of the root is turned into a list of items, and Aggregate then appends those
        // lists into the groups sequence and the clauses sequence. The root group gets no view
        // model of its own, and its id never appears in any path. For example, take root{A, G1{B,
        // G2{C}}}. A gets the path [], B gets [G1] and C gets [G1,G2]. The groups come out in the
        // order G2, G1.
        return rootClauseGroup.Children
            .Select(c => c.Match(
                    clause => (IEnumerable<ClauseOrGroupViewModel>)MaybeEx.Maybe(CreateClauseViewModel(clause, Array.Empty<Guid>())),
                    group => CreateGroupViewModels(group, Array.Empty<Guid>())))
            .Aggregate(new ClauseNodeViewModels<IRelationshipClauseState, RelationshipClauseViewModel>(), (prev, next) =>
                new ClauseNodeViewModels<IRelationshipClauseState, RelationshipClauseViewModel>(
                    prev.ClauseGroups.Concat(next.Select(n => n.ClauseGroup).NotNull()),
                    prev.Clauses.Concat(next.Select(n => n.Clause).NotNull())));
    }

    private ClauseOrGroupViewModel CreateClauseViewModel(IRelationshipClauseState leaf, IReadOnlyList<Guid> path)
    {
        return new ClauseOrGroupViewModel(
            new RelationshipClauseViewModel(leaf, path, foreignKey, localSchema, primaryKey));
    }

    private IEnumerable<ClauseOrGroupViewModel> CreateGroupViewModels(
        IClauseGroupState<IRelationshipClauseState> clauseGroup, IReadOnlyList<Guid> path)
    {
        // Nested items come first and the group itself is appended last. Each child's path is the
        // parent path plus this group's id.
        return clauseGroup
            .Children
            .SelectMany(c => c.Match(
                clause => (IEnumerable<ClauseOrGroupViewModel>)MaybeEx.Maybe(CreateClauseViewModel(clause, path.Append(clauseGroup.Id).ToList())),
                group => CreateGroupViewModels(group, path.Append(clauseGroup.Id).ToList())))
            .Append(new ClauseOrGroupViewModel(new ClauseGroupStateViewModel<IRelationshipClauseState>(clauseGroup)));
    }
}
