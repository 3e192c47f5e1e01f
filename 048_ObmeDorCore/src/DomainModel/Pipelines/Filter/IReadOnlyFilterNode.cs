namespace ObmeDor.Core.DomainModel.Pipelines.Filter
{
    /// <summary>
    /// A node of a filter tree that is only read (a clause or a group); the read-only counterpart of
    /// IMutableFilterNode.
    /// </summary>
    public interface IReadOnlyFilterNode<TLeaf> : IFilterNode<TLeaf, IReadOnlyFilterNode<TLeaf>, IReadOnlyClauseGroup<TLeaf>>
    {
    }

    /// <summary>
    /// A group of a read-only filter tree: its children joined by its logical operator.
    /// </summary>
    public interface IReadOnlyClauseGroup<TLeaf> :
        IReadOnlyFilterNode<TLeaf>,
        IClauseGroup<TLeaf, IReadOnlyFilterNode<TLeaf>, IReadOnlyClauseGroup<TLeaf>>
    {
    }
}
