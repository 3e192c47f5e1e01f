/*
 * Adapts a JobMessage into a leaf message node: the caller chooses the id, the type is mapped with
 * ConvertByText, the text is passed through, and there are no format arguments and no child
 * messages.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.UICore.JobViewModels
{
    public class JobMessageViewModel : IJobMessageViewModelTreeNode
    {
        private readonly JobMessage _jobMessage;

        public JobMessageViewModel(string id, JobMessage jobMessage)
        {
            _jobMessage = jobMessage;
            Id = id;
        }

        public string Id { get; }

        public JobMessageTypeViewModel MessageType => _jobMessage.MessageType.ConvertByText<JobMessageType, JobMessageTypeViewModel>();

        public string Message => _jobMessage.Message;

        /// <summary>
        /// A new empty argument set is returned on each read.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public IEnumerable<IJobMessageViewModelTreeNode> ChildMessages => Enumerable.Empty<IJobMessageViewModelTreeNode>();
    }
}
