/*
 * Reconfigures a pipeline whose loader reads from another pipeline, for a newly set source
 * pipeline. It selects every source column on the loader and copies column analytics, translations
 * and data info from the source. It then rebuilds the initial step and finally refreshes column
 * references and translations across the pipeline.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
	public class SourcePipelineSetterUpdater : ISourcePipelineSetterUpdater
	{
		private readonly ISelectAllSourceColumnsUpdater selectAllSourceColumnsUpdater;
		private readonly ISetSourcePipelineColumnAnalyticsUpdater setSourcePipelineColumnAnalyticsUpdater;
		private readonly ISetSourcePipelineCopyDataInfoUpdater setSourcePipelineCopyDataInfoUpdater;
		private readonly IFromPipelinePipelineFirstStepUpdater firstStepUpdater;
		private readonly IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater;
		private readonly IColumnTranslationsUpdater columnTranslationsUpdater;
		private readonly IPipelineColumnTranslationsCopier pipelineColumnTranslationsCopier;

		public SourcePipelineSetterUpdater(ISelectAllSourceColumnsUpdater selectAllSourceColumnsUpdater,
		                                   ISetSourcePipelineColumnAnalyticsUpdater setSourcePipelineColumnAnalyticsUpdater,
		                                   ISetSourcePipelineCopyDataInfoUpdater setSourcePipelineCopyDataInfoUpdater,
		                                   IFromPipelinePipelineFirstStepUpdater firstStepUpdater,
		                                   IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater,
		                                   IColumnTranslationsUpdater columnTranslationsUpdater,
		                                   IPipelineColumnTranslationsCopier pipelineColumnTranslationsCopier)
		{
			this.selectAllSourceColumnsUpdater = selectAllSourceColumnsUpdater;
			this.setSourcePipelineColumnAnalyticsUpdater = setSourcePipelineColumnAnalyticsUpdater;
			this.setSourcePipelineCopyDataInfoUpdater = setSourcePipelineCopyDataInfoUpdater;
			this.firstStepUpdater = firstStepUpdater;
			this.pipelineColumnReferencesUpdater = pipelineColumnReferencesUpdater;
			this.columnTranslationsUpdater = columnTranslationsUpdater;
			this.pipelineColumnTranslationsCopier = pipelineColumnTranslationsCopier;
		}

		public void UpdateForNewSourcePipeline(IPipeline<IFromPipelineLoader> pipeline)
		{
			selectAllSourceColumnsUpdater.SelectAllSourceColumns(pipeline.Loader);
			// The source pipeline reference is resolved here only to copy analytics from it. The
			// other calls get only the target pipeline.
			setSourcePipelineColumnAnalyticsUpdater
				.CopyAllColumnAnalytics(pipeline.Loader.SourcePipeline.Resolve(), pipeline);
			pipelineColumnTranslationsCopier.CopyTranslationsFromSourcePipeline(pipeline);
			setSourcePipelineCopyDataInfoUpdater.CopyDataInfoForLoader(pipeline);
			// The initial step is rebuilt after the loader, analytics and translations are
			// updated. Column references and translations are refreshed last, in the same order
			// RemoveColumnsCascader uses for these two updates.
			firstStepUpdater.UpdateInitialStep(pipeline);
			pipelineColumnReferencesUpdater.Update(pipeline);
			// There are two translation calls: one copies translations from the source, and this
			// one updates the pipeline's own translations after all the structural changes.
			columnTranslationsUpdater.Update(pipeline);
		}
	}
}
