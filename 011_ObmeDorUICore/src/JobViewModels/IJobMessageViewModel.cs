/*
 * Describes a job message for display: its kind, its text, and the format arguments for that text.
 */
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.UICore.JobViewModels;

public interface IJobMessageViewModel : IIdentifiedJobViewModelTreeNode
{
    JobMessageTypeViewModel MessageType { get; }
    string Message { get; }
    IStringFormatArguments MessageArguments { get; }
}
