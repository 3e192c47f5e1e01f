/*
 * Wraps a union step's stored state together with shared step behaviour from
 * ICommonStepImplementation, and exposes the union settings in hydrated form using the pipeline
 * reference factory.
 */
using System.Collections.Immutable;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
	public class UnionStep : Step, IUnionStep
	{
		private readonly UnionStepState _state;
		private readonly IPipelineReferenceFactory _pipelineReferenceFactory;
		private readonly IUnionSettingsHydrater _unionSettingsHydrater;

		public UnionStep(UnionStepState state, 
		                 IPipelineReferenceFactory pipelineReferenceFactory,
		                 ICommonStepImplementation commonStepImplementation, 
		                 IUnionSettingsHydrater unionSettingsHydrater
		) : base(commonStepImplementation)
		{
			_state = state;
			_pipelineReferenceFactory = pipelineReferenceFactory;
			_unionSettingsHydrater = unionSettingsHydrater;
		}

		/// <summary>
		/// The hydrater is called again on every read of this property, with the stored settings
		/// and the reference factory.
		/// </summary>
		public IHydratedUnionSettings UnionSettings => _unionSettingsHydrater.HydrateSettings(_state.UnionSettings, _pipelineReferenceFactory);

	}
}
