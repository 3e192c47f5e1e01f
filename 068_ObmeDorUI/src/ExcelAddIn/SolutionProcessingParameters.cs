/*
 * Groups pipeline resources and a row limit into one record value.
 */
using System.Collections.Generic;

using ObmeDor.UI.Resources;

namespace ObmeDor.UI.ExcelAddIn
{
    public record SolutionProcessingParameters(IReadOnlyList<IPipelineResource> Pipelines, int RowLimit);
}
