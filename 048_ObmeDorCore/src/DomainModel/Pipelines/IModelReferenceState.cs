/*
 * Resource pointer with a settable resource id and name.
 */
using System;

using GarmeFen.Core.Resources;

namespace ObmeDor.Core.DomainModel.Pipelines
{
public interface IModelReferenceState : IResourcePointer
{
    Guid ResourceId { get; set; }

    string Name { get; set; }
}
}
