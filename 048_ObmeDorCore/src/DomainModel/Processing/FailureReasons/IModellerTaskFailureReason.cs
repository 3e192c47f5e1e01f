/*
 * Declares a task failure reason with a category and a help code, whose message is built for a
 * given CultureSet.
 */
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Cultures;
using Pelvazo.Localization;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons
{
    public interface IModellerTaskFailureReason
    {
        TaskFailureReasonCategory CategoryCode { get; }

        string HelpCode { get; }

        string GetMessage(CultureSet cultures);
    }
}
