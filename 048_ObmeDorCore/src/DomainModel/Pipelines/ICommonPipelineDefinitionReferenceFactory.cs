/*
 * Creates a common pipeline definition reference from a resource Guid and a name, matching the
 * reference's ResourceId and Name.
 */
using System;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface ICommonPipelineDefinitionReferenceFactory
{
    ICommonPipelineDefinitionReference CreateCommonPipelineDefinitionReference(Guid resourceId, string name);
}
