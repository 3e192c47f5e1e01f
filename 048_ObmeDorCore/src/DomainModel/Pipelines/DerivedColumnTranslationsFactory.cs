/*
 * Chooses how a pipeline's column captions are resolved. Create returns a
 * DerivedColumnTranslations only when three things hold: the pipeline has a common output step,
 * that step's template resolves to a definition, and the pipeline state holds common output step
 * state. That object is built from the definition, the pipeline's captions and the column mappings
 * taken from the state rather than the step. Otherwise Create returns a Wrapper that passes every
 * lookup straight to the pipeline's captions.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using Pelvazo.Collections.MaybeLinq;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    [SingleInstance(As = new[] { typeof(IDerivedColumnTranslationsFactory) })]
    public class DerivedColumnTranslationsFactory : IDerivedColumnTranslationsFactory
    {
        private readonly ICommonOutputStepProvider _commonOutputStepProvider;

        public DerivedColumnTranslationsFactory(ICommonOutputStepProvider commonOutputStepProvider) : base()
        {
            _commonOutputStepProvider = commonOutputStepProvider;
        }

        public IDerivedColumnTranslations Create(IPipeline pipeline)
        {
            // Each stage yields an optional value, and the chain stays empty as soon as any stage
            // is empty, so all three lookups must succeed to get derived translations.
            var commonOutputStepStateOption = _commonOutputStepProvider
                .GetCommonOutputStep(pipeline)
                .SelectMany(commonOutputStep =>
                    commonOutputStep.CommonOutputTransformSettings
                        .ResolveTemplate()
                        .Select(commonPipelineDefinition => new
                        {
                            commonOutputStep,
                            commonPipelineDefinition
                        }))
                .SelectMany(x => _commonOutputStepProvider
                    .GetCommonOutputStepState(pipeline.State)
                    .Select(commonOutputStepState => (IDerivedColumnTranslations)new DerivedColumnTranslations(
                        pipelineTranslations: pipeline.ColumnCaptions,
                        commonPipelineDefinition: x.commonPipelineDefinition,
                        columnMappings: commonOutputStepState.CommonOutputTransformSettings.ColumnMappings)));

            // The casts give both branches the interface type, so Or can supply the Wrapper as the
            // fallback.
            return commonOutputStepStateOption.Or((IDerivedColumnTranslations)new Wrapper(pipeline.ColumnCaptions));
        }

        private class Wrapper : IDerivedColumnTranslations
        {
            private readonly IColumnTranslations _pipelineTranslations;

            public Wrapper(IColumnTranslations pipelineTranslations)
            {
                _pipelineTranslations = pipelineTranslations;
            }

            public LocalizableString Get(Relational.ColumnId columnId)
            {
                return _pipelineTranslations.Get(columnId);
            }
        }
    }
}
