/*
 * Exposes a common output step's settings in hydrated form. It keeps the raw step state, and on
 * each read of CommonOutputTransformSettings it passes the stored settings and the template
 * reference hydrater to the settings hydrater. All other step behaviour comes from the shared step
 * implementation handed to the base Step.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public class CommonOutputStep : Step, ICommonOutputStep
    {
        private readonly CommonOutputStepState _state;
        private readonly ICommonOutputTransformSettingsHydrater _commonOutputTransformSettingsHydrater;
        private readonly ICommonOutputStepTemplateReferenceHydrater _templateReferenceHydrater;

        public CommonOutputStep(CommonOutputStepState state, ICommonOutputTransformSettingsHydrater commonOutputTransformSettingsHydrater, ICommonStepImplementation commonStepImplementation, ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater) : base(commonStepImplementation)
        {
            _state = state;
            _commonOutputTransformSettingsHydrater = commonOutputTransformSettingsHydrater;
            _templateReferenceHydrater = templateReferenceHydrater;
        }

        /// <summary>
        /// Not cached, so each access runs the hydrater again and may return a new object.
        /// </summary>
        public IHydratedCommonOutputTransformSettings CommonOutputTransformSettings => _commonOutputTransformSettingsHydrater.Hydrate(_state.CommonOutputTransformSettings, _templateReferenceHydrater);

    }
}
