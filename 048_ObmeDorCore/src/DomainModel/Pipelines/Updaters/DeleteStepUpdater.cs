/*
 * Deletes a step from a pipeline and repairs the columns around the gap. Before removal it records
 * the schema of the step just before the deleted one. When no configurable step follows, the
 * columns the deleted step added relative to that schema are cascade-removed first. After removal
 * and a refresh of column translations, a configurable following step is reconciled against the
 * recorded schema. Columns in its input that were absent from that schema get fresh ids, and
 * columns of the recorded schema missing from its input are moved to it. Orphaned input columns
 * are then cascade-removed from the preceding step onward.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class DeleteStepUpdater : IDeleteStepUpdater
	{
		private readonly IAddAndUpdateColumnsStepCascader _addAndUpdateColumnStepCascader;
		private readonly IRemoveColumnsCascader _removeColumnsCascader;
		private readonly IChangeColumnIdUpdater _changeColumnIdUpdater;
		private readonly IColumnTranslationsUpdater _columnTranslationsUpdater;
		private readonly IRemoveColumnsStepCascader _removeColumnsStepCascader;
		private readonly IStepsChanger _stepsChanger;

		public DeleteStepUpdater(
			IAddAndUpdateColumnsStepCascader addAndUpdateColumnStepCascader,
			IRemoveColumnsCascader removeColumnsCascader,
			IChangeColumnIdUpdater changeColumnIdUpdater,
			IColumnTranslationsUpdater columnTranslationsUpdater,
			IRemoveColumnsStepCascader removeColumnsStepCascader,
			IStepsChanger stepsChanger)
		{
			_addAndUpdateColumnStepCascader = addAndUpdateColumnStepCascader;
			_removeColumnsCascader = removeColumnsCascader;
			_changeColumnIdUpdater = changeColumnIdUpdater;
			_columnTranslationsUpdater = columnTranslationsUpdater;
			_removeColumnsStepCascader = removeColumnsStepCascader;
			_stepsChanger = stepsChanger;
		}

		public void DeleteStep(IPipeline pipeline, Guid stepId)
		{
			// followingStep is null when the deleted step is last, and Last() needs at least one
			// step before the deleted one. previousSchema is taken now so that it still describes
			// the pipeline before removal.
			var deletedStep = pipeline[stepId];
			var followingStep = pipeline.Steps.After(deletedStep).FirstOrDefault();
			var precedingStep = pipeline.Steps.Before(deletedStep).Last();
			var previousSchema = precedingStep.GetSchema();

			// The same check runs before and after removal, so removing added columns and
			// remapping ids never both happen for one deletion.
			if (!IsConfigurableNextStep(followingStep))
			{
				RemoveColumnsAddedOnStep(pipeline, previousSchema, deletedStep);
			}

			_stepsChanger.RemoveStep(pipeline, stepId);
			_columnTranslationsUpdater.Update(pipeline);

			if (IsConfigurableNextStep(followingStep))
			{
				UpdateIdsAndMoveUnmappedColumns(pipeline, previousSchema, precedingStep, followingStep);
			}
		}

		private void RemoveColumnsAddedOnStep(IPipeline pipeline, IPipelineTableSchema previousSchema, IStep step)
		{
            var columnIds = GetNewColumns(previousSchema, step.GetSchema())
                .Select(c => c.Id)
                .ToArray();

			if (columnIds.Any())
			{
				_removeColumnsCascader.RemoveFromStep(pipeline, step.Id, columnIds);
			}
		}

		private void UpdateIdsAndMoveUnmappedColumns(IPipeline pipeline, IPipelineTableSchema previousSchema, IStep precedingStep, IStep followingStep)
		{
			var newColumns = GetNewColumns(previousSchema, followingStep.InputSchema).ToArray();
			var unmappedColumns = GetUnmappedColumns(previousSchema, followingStep.InputSchema).ToArray();

			if (newColumns.Any())
			{
                var followingStepSchema = followingStep.GetSchema();
                // Only new columns that the following step still has in its output schema get a
                // freshly generated id; the others keep their ids here.
                var idUpdates = newColumns
                    .Where(c => followingStepSchema[c.Id] != null)
                    .Select(c => (c.Id, ColumnId.New()))
                    .ToArray();

				_changeColumnIdUpdater.ChangeIdFromStep(pipeline, followingStep, idUpdates);
			}

			MoveUnmappedColumnsToFollowingStep(pipeline, precedingStep, followingStep, unmappedColumns);
            
			// Orphaned input columns are judged against the recorded preceding schema, and their
			// removal cascades from the preceding step's id.
			var columnsRequireRemovingFromCurrentStep = new OrphanedInputColumnsProvider(followingStep, previousSchema).OrphanedInputColumns()
                .Select(c => c.Id)
                .ToArray();

            if (columnsRequireRemovingFromCurrentStep.Any())
			{
				_removeColumnsStepCascader.CascadeRemoveColumns(columnsRequireRemovingFromCurrentStep, precedingStep.Id, pipeline);
			}
		}

		private void MoveUnmappedColumnsToFollowingStep(IPipeline pipeline, IStep precedingStep, IStep followingStep, IReadOnlyList<IColumn> unmappedColumns)
		{
			if (unmappedColumns.None())
			{
				return;
			}

			// Unmapped columns are first added from the preceding step onward and then removed
			// from the following step itself.
			var columnIds = unmappedColumns.Select(c => c.Id).ToArray();
			_addAndUpdateColumnStepCascader.CascadeAddAndUpdateColumns(columnIds, precedingStep, pipeline);
			_removeColumnsCascader.RemoveFromStep(pipeline, followingStep.Id, columnIds);
		}

		/// <summary>
		/// The two helpers differ only in argument order: new columns are current.NotIn(previous),
		/// and unmapped columns are previous.NotIn(current).
		/// </summary>
		private static IEnumerable<IColumn> GetNewColumns(IPipelineTableSchema previousSchema, IPipelineTableSchema currentSchema)
		{
			return currentSchema.NotIn(previousSchema);
		}

		private static IEnumerable<IColumn> GetUnmappedColumns(IPipelineTableSchema previousSchema, IPipelineTableSchema currentSchema)
		{
			return previousSchema.NotIn(currentSchema);
		}

		/// <summary>
		/// NotNullWhen(true) lets callers use followingStep without a null check once this returns
		/// true.
		/// </summary>
		private static bool IsConfigurableNextStep([NotNullWhen(true)] IStep? followingStep)
		{
			return followingStep != null && IsConfigurableStep(followingStep);
		}

		/// <summary>
		/// Of the twelve Match branches, the first eight count as configurable and the last four do
		/// not, so the branch positions must follow the order Match expects.
		/// </summary>
		private static bool IsConfigurableStep(IStep step)
		{
			// @formatter:off
			return step.Match(
				_ => true,
				_ => true,
				_ => true,
				_ => true,
				_ => true,
				_ => true,
				_ => true,
				_ => true,
				_ => false,
				_ => false,
				_ => false,
				_ => false
			);
			// @formatter:on
		}
	}
}
