/*
 * Creates pipeline summary view models with no input, so what they cover comes from the
 * implementing instance.
 */
using ObmeDor.UI.Models.Pipeline.Summary;
using System.Collections.Generic;

namespace ObmeDor.UI.Models.Pipeline
{
    public interface IPipelineSummaryViewModelsFactory
    {
        IEnumerable<PipelineSummaryViewModel> Create();
    }
}
