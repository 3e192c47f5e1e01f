/*
 * Builds the message nodes for a validating input-schema refresh. It first yields one error per
 * validation error, with text from the validation message provider. It then yields one error for
 * the refresh job's exception message, if there is one. Every id starts with the base id.
 */
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using Pelvazo.Primitives;
using Pelvazo.Text;

namespace ObmeDor.UICore.JobViewModels;

public class ValidatingRefreshPipelineInputSchemaMessagesProvider : IValidatingRefreshPipelineInputSchemaMessagesProvider
{
    private readonly IValidationMessageProvider validationMessageProvider;

    public ValidatingRefreshPipelineInputSchemaMessagesProvider(IValidationMessageProvider validationMessageProvider)
    {
        this.validationMessageProvider = validationMessageProvider;
    }
    public IEnumerable<IJobMessageViewModelTreeNode> GetMessages(string baseId, IValidatingRefreshPipelineInputSchemaJob job)
    {
        foreach (var validationMessage in GetValidationMessages(baseId, job))
        {
            yield return validationMessage;
        }
        
        // This check runs after the validation messages are yielded, so the refresh error comes
        // last; its id is the base id plus "Error".
        if (job.RefreshSchemaJob.ErrorMessage != null)
        {
            yield return new JobMessageViewModel(baseId + "Error", new JobMessage(JobMessageType.Error, GetFormattedExceptionMessage(job.RefreshSchemaJob.ErrorMessage)));
        }
    }

    private IEnumerable<IJobMessageViewModelTreeNode> GetValidationMessages(string baseId, IValidatingRefreshPipelineInputSchemaJob job)
    {
        // Ids use each error's position: base id X with two errors gives XValidationErrors0 and
        // XValidationErrors1.
        return job.ValidationJob.Errors.Select((error, pos) => new JobMessageViewModel(baseId + "ValidationErrors" + pos, new JobMessage(JobMessageType.Error, validationMessageProvider.GetMessage(error))));
    }
    
    /// <summary>
    /// Wraps the raw exception message in the RefreshSchema_Failed text.
    /// </summary>
    private static string GetFormattedExceptionMessage(string exceptionMessage) => RefreshSchemaText.RefreshSchema_Failed.FormatWith(exceptionMessage);
}
