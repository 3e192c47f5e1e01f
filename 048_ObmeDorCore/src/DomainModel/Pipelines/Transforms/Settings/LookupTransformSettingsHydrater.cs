/*
 * Builds hydrated lookup transform settings. It combines the stored settings with the injected
 * lookup settings hydrater and the caller's relationship, parent-pipeline and pipeline-reference
 * context.
 */
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
	[SingleInstance(typeof(ILookupTransformSettingsHydrater))]
	public class LookupTransformSettingsHydrater : ILookupTransformSettingsHydrater
	{
		private readonly ILookupSettingsHydrater _lookupSettingsHydrater;

		public LookupTransformSettingsHydrater(
			ILookupSettingsHydrater lookupSettingsHydrater
		)
		{
			_lookupSettingsHydrater = lookupSettingsHydrater;
		}

		public IHydratedLookupTransformSettings Hydrate(
			LookupTransformSettings settings,
			IRelationshipProviderReference relationshipProviderReference,
			IIsParentPipelineJudge isParentPipelineJudge,
			IPipelineReferenceFactory pipelineReferenceFactory
		)
		{
			// Unlike the history hydrater, this passes the settings object whole, alongside the
			// per-lookup hydrater.
			return new HydratedLookupTransformSettings(
				settings,
				_lookupSettingsHydrater,
				relationshipProviderReference,
				isParentPipelineJudge,
				pipelineReferenceFactory
			);
		}
	}
}
