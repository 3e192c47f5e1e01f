/*
 * Copies analytics from a source pipeline onto a target pipeline as the target is created.
 * Dimension and measure flags are copied first, then the primary key, then column analytics
 * through the injected updater. Last come the hierarchies: source hierarchies are kept only if
 * every level resolves to a column in the target loader's source schema, and each kept one is
 * rebuilt with a fresh id and remapped level columns. Column resolution tries the same column id
 * first and falls back to matching the source column's display name.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.FromPipeline;

[SingleInstance(As = [typeof(IFromPipelinePipelineAnalyticsCopier)])]
public class FromPipelinePipelineAnalyticsCopier : IFromPipelinePipelineAnalyticsCopier
{
	private readonly ISetSourcePipelineColumnAnalyticsUpdater _setSourcePipelineAnalyticsUpdater;

	public FromPipelinePipelineAnalyticsCopier(ISetSourcePipelineColumnAnalyticsUpdater setSourcePipelineAnalyticsUpdater)
	{
		_setSourcePipelineAnalyticsUpdater = setSourcePipelineAnalyticsUpdater;
	}

	public void CopyAnalyticsOnPipelineCreation(IPipeline sourcePipeline, IPipeline targetPipeline)
	{
		// Copy dimension and measure groupings.
		targetPipeline.Analytics.DimensionEnabled = sourcePipeline.Analytics.DimensionEnabled;
		targetPipeline.Analytics.DimensionType = sourcePipeline.Analytics.DimensionType;
		targetPipeline.Analytics.DimensionAnalytics.LiteMode = sourcePipeline.Analytics.DimensionAnalytics.LiteMode;
		targetPipeline.Analytics.MeasureGroupEnabled = sourcePipeline.Analytics.MeasureGroupEnabled;
		targetPipeline.Analytics.CountMeasureEnabled = sourcePipeline.Analytics.CountMeasureEnabled;

		// Copy All Column Analytics
		targetPipeline.Analytics.SetPrimaryKeyColumn(sourcePipeline.Analytics.PrimaryKeyColumnReference);
		// Column analytics are copied by the updater, not here, so any rule about which columns
		// carry over lives in that updater.
		_setSourcePipelineAnalyticsUpdater.CopyAllColumnAnalytics(sourcePipeline, targetPipeline);

		// Copy All Hierarchies
		CopyAllHierarchyAnalytics(sourcePipeline, targetPipeline);
	}

	private static void CopyAllHierarchyAnalytics(IPipeline sourcePipeline, IPipeline targetPipeline)
	{
		// The validity filter uses the same lookup as CopyHierarchyLevel, so by the time a level
		// is copied its column is known to resolve and reading .Id does not meet a null.
		// Hierarchies that fail the filter are dropped without notice.
		sourcePipeline.Analytics.DimensionHierarchies
			.Where(h => IsHierarchyValidForTargetSchema(h, targetPipeline, sourcePipeline))
			.Select(h => CopyHierarchyAnalytics(h, sourcePipeline, targetPipeline))
			.ForEach(targetPipeline.Analytics.AddHierarchy);
	}

	private static IHierarchyAnalytics CopyHierarchyAnalytics(IHierarchyAnalytics hierarchy, IPipeline sourcePipeline,
		IPipeline targetPipeline)
	{
		// A new Guid gives the copy its own identity, so the target hierarchy never shares an id
		// with the source hierarchy.
		return new HierarchyAnalytics(
			new HierarchyId(Guid.NewGuid().ToString()),
			hierarchy.Name,
			hierarchy.Description,
			hierarchy.Enabled,
			hierarchy.Levels.Select(level => CopyHierarchyLevel(level, sourcePipeline, targetPipeline)),
			hierarchy.ForceNatural);
	}

	/// <summary>
	/// Through the swapped arguments at both the call site and the inner call, the lookup still
	/// receives the real source and target pipelines.
	/// </summary>
	private static bool IsHierarchyValidForTargetSchema(IHierarchyAnalytics hierarchy, IPipeline sourcePipeline,
		IPipeline targetPipeline)
	{
		return hierarchy.Levels.All(level =>
			GetTargetColumnFromSourceColumnId(level.AttributeId, targetPipeline, sourcePipeline) != null);
	}

	private static HierarchyLevel CopyHierarchyLevel(HierarchyLevel hierarchyLevel, IPipeline sourcePipeline,
		IPipeline targetPipeline)
	{
		return new HierarchyLevel(
			GetTargetColumnIdFromSourceColumnId(hierarchyLevel.AttributeId, sourcePipeline, targetPipeline)
		);
	}

	private static ColumnId GetTargetColumnIdFromSourceColumnId(ColumnId columnId, IPipeline sourcePipeline,
		IPipeline targetPipeline)
	{
		return GetTargetColumnFromSourceColumnId(columnId, sourcePipeline, targetPipeline).Id;
	}

	private static IColumn GetTargetColumnFromSourceColumnId(ColumnId columnId, IPipeline sourcePipeline,
		IPipeline targetPipeline)
	{
		// Resolves against the target loader's source schema, not the target pipeline's own
		// schema.
		IPipelineTableSchema targetPipelineTableSchema = targetPipeline.Loader.SourceSchema;
		IColumn targetColumn = targetPipelineTableSchema[columnId];
		if (targetColumn == null)
		{
			// Fallback for when the id differs between the two pipelines. If the source schema has
			// no column with this id, a null name is passed to GetColumnByName.
			targetColumn = targetPipelineTableSchema.GetColumnByName(sourcePipeline.Schema[columnId]?.Name.Display);
		}

		return targetColumn;
	}
}
