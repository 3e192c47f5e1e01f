/*
 * Turns one pipeline step, found by its id, into the view model for that step's kind. It holds two
 * providers and passes them only to the step kinds whose view models need them.
 */
using Autofac.AttributeExtensions;
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Controllers.Pipeline.Forecasting;
using GarmeFen.Licensing;

namespace ObmeDor.UI.Models.Step
{
    /// <summary>
    /// The Autofac attribute registers one shared instance, so both providers are shared by every
    /// CreateModel call.
    /// </summary>
    [SingleInstance]
    public class StepViewModelFactory
    {
        /// <summary>
        /// Passed only to forecasting step view models.
        /// </summary>
        private readonly IForecastingCalendarOptionProvider forecastingCalendarOptionProvider;

        /// <summary>
        /// Passed only to history step view models, along with the step.
        /// </summary>
        private readonly ILicensedFeaturesProvider licensedFeaturesProvider;

        public StepViewModelFactory(IForecastingCalendarOptionProvider forecastingCalendarOptionProvider, ILicensedFeaturesProvider licensedFeaturesProvider)
        {
            this.forecastingCalendarOptionProvider = forecastingCalendarOptionProvider;
            this.licensedFeaturesProvider = licensedFeaturesProvider;
        }

        /// <summary>
        /// Dispatches through Match, which takes one typed function for each step interface. The
        /// explicit Func casts fix each lambda's parameter type. Both initial mapping and initial
        /// pass-through steps become an InitialStepViewModel that also gets pipeline.Loader. A
        /// history step also gets licensedFeaturesProvider. A forecasting step also gets model and
        /// forecastingCalendarOptionProvider, and model is used nowhere else. For example, if
        /// stepId names an IUnpivotStep, the result is an UnpivotStepViewModel over that step.
        /// </summary>
        public StepViewModel CreateModel(IPipeline pipeline, IReadOnlyModel model, Guid stepId)
        {
            return pipeline[stepId].Match(
                (Func<IInitialMappingStep, StepViewModel>)((initialMapping) => new InitialStepViewModel(initialMapping, pipeline.Loader)),
                (Func<IInitialPassThroughStep, StepViewModel>)((initialPassThrough) => new InitialStepViewModel(initialPassThrough, pipeline.Loader)),
                (Func<IMappingStep, StepViewModel>)((mapping) => new MappingStepViewModel(mapping)),
                (Func<ISqlStep, StepViewModel>)((sql) => new SqlStepViewModel(sql)),
                (Func<IUnionStep, StepViewModel>)((union) => new UnionStepViewModel(union)),
                (Func<IAggregateStep, StepViewModel>)((aggregate) => new AggregateStepViewModel(aggregate)),
                (Func<IUnpivotStep, StepViewModel>)((unpivot) => new UnpivotStepViewModel(unpivot)),
                (Func<IHistoryStep, StepViewModel>)((history) => new HistoryStepViewModel(history, licensedFeaturesProvider)),
                (Func<ICommonOutputStep, StepViewModel>)((commonOutputStep) => new CommonOutputStepViewModel(commonOutputStep)),
                (Func<IClassificationStep, StepViewModel>)((classification) => new Classification.ClassificationStepViewModel(classification)),
                (Func<IRestStep, StepViewModel>)((rest) => new Rest.RestStepViewModel(rest)),
                (Func<IForecastingStep, StepViewModel>)((forecasting) => new Forecasting.ForecastingStepViewModel(forecasting, model, forecastingCalendarOptionProvider)));
        }
    }
}
