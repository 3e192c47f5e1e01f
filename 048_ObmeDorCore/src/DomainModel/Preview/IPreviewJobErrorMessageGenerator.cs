/*
 * Accepts any validating preview job, because of the interface's covariance, and reduces it to a
 * single error message string.
 */
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IPreviewJobErrorMessageGenerator
    {
        string CreateErrorMessage(IValidatingPreviewJob<IRuleSet, IPreviewJob> job, IPreviewErrorMessageProvider previewErrorMessageProvider);
    }
}
