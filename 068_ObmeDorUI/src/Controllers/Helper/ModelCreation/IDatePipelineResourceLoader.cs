/*
 * Loads and returns a date pipeline resource, taking no inputs.
 */
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public interface IDatePipelineResourceLoader
    {
        PipelineResource LoadDatePipeline();
    }
}
