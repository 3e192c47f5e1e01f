/*
 * Gives a node of the job view model tree its string Id.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UICore.JobViewModels;

[UsedInTypeScript]
public interface IIdentifiedJobViewModelTreeNode
{
    string Id { get; }
}
