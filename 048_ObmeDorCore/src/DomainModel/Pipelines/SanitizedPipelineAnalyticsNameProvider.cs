/*
 * Exposes the cube dimension name and the measure group name for a pipeline by passing the
 * pipeline straight to the injected cube identifiers generator. This class adds no logic of its
 * own, so any sanitizing happens inside that generator.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Analytics.CubeModel;

using ObmeDor.Core.DomainModel.Validation.Pipeline;
namespace ObmeDor.Core.DomainModel.Pipelines
{
	/// <summary>
	/// Autofac creates one instance per lifetime scope and registers it only under its interface.
	/// </summary>
	[InstancePerLifetimeScope(As = new[] { typeof(ISanitizedPipelineAnalyticsNameProvider) })]
	public class SanitizedPipelineAnalyticsNameProvider : ISanitizedPipelineAnalyticsNameProvider
	{
		private readonly ICubeIdentifiersGenerator _cubeIdentifiersGenerator;

		public SanitizedPipelineAnalyticsNameProvider(ICubeIdentifiersGenerator cubeIdentifiersGenerator)
		{
			_cubeIdentifiersGenerator = cubeIdentifiersGenerator;
		}

		public string SanitizedDimensionName(IPipeline pipeline)
		{
			return _cubeIdentifiersGenerator.GenerateDimensionName(pipeline);
		}

		public string SanitizedMeasureGroupName(IPipeline pipeline)
		{
			return _cubeIdentifiersGenerator.GenerateMeasureGroupName(pipeline);
		}
	}
}
