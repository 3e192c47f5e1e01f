/*
 * Hydrater that ignores its state and always returns null, so hydration never yields a common
 * output step template reference.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Serialization.Converters
{
    internal class NullCommonOutputStepTemplateReferenceHydrater : ICommonOutputStepTemplateReferenceHydrater
    {
        public ICommonOutputStepTemplateReference Hydrate(ICommonOutputStepTemplateReferenceState state)
        {
            return null;
        }
    }
}
