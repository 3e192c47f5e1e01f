/*
 * Builds an ICommonOutputStepTemplateReference from its stored state object.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel
{
    public interface ICommonOutputStepTemplateReferenceHydrater
    {
        ICommonOutputStepTemplateReference Hydrate(ICommonOutputStepTemplateReferenceState state);
    }
}
