namespace ObmeDor.Core.DomainModel.Pipelines.Filter
{
    /// <summary>
    /// Copies a stored filter tree (a clause group with its nested groups and clauses).
    /// </summary>
    public interface IFilterTreeCopier<TLeaf>
        where TLeaf : IClauseNodeState<TLeaf>
    {
        IClauseGroupState<TLeaf> CopyClauseGroup(IClauseGroupState<TLeaf> clauseGroup);
    }
}
