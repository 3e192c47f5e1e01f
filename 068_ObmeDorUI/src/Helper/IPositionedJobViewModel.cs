/*
 * Joins three job view model contracts for TypeScript use. It adds a code with its type name,
 * caption arguments, optional elapsed time as text and as minutes, and an optional pipeline id.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.UI.Models;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Helper;

[UsedInTypeScript]
public interface IPositionedJobViewModel : IPositionedJobTreeNodeViewModel, IIdentifiedJobViewModelTreeNode, IJobResultViewModel {
    Enum Code { get; }
    string CodeType { get; }
    IEnumerable<object> CaptionArguments { get; }
    string? ElapsedTime { get; }
    double? ElapsedTimeMinutes { get; }
    Guid? PipelineId { get; }
}
