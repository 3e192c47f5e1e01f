/*
 * Configures a pipeline built from another pipeline, which is resolved from the loader's source
 * reference. Uniqueness enforcement is decided from the source, and relationships, analytics,
 * column translations and additional warehouse keys are copied from it. When the copied analytics
 * define a primary key, the loader's keys are rebuilt around it. Copy-data info for the loader and
 * the initial step, column references and column translations are updated only after all copying
 * is done.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Factories;

using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.FromPipeline;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;

internal class FromPipelinePipelineConfigurator : IFromPipelinePipelineConfigurator
{
	private readonly IFromPipelinePipelineAnalyticsCopier pipelineAnalyticsCopier;
	private readonly IFromPipelinePipelineRelationshipsCopier relationshipsCopier;
	private readonly ISetSourcePipelineCopyDataInfoUpdater copyDataInfoUpdater;
	private readonly IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater;
	private readonly IColumnTranslationsUpdater columnTranslationsUpdater;
	private readonly IPipelineColumnTranslationsCopier pipelineColumnTranslationsCopier;
	private readonly IPipelineEnforcesUniquenessJudge pipelineEnforcesUniquenessJudge;

	public FromPipelinePipelineConfigurator(IFromPipelinePipelineAnalyticsCopier pipelineAnalyticsCopier, IFromPipelinePipelineRelationshipsCopier relationshipsCopier, ISetSourcePipelineCopyDataInfoUpdater copyDataInfoUpdater, IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater, IColumnTranslationsUpdater columnTranslationsUpdater, IPipelineColumnTranslationsCopier pipelineColumnTranslationsCopier, IPipelineEnforcesUniquenessJudge pipelineEnforcesUniquenessJudge)
	{
		this.pipelineAnalyticsCopier = pipelineAnalyticsCopier;
		this.relationshipsCopier = relationshipsCopier;
		this.copyDataInfoUpdater = copyDataInfoUpdater;
		this.pipelineColumnReferencesUpdater = pipelineColumnReferencesUpdater;
		this.columnTranslationsUpdater = columnTranslationsUpdater;
		this.pipelineColumnTranslationsCopier = pipelineColumnTranslationsCopier;
		this.pipelineEnforcesUniquenessJudge = pipelineEnforcesUniquenessJudge;
	}

	public void ConfigurePipeline(IPipeline<IFromPipelineLoader> pipeline)
	{
		// CopyWarehouseKeysFromSourcePipeline resolves this reference again on its own and does
		// not reuse this variable.
		IPipeline sourcePipeline = pipeline.Loader.SourcePipeline.Resolve();

		// The judge's verdict on the source pipeline becomes this pipeline's uniqueness setting.
		pipeline.EnforceUniqueness = new(this.pipelineEnforcesUniquenessJudge.WillEnforceUniqueness(sourcePipeline));

		this.relationshipsCopier.CopyRelationshipsFromSourcePipeline(pipeline);

		this.pipelineAnalyticsCopier.CopyAnalyticsOnPipelineCreation(sourcePipeline, pipeline);
		this.pipelineColumnTranslationsCopier.CopyTranslationsFromSourcePipeline(pipeline);
		CopyWarehouseKeysFromSourcePipeline(pipeline);

		// Keys are rebuilt only when a primary key column is set; otherwise the loader keeps the
		// keys it already has.
		if (pipeline.Analytics.PrimaryKeyColumnId is not null)
		{
			// The primary key is taken out so it is passed only as SetKeys' first argument and not
			// repeated among the other keys. Example: keys {A, B, C} with primary key B leave {A,
			// C}.
			var keys = pipeline.Keys.Except(new[] { pipeline.Analytics.PrimaryKeyColumnId })
				.ToHashSet();
			// Only key ids that match a column in this pipeline's schema survive, so unmatched ids
			// are dropped. The resulting array follows the schema's column order, not the order of
			// the keys.
			LocalColumnReference[] keyColumns = pipeline.Schema.Columns.Where(c => keys.Contains(c.Id))
				.Select(p => new LocalColumnReference(p))
				.ToArray();

			pipeline.Loader.SetKeys(pipeline.Analytics.PrimaryKeyColumnReference, keyColumns);
		}

		this.copyDataInfoUpdater.CopyDataInfoForLoader(pipeline);
		this.copyDataInfoUpdater.CopyDataInfoForInitialStep(pipeline);
		this.pipelineColumnReferencesUpdater.Update(pipeline);
		this.columnTranslationsUpdater.Update(pipeline);
	}

	/// <summary>
	/// Adds the source pipeline's additional warehouse keys one at a time, in the source's order,
	/// through AddWarehouseKey.
	/// </summary>
	private static void CopyWarehouseKeysFromSourcePipeline(IPipeline<IFromPipelineLoader> pipeline)
	{
		pipeline.Loader.SourcePipeline.Resolve()
			.AdditionalWarehouseKeys
			.ForEach(pipeline.AddWarehouseKey);
	}
}
