/*
 * Describes a reference to a common output step template: its resource id, display name, and the
 * last known column layout of that template. The reference can be redirected to another resource.
 * LastKnownPipelineDefinitionState only keeps the column list it is given and exposes it
 * read-only.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.CommonDataModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

public class CommonOutputStepTemplateReferenceState : ICommonOutputStepTemplateReferenceState, IResourcePointer
{
    public CommonOutputStepTemplateReferenceState(LocalizableString name, Guid resourceId, ILastKnownPipelineDefinitionState lastKnownTemplateState)
        => (Name, ResourceId, LastKnownTemplateState) = (name, resourceId, lastKnownTemplateState);

    public Guid ResourceId { get; private set; }

    /// <summary>
    /// Alias for ResourceId, so any redirect changes both values.
    /// </summary>
    public Guid Id => ResourceId;

    public LocalizableString Name { get; set; }
    public ILastKnownPipelineDefinitionState LastKnownTemplateState { get; set; }

    public void RedirectToPersistedResource(Guid persistedResourceId)
    {
        ResourceId = persistedResourceId;
    }

    /// <summary>
    /// Takes both the id and the name from the resource properties, in that order.
    /// LastKnownTemplateState is left untouched.
    /// </summary>
    public void RedirectToResource(ResourceProperties resourceProperties)
    {
        RedirectToPersistedResource(resourceProperties.Id);
        Name = resourceProperties.Name;
    }
}

public class LastKnownPipelineDefinitionState : ILastKnownPipelineDefinitionState
{
    public LastKnownPipelineDefinitionState(IReadOnlyList<CommonPipelineColumn> columns)
    {
        Columns = columns;
    }

    public IReadOnlyList<CommonPipelineColumn> Columns { get; }
}
