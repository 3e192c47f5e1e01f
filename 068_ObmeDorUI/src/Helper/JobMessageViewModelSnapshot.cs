/*
 * Holds one job message tree node as getter-only properties that the constructor sets once.
 * Nesting comes from ChildMessages, which keeps the list passed in as is.
 */
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UICore.JobViewModels;
using System.Collections.Generic;

namespace ObmeDor.UI.Helper {
    public class JobMessageViewModelSnapshot
        : IJobMessageViewModelTreeNode
    {
        public JobMessageViewModelSnapshot(
            string id,
            JobMessageTypeViewModel messageType,
            string message,
            IStringFormatArguments messageArguments,
            IReadOnlyList<IJobMessageViewModelTreeNode> childMessages)
        {
            Id = id;
            MessageType = messageType;
            Message = message;
            MessageArguments = messageArguments;
            ChildMessages = childMessages;
        }

        public string Id { get; }

        public JobMessageTypeViewModel MessageType { get; }

        public string Message { get; }

        public IStringFormatArguments MessageArguments { get; }

        /// <summary>
        /// The constructor takes an IReadOnlyList, but the property exposes it only as IEnumerable
        /// to match the interface.
        /// </summary>
        public IEnumerable<IJobMessageViewModelTreeNode> ChildMessages { get; }
    }
}
