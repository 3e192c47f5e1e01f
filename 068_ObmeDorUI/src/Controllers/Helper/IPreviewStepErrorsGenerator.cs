/*
 * Builds a PreviewErrors value from a preview pipeline step job, synchronously.
 */
using ObmeDor.Core.DomainModel.Preview;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface IPreviewStepErrorsGenerator
    {
        PreviewErrors CreatePreviewErrors(IPreviewPipelineStepJob previewPipelineStepJob);
    }
}
