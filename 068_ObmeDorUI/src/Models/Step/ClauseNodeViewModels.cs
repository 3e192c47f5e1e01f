/*
 * Holds the flattened clause groups and leaf clauses of a clause tree, kept as two separate
 * sequences.
 */
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.UI.Models.Step.Filter;

namespace ObmeDor.UI.Models.Step;

public class ClauseNodeViewModels<TClause, TViewModel>(
    IEnumerable<ClauseGroupStateViewModel<TClause>> clauseGroups,
    IEnumerable<TViewModel> clauses)
    where TClause : IClauseNodeState<TClause>
{
    /// <summary>
    /// Starts empty, which gives the seed that the builder's Aggregate appends to.
    /// </summary>
    public ClauseNodeViewModels()
        : this(
            Array.Empty<ClauseGroupStateViewModel<TClause>>(),
            Array.Empty<TViewModel>())
    { }

    public IEnumerable<ClauseGroupStateViewModel<TClause>> ClauseGroups { get; } = clauseGroups;

    public IEnumerable<TViewModel> Clauses { get; } = clauses;
}
