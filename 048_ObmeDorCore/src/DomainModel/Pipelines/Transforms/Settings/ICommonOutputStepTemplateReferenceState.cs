/*
 * Stored form of a template reference, which is also a resource pointer. It has a read-only
 * resource id, and its name and last known template state can be set.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Localization;
using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public interface ICommonOutputStepTemplateReferenceState : IResourcePointer
    {
        Guid ResourceId { get; }
        LocalizableString Name { get; set; }
        ILastKnownPipelineDefinitionState LastKnownTemplateState { get; set; }
    }
}
