/*
 * Returns the key columns of a pipeline, using the hydrater to reach common output step templates.
 */
namespace ObmeDor.Core.DomainModel.Validation.Merge
{
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

using System.Collections.Generic;

public interface IMergeKeyColumnsProvider
{
    IEnumerable<IColumn> KeyColumns(IPipelineState pipeline, ICommonOutputStepTemplateReferenceHydrater commonOutputStepHydrater);
}
}
