/*
 * Hydrates stored common output transform settings, using the given template reference hydrater to
 * resolve template references.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms
{
    public interface ICommonOutputTransformSettingsHydrater
    {
        IHydratedCommonOutputTransformSettings Hydrate(CommonOutputTransformSettingsState settings, ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater);
    }
}
