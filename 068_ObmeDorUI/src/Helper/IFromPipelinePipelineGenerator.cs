/*
 * Declares generating a pipeline from an existing pipeline id into a new resource id.
 */
using System;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Helper;

public interface IFromPipelinePipelineGenerator{
    void GeneratePipeline(DomainObjectId sourcePipelineId, Guid newPipelineResourceId);
}
