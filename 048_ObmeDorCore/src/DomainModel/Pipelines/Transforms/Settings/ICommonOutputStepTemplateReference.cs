/*
 * Refers to a common pipeline definition used as a template. Resolve returns a Maybe that may be
 * empty, and the reference also exposes the last known state, a validity flag, a localizable name
 * and the resource id.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.CommonDataModel;
using GarmeFen.Core.Localization;
using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public interface ICommonOutputStepTemplateReference
    {
        Maybe<ICommonPipelineDefinition> Resolve();

        ILastKnownPipelineDefinitionState LastKnownState { get; }
        bool IsValid { get; }
        LocalizableString Name { get; }
        Guid ResourceId { get; }
    }
}
