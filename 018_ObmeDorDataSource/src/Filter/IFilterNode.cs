namespace ObmeDor.DataSource.Filter;

/// <summary>
/// A node of a filter tree: either a leaf clause of type TLeaf or a ClauseGroup of further nodes
/// (FilterNodeExtensions.Match).
/// </summary>
public interface IFilterNode<TLeaf> where TLeaf : IFilterNode<TLeaf>
{
}
