/*
 * Returns template reference state for the given resource id.
 */
using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public interface ICommonOutputStepTemplateReferenceFactory
    {
        ICommonOutputStepTemplateReferenceState GetReference(Guid resourceId);
    }
}
