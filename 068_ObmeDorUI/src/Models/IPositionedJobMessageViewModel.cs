/*
 * A job tree message node: message type, text and arguments, plus ParentId and Position inherited
 * from the positioned node interface.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Models
{
    [UsedInTypeScript]
    public interface IPositionedJobMessageViewModel : IPositionedJobTreeNodeViewModel, IIdentifiedJobViewModelTreeNode
    {
        JobMessageTypeViewModel MessageType { get; }
        string Message { get; }
        IEnumerable<object> MessageArguments { get; }
    }
}
