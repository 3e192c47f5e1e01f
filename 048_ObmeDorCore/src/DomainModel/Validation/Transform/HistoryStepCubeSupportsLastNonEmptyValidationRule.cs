/*
 * Checks, as a warning-level rule, whether the model server's cube supports last-non-empty measure
 * aggregation. Validate first reads the pipeline's analytics settings and yields null when the
 * measure group is disabled. Otherwise it yields true unless the cube lists LastNonEmpty among its
 * unsupported aggregation types.
 */
using System;
using System.Linq;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.ModelServers;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
	public class HistoryStepCubeSupportsLastNonEmptyValidationRule : IValidationRule
	{
		private readonly IPipeline pipeline;
		private readonly ILegacyModelServer modelServer;
		
		public HistoryStepCubeSupportsLastNonEmptyValidationRule(
			IValidationContext validationContext, IPipeline pipeline, ILegacyModelServer modelServer)
		{
			this.pipeline = pipeline;
			this.modelServer = modelServer;
			this.ValidationContext = validationContext;
		}
		
		public IValidationContext ValidationContext { get; }
		
		public Enum Code => ValidationCode.HistoryStepCubeDoesNotSupportLastNonEmpty;

		public Severity Severity 
			=> Severity.Warning;
		
		/// <summary>
		/// The message gets no format arguments.
		/// </summary>
		public IStringFormatArguments MessageArguments 
			=> new StringFormatArguments();

		public bool? Validate()
		{
			// Returning null here skips the capability lookup, so the cube is only queried when
			// the measure group is enabled.
			if (AnalyticsDisabled(this.pipeline.Analytics))
				return null;
			
			return LastNonEmptyAggregationSupported(this.modelServer);
		}
		
		private static bool AnalyticsDisabled(IPipelineAnalytics pipelineAnalytics) 
			=> !pipelineAnalytics.MeasureGroupEnabled;

		/// <summary>
		/// The result is false only when LastNonEmpty appears in the cube's unsupported list.
		/// </summary>
		private static bool LastNonEmptyAggregationSupported(ILegacyModelServer modelServer)
		{
			return !modelServer.Cube.Capabilities.UnsupportedMeasureAggregationTypes.Contains(
				MeasureAggregationType.LastNonEmpty);
		}
	}
}
