/*
 * Reconciles a union step's column mappings with the current schema of the pipeline it unions in,
 * then pushes the resulting column changes to later steps. RefreshUnion resolves that schema and
 * runs three remapping passes in order. Each pass changes step.UnionSettings as it is enumerated
 * and reports one UpdatedMapping per change. The order matters because the later passes decide
 * whether a column is "unmapped" from settings that earlier passes have already altered. The
 * merged outcome is then cascaded as added columns, then replaced columns (with id swaps), then
 * removed columns.
 */
#nullable enable

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Relational;
using Pelvazo.Primitives;


/// <summary>
/// Every collaborator is injected through the constructor, and the class holds no state between
/// calls. All changes are made on the pipeline and step passed to RefreshUnion.
/// </summary>
public class UnionStepRefresher : IUnionStepRefresher
{
	/// <summary>
	/// The four factories build the replacement or new mappings. The fields below apply removals
	/// and propagate column changes through the pipeline.
	/// </summary>
	private readonly IUnionMappingFactory unionMappingFactory;
	private readonly IHostSideUnionFactory hostSideSideUnionFactory;
	private readonly IUnionSideUnionFactory unionSideUnionFactory;
	private readonly IBothSideUnionFactory bothSideUnionFactory;

	private readonly IRemoveUnionMappingUpdater removeUnionMappingUpdater;
	private readonly IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater;
	private readonly IClearColumnDataInfoUpdater clearColumnDataInfoUpdater;
	private readonly StepCascaders.IRemoveColumnsStepCascader removeColumnsStepCascader;
	private readonly StepCascaders.IAddAndUpdateColumnsStepCascader addAndUpdateColumnsStepCascader;
	private readonly StepCascaders.IChangeColumnIdStepCascader changeColumnIdStepCascader;
	private readonly StepCascaders.IChangeColumnStepCascader changeColumnStepCascader;

	public UnionStepRefresher(
		IUnionMappingFactory unionMappingFactory,
		IHostSideUnionFactory hostSideSideUnionFactory,
		IUnionSideUnionFactory unionSideUnionFactory,
		IBothSideUnionFactory bothSideUnionFactory,

		IRemoveUnionMappingUpdater removeUnionMappingUpdater,
		IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater,
		IClearColumnDataInfoUpdater clearColumnDataInfoUpdater,
		StepCascaders.IRemoveColumnsStepCascader removeColumnsStepCascader,
		StepCascaders.IAddAndUpdateColumnsStepCascader addAndUpdateColumnsStepCascader,
		StepCascaders.IChangeColumnIdStepCascader changeColumnIdStepCascader,
		StepCascaders.IChangeColumnStepCascader changeColumnStepCascader)
	{
		this.unionMappingFactory = unionMappingFactory;
		this.hostSideSideUnionFactory = hostSideSideUnionFactory;
		this.unionSideUnionFactory = unionSideUnionFactory;
		this.bothSideUnionFactory = bothSideUnionFactory;

		this.removeUnionMappingUpdater = removeUnionMappingUpdater;
		this.pipelineColumnReferencesUpdater = pipelineColumnReferencesUpdater;
		this.clearColumnDataInfoUpdater = clearColumnDataInfoUpdater;
		this.removeColumnsStepCascader = removeColumnsStepCascader;
		this.addAndUpdateColumnsStepCascader = addAndUpdateColumnsStepCascader;
		this.changeColumnIdStepCascader = changeColumnIdStepCascader;
		this.changeColumnStepCascader = changeColumnStepCascader;
	}


	/// <summary>
	/// Mutates the step's union settings in place and then updates every step affected by the
	/// changed output columns.
	/// </summary>
	public void RefreshUnion(IPipeline pipeline, IUnionStep step)
	{
		var unionPipelineReference = step.UnionSettings.UnionPipelineReference;
		// A missing or invalid reference returns early, leaving the mappings and the pipeline
		// untouched.
		if (unionPipelineReference is not { IsValid: true })
		{
			return;
		}

		var unionPipelineSchema = unionPipelineReference.Resolve().Schema;
		// Aggregate fully enumerates the lazy Remap sequence, so all three passes have finished
		// changing the settings before any cascade runs. Merge concatenates, so the results stay
		// in pass order.
		var perUnionRefresh = Remap(pipeline, step, unionPipelineSchema).Aggregate(
			UpdatedMapping.Empty,
			UpdatedMapping.Merge);

		// Additions are cascaded first, then replacements, and removals last.
		CascadeAddedUnions(pipeline, step, perUnionRefresh.Added.ToArray());
		CascadeReplacedUnion(pipeline, step, perUnionRefresh.Replaced.ToArray());
		CascadeRemovedUnions(pipeline, step, perUnionRefresh.Removed);
	}


	/// <summary>
	/// The passes run strictly one after another because each yield only happens after its source
	/// has run. For example, a host-side mapping upgraded in pass two already claims its union
	/// column when pass three checks that column.
	/// </summary>
	private IEnumerable<UpdatedMapping> Remap(IPipeline pipeline, IUnionStep step, IPipelineTableSchema unionPipelineSchema)
	{
		foreach (var unionRefreshed in RemapMappingsReferencingUnionColumns(pipeline, step, unionPipelineSchema))
		{
			yield return unionRefreshed;
		}

		foreach (var unionRefreshed in MapHostMappingsToMatchingUnionColumns(step, unionPipelineSchema))
		{
			yield return unionRefreshed;
		}

		foreach (var unionRefreshed in MapUnmappedUnionColumns(step, unionPipelineSchema))
		{
			yield return unionRefreshed;
		}
	}


	private IEnumerable<UpdatedMapping> RemapMappingsReferencingUnionColumns(IPipeline pipeline, IUnionStep step, IPipelineTableSchema unionSchema)
	{
		// ToArray takes a snapshot, so the loop iterates a copy while ReplaceMapping and
		// RemoveUnion remove and add entries in the settings.
		return
			step.UnionSettings.ColumnSettings
				.ToArray()
				.Select(existingUnion => RemapMappingReferencingUnionColumn(pipeline, step, unionSchema, existingUnion))
				.NotNull();
	}


	/// <summary>
	/// Each mapping kind has its own handler. A null result means no change and is dropped by
	/// NotNull.
	/// </summary>
	private UpdatedMapping? RemapMappingReferencingUnionColumn(IPipeline pipeline, IUnionStep step, IPipelineTableSchema unionSchema, IUnionMapping existingUnion)
	{
		return existingUnion.Match(
			bothSideUnionMapping => RemapExistingBothSideMapping(step, unionSchema, bothSideUnionMapping),
			hostSideOnlyUnionMapping => null, // Ignore host side only mappings, they are matched against union columns in another loop.
			unionSideOnlyUnionMapping => RemapUnionMapping(pipeline, step, unionSchema, unionSideOnlyUnionMapping)
		);
	}


	/// <summary>
	/// If the mapped union column no longer exists in the union schema, the mapping is downgraded
	/// to host-side only and its input column is kept. Otherwise it is rebuilt against the column's
	/// current id.
	/// </summary>
	private UpdatedMapping? RemapExistingBothSideMapping(IUnionStep step, IPipelineTableSchema unionSchema, IBothSideUnionMapping existingBothSideUnion)
	{
		var unionColumn = existingBothSideUnion.GetUnionColumn(unionSchema);
		if (unionColumn == null)
		{
			return ReplaceWithHostSideOnly(step, existingBothSideUnion);
		}

		return UpdateExistingBothSideMapping(step, unionColumn, existingBothSideUnion);
	}


	private UpdatedMapping UpdateExistingBothSideMapping(IUnionStep step, IColumn existingUnionColumn, IBothSideUnionMapping existingBothSideUnion)
	{
		// The input column id is kept as is; only the union side is refreshed from the resolved
		// column.
		var updatedBothSideMapping = this.bothSideUnionFactory.CreateFromExisting(step, existingBothSideUnion, existingBothSideUnion.InColumnId, existingUnionColumn.Id);
		return ReplaceMapping(step, existingBothSideUnion, updatedBothSideMapping);
	}


	/// <summary>
	/// A union-side-only mapping whose union column has disappeared is removed outright and
	/// reported as deleted. If the column still exists, the mapping is rebuilt by the union-side
	/// factory with that column's id and reported as replaced.
	/// </summary>
	private UpdatedMapping? RemapUnionMapping(IPipeline pipeline, IUnionStep step, IPipelineTableSchema unionSchema, IUnionSideOnlyUnionMapping existingUnionSideMapping)
	{
		var unitColumn = existingUnionSideMapping.GetUnionColumn(unionSchema);
		if (unitColumn == null)
		{
			return RemoveUnion(pipeline, step, existingUnionSideMapping);
		}

		return RemapUnionMappingToBothSide(step, existingUnionSideMapping, unitColumn);
	}


	/// <summary>
	/// The downgrade keeps only InColumnId, so the mapping keeps its host input but loses its union
	/// column.
	/// </summary>
	private UpdatedMapping ReplaceWithHostSideOnly(IUnionStep step, IBothSideUnionMapping existingBothSideUnion)
	{
		var hostSideOnly = this.hostSideSideUnionFactory.CreateFromExisting(existingBothSideUnion, existingBothSideUnion.InColumnId);
		return ReplaceMapping(step, existingBothSideUnion, hostSideOnly);
	}


	private UpdatedMapping RemapUnionMappingToBothSide(IUnionStep step, IUnionSideOnlyUnionMapping existingUnionSideMapping, IColumn unionColumn)
	{
		var bothSideMapping = this.unionSideUnionFactory.CreateFromExisting(step, existingUnionSideMapping, unionColumn.Id);
		return ReplaceMapping(step, existingUnionSideMapping, bothSideMapping);
	}


	/// <summary>
	/// Host-side-only mappings are paired with a union column of the same display name, ignoring
	/// case, only when no mapping already targets that column. The Select after ToArray runs
	/// lazily, one element at a time. As a result, once the first host mapping has been upgraded,
	/// the check for the second already sees that column as taken, so two host mappings cannot
	/// claim the same union column.
	/// </summary>
	private IEnumerable<UpdatedMapping> MapHostMappingsToMatchingUnionColumns(IUnionStep step, IPipelineTableSchema unionSchema)
	{
		return
			step.UnionSettings.ColumnSettings
				.OfType<IHostSideOnlyUnionMapping>()
				.ToArray()
				.Select(hostSideMapping => (hostSideMapping, matchingColumn: FindMatchingUnmappedUnionColumn(step, unionSchema, hostSideMapping)))
				.Where(m => m.matchingColumn != null)
				.Select(mapping => RemapHostUnionAsBothSide(step, mapping.hostSideMapping, mapping.matchingColumn!));
	}


	private static IColumn? FindMatchingUnmappedUnionColumn(IUnionStep step, IPipelineTableSchema unionSchema, IHostSideOnlyUnionMapping existingHostSideUnion)
	{
		// Matching is by the input column's display name, so for example "index" on the host side
		// matches "Index" in the union schema.
		var inColumnName = existingHostSideUnion.GetInputColumn(step.InputSchema).Name.Display;
		var matchingUnionColumn = unionSchema.GetColumnByNameIgnoreCase(inColumnName);
		if (matchingUnionColumn == null || !UnionColumnIsUnmapped(step, matchingUnionColumn))
		{
			return null;
		}

		return matchingUnionColumn;
	}


	private UpdatedMapping RemapHostUnionAsBothSide(IUnionStep step, IHostSideOnlyUnionMapping existingHostSideUnion, IColumn matchingColumn)
	{
		var bothSideMapping = this.bothSideUnionFactory.CreateFromExisting(step, existingHostSideUnion, existingHostSideUnion.InColumnId, matchingColumn.Id);
		return ReplaceMapping(step, existingHostSideUnion, bothSideMapping);
	}


	/// <summary>
	/// The Where is also evaluated lazily, so a union column counts as unmapped only after the
	/// mappings added for earlier columns in this same pass are taken into account.
	/// </summary>
	private IEnumerable<UpdatedMapping> MapUnmappedUnionColumns(IUnionStep step, IPipelineTableSchema unionPipelineSchema)
	{
		return
			unionPipelineSchema.Columns
				.Where(unionColumn => UnionColumnIsUnmapped(step, unionColumn))
				.Select(unionPipelineColumn => MapIfMatchesUnmappedInputColumn(step, unionPipelineColumn))
				.NotNull();
	}


	/// <summary>
	/// A new both-side mapping is created only when an input column with the same name, ignoring
	/// case, exists and is itself unmapped. Otherwise the union column is left without a mapping
	/// and no change is reported.
	/// </summary>
	private UpdatedMapping? MapIfMatchesUnmappedInputColumn(IUnionStep step, IColumn unionColumn)
	{
		var matchingInColumn = step.InputSchema.GetColumnByNameIgnoreCase(unionColumn.Name.Display);
		if (matchingInColumn != null && InputColumnIsUnmapped(step, matchingInColumn))
		{
			var unionMapping = this.unionMappingFactory.CreateBothSide(step, matchingInColumn.Id, unionColumn.Id);
			step.UnionSettings.AddSettings(unionMapping);
			return UpdatedMapping.FromAdded(unionMapping);
		}

		return null;
	}


	/// <summary>
	/// Unmapped means that no existing mapping, of any kind, refers to the column's id on the union
	/// side.
	/// </summary>
	private static bool UnionColumnIsUnmapped(IUnionStep step, IColumn unionColumn)
	{
		return step.UnionSettings.GetMatchingMappingsAgainstUnionColumn(unionColumn.Id).None();
	}


	private static bool InputColumnIsUnmapped(IUnionStep step, IColumn matchingInColumn)
	{
		return step.UnionSettings.GetMatchingMappingsAgainstInColumn(matchingInColumn.Id).None();
	}


	/// <summary>
	/// The old mapping is removed before the new one is added. The pair is reported so that the
	/// cascade can compare their output column ids.
	/// </summary>
	private static UpdatedMapping ReplaceMapping(IUnionStep step, IUnionMapping oldMapping, IUnionMapping newMapping)
	{
		step.UnionSettings.RemoveSettings(oldMapping);
		step.UnionSettings.AddSettings(newMapping);
		return UpdatedMapping.FromReplaced(oldMapping, newMapping);
	}


	/// <summary>
	/// The removal is applied through the updater straight away. CascadeRemovedUnions later
	/// propagates the removed output columns to the steps after this one.
	/// </summary>
	private UpdatedMapping RemoveUnion(IPipeline pipeline, IUnionStep step, IUnionMapping oldUnion)
	{
		this.removeUnionMappingUpdater.RemoveUnionMapping(pipeline, step.Id, oldUnion);
		return UpdatedMapping.FromDeleted(oldUnion);
	}


	private void CascadeAddedUnions(IPipeline pipeline, IUnionStep step, IReadOnlyList<IUnionMapping> newMappings)
	{
		// Only output column ids are cascaded. After the cascade, each new column's cached data
		// info is cleared.
		var addedColumns = newMappings.Select(mapping => mapping.OutputColumnId).ToArray();
		this.addAndUpdateColumnsStepCascader.CascadeAddAndUpdateColumns(addedColumns, step, pipeline);
		newMappings.ForEach(mapping => this.clearColumnDataInfoUpdater.ClearColumnDataInfo(pipeline, mapping.OutputColumnId, step.Id));
	}


	private void CascadeReplacedUnion(IPipeline pipeline, IUnionStep step, IReadOnlyList<(IUnionMapping oldMapping, IUnionMapping newMapping)> mappings)
	{
		// The need for swapping the column in these cases happens when the union 'pipeline' is updated,
		// and when the same column is in both a left join, and a 'update from left'.
		// The left join, moves the old column to a new place, and the 'update from left' pipeline does the same
		// with a new column that has ended up at the column position where the old used to be.
		// When that happens, we need to play around with the columns, and all references to them, to make them happy.
		//
		// Example:
		// 1, Host pipeline: Select, LeftJoin [Adds Index at position 0]
		// 2, 'Update from' pipeline: Union [Swaps Index with Index_1, because 'Index' is already used '_1' is appended].
		// Original stuff is at: [ID1, Index, Data1, Data2]
		// After `Select` we get [ID1, Data1, Data2]
		// After `LeftJoin` we get [Index, ID1, Data1, Data2]
		// After `Union` we get [Index_1, ID1, Data1, Data2]
		// Need result to look like this: [Index, ID1, Data1, Data2]
		// First we move Index -> Index_0, and Index_1 -> Index, temporarily using ID guids to make it work.
		// Then CascadeColumnChangesAfterStep does the clean up, so `Index_1` gets removed.
		var columnsToSwap = mappings.Where(mapping => (TypedString)mapping.oldMapping.OutputColumnId != (TypedString)mapping.newMapping.OutputColumnId).ToArray();
		// Each swap passes two renames together. Suppose the old output id is A and the new one is
		// B. References to B move to a fresh Guid-based id, which frees B, and references to A are
		// renamed to B.
		foreach (var columnToSwap in columnsToSwap)
		{
			this.changeColumnIdStepCascader.CascadeChangeColumnId(pipeline, step, new[]
			{
				(
					matchingIn: columnToSwap.newMapping.OutputColumnId,
					replaceWith: new ColumnId(System.Guid.NewGuid().ToString())
				),
				(
					matchingIn: columnToSwap.oldMapping.OutputColumnId,
					replaceWith: columnToSwap.newMapping.OutputColumnId
				)
			});
		}

		// Column references are rebuilt once after all swaps, and only if at least one swap
		// happened.
		if (columnsToSwap.Any())
		{
			this.pipelineColumnReferencesUpdater.Update(pipeline);
		}

		// The change cascade receives the new output id of every replaced mapping, including those
		// whose id did not change.
		this.changeColumnStepCascader.CascadeColumnChangesAfterStep(
			pipeline,
			step.Id,
			mappings
				.Select(mapping => mapping.newMapping.OutputColumnId)
				.ToArray());

		mappings.ForEach(mapping => this.clearColumnDataInfoUpdater.ClearColumnDataInfo(pipeline, mapping.newMapping.OutputColumnId, step.Id));
	}


	/// <summary>
	/// The mappings have already been removed from the step at this point. This method only
	/// propagates the loss of their output columns to later steps.
	/// </summary>
	private void CascadeRemovedUnions(IPipeline pipeline, IUnionStep step, IEnumerable<IUnionMapping> oldMappings)
	{
		var removedColumns = oldMappings.Select(mapping => mapping.OutputColumnId).ToArray();
		this.removeColumnsStepCascader.CascadeRemoveColumns(removedColumns, step.Id, pipeline);
	}


	/// <summary>
	/// Accumulates the outcome of the passes: the mappings removed, replaced as old/new pairs, and
	/// added. Each factory method fills exactly one of the three lists.
	/// </summary>
	private record UpdatedMapping(IEnumerable<IUnionMapping> Removed, IEnumerable<(IUnionMapping oldMapping, IUnionMapping newMapping)> Replaced, IEnumerable<IUnionMapping> Added)
	{
		/// <summary>
		/// The two sides are concatenated lazily, list by list, so merged results keep the order in
		/// which they were produced.
		/// </summary>
		public static UpdatedMapping Merge(UpdatedMapping leftMapping, UpdatedMapping rightMapping)
		{
			return new UpdatedMapping(
				Removed: leftMapping.Removed.Concat(rightMapping.Removed),
				Replaced: leftMapping.Replaced.Concat(rightMapping.Replaced),
				Added: leftMapping.Added.Concat(rightMapping.Added)
			);
		}


		public static UpdatedMapping FromDeleted(IUnionMapping removed)
		{
			return Empty with { Removed = new[] { removed } };
		}


		public static UpdatedMapping FromReplaced(IUnionMapping old, IUnionMapping @new)
		{
			return Empty with { Replaced = new[] { (old, @new) } };
		}


		public static UpdatedMapping FromAdded(IUnionMapping added)
		{
			return Empty with { Added = new[] { added } };
		}


		/// <summary>
		/// Returns a fresh instance with three empty collections each time. The factory methods
		/// copy it with `with`, replacing one list.
		/// </summary>
		public static UpdatedMapping Empty => new([], [], []);
	}
}
