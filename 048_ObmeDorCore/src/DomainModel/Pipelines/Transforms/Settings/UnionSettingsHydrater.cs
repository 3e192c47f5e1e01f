/*
 * Builds hydrated union settings from the stored union settings and the caller's pipeline
 * reference factory. It holds no dependencies of its own.
 */
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
	[SingleInstance(typeof(IUnionSettingsHydrater))]
	public class UnionSettingsHydrater : IUnionSettingsHydrater
	{
		public IHydratedUnionSettings HydrateSettings(
			UnionSettings settings,
			IPipelineReferenceFactory pipelineReferenceFactory
		)
		{
			return new HydratedUnionSettings(settings, pipelineReferenceFactory);
		}
	}
}
