/*
 * Returns the parameters that apply to one given pipeline, as a read-only list.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Parameters;

public interface IPipelineParametersProvider
{
    IReadOnlyList<IParameter> ParametersFor(IPipeline pipeline);
}
