/*
 * Refers to a common pipeline definition by resource Guid and name, reports whether it is valid,
 * and resolves it to the definition itself.
 */
using System;
using ObmeDor.Core.DomainModel.CommonDataModel;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface ICommonPipelineDefinitionReference
{
    ICommonPipelineDefinition Resolve();
    bool IsValid { get; }
    string Name { get; }
    Guid ResourceId { get; }
}
