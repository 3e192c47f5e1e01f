/*
 * Describes a job node shown in the view: a code enum, caption format arguments, and optional
 * elapsed time as text and as minutes.
 */
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.UICore.JobViewModels;

public interface IJobViewModel : IJobResultViewModel, IIdentifiedJobViewModelTreeNode
{
    Enum Code { get; }
    IStringFormatArguments CaptionArguments { get; }
    string? ElapsedTime { get; }
    double? ElapsedTimeMinutes { get; }
}
