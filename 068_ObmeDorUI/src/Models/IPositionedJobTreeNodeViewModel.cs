/*
 * An identified job tree node with a ParentId string and an integer Position.
 */
using Pelvazo.Attributes;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Models
{
    [UsedInTypeScript]
    public interface IPositionedJobTreeNodeViewModel : IIdentifiedJobViewModelTreeNode
    {
        string ParentId { get; }
        int Position { get; }
    }
}
