/*
 * Declares lookup of a pipeline by domain object id, either as a reference or as its reference
 * state.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Helper;

public interface IPipelineProvider{
    IPipelineReference FindPipelineById(DomainObjectId id);

    IPipelineReferenceState FindPipelineStateById(DomainObjectId id);
}
