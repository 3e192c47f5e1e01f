/*
 * Builds hydrated history snapshotting settings. It forwards the stored snapshotting state and
 * history settings, plus three context objects supplied by the caller, to
 * HydratedHistorySnapshottingSettings. It also hands over the snapshot date column hydrater
 * injected here.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.History;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
	[SingleInstance(typeof(IHistorySnapshottingSettingsHydrater))]
	public class HistorySnapshottingSettingsHydrater : IHistorySnapshottingSettingsHydrater
	{
		private readonly IHistorySnapshotDateColumnSettingsHydrater _snapshotDateColumnSettingsHydrater;

		public HistorySnapshottingSettingsHydrater(
			IHistorySnapshotDateColumnSettingsHydrater snapshotDateColumnSettingsHydrater)
		{
			_snapshotDateColumnSettingsHydrater = snapshotDateColumnSettingsHydrater;
		}

		/// <summary>
		/// The settings object is not passed whole. Only its two parts are, so the hydrated result
		/// does not depend on the HistorySnapshottingSettings wrapper.
		/// </summary>
		public IHydratedHistorySnapshottingSettings Hydrate(
			HistorySnapshottingSettings settings,
			IRelationshipProviderReference relationshipProviderReference,
			IIsParentPipelineJudge isParentPipelineJudge,
			IPipelineReferenceFactory pipelineReferenceFactory)
		{
			return new HydratedHistorySnapshottingSettings(
				settings.SnapshottingSettings,
				settings.HistorySettings,
				_snapshotDateColumnSettingsHydrater,
				relationshipProviderReference,
				isParentPipelineJudge,
				pipelineReferenceFactory);
		}
	}
}
