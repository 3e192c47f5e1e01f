using System;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    /// <summary>
    /// Applies a mapping to a single step or loader without cascading it to later steps; callers
    /// are responsible for any cascade.
    /// </summary>
    public class MapColumnUpdaterWithoutCascade
    {
        public void MapColumnOnLoader<TLoader>(IPipeline<TLoader> pipeline,
                                               IInitialPassThroughStep initialStep,
                                               ColumnId fromColumnId,
                                               ColumnId toColumnId)
            where TLoader : ILoader, IOverridesManager
        {
            // The To column is read before UpdateInputSchema removes it from the input schema,
            // because its name and type are carried over to the From column.
            var column = initialStep.GetSchema()[toColumnId];

            UpdateInputSchema(initialStep, fromColumnId, toColumnId);

            var changeColumnInitialStepUpdater = new ChangeColumnInitialStepUpdater(pipeline);

            //* this step is very important to mapping. prevents steps after from using the incorrect ToID because it doesn't actually exist.
            //* since we just assume the ToID exists, we can ignore nothing changed checking, and always update the columns
            //* (this is always the case for beginning steps as there are no associated mappings) also this will prevent breaking loaders from happening
            pipeline.Loader.SetOverride(fromColumnId, CreateLoaderColumnUpdateOptionsFromColumn(column));
            // Each override change is followed by its own refresh of the initial step. The From
            // override is applied first, then the To override is cleared, and the step is
            // refreshed again after each change.
            changeColumnInitialStepUpdater.ChangeColumnOnInitialStep(fromColumnId);
            pipeline.Loader.SetOverride(toColumnId, null);
            changeColumnInitialStepUpdater.ChangeColumnOnInitialStep(fromColumnId);

            initialStep.UnmapTransformSettings.RemoveUnmappedColumn(fromColumnId);
        }

        /// <summary>
        /// Same rule as the loader path, but the From column's mapping settings take the To
        /// column's name and type, and the To column's mapping is cleared.
        /// </summary>
        public void MapColumn(IMappingStepBase step, ColumnId fromColumnId, ColumnId toColumnId)
        {
            // Read before the To column is removed from the input schema by UpdateInputSchema.
            var column = step.GetSchema()[toColumnId];

            UpdateInputSchema(step, fromColumnId, toColumnId);

            var worker = new ColumnMappingTransformWorker(step);

            worker.SetMapping(fromColumnId, new MappingColumnSettings(CreateColumnUpdateOptionsFromColumn(column), fromColumnId));
            worker.SetMapping(toColumnId, null);

            step.UnmapTransformSettings.RemoveUnmappedColumn(fromColumnId);
        }

        private static LoaderColumnUpdateOptions CreateLoaderColumnUpdateOptionsFromColumn(IColumn column)
        {
            return new LoaderColumnUpdateOptions
            {
                DataType = column.DataType,
                NameUpdateOptions = column.Name
            };
        }

        private static ColumnUpdateOptions CreateColumnUpdateOptionsFromColumn(IColumn column)
        {
            return new ColumnUpdateOptions
            {
                DataType = column.DataType,
                NameUpdateOptions =
                {
                    Display = column.Name.Display,
                    DatabaseOptions = column.Name.ShouldUseDisplayForDatabase
                                          ? DatabaseNameUpdateOptions.CreateForUseDisplay()
                                          : DatabaseNameUpdateOptions.CreateForDatabase(column.Name.Database)
                }
            };
        }

        /// <summary>
        /// Both columns must exist on the input schema, checked before anything changes. Only the
        /// To column is removed, leaving From to take its place.
        /// </summary>
        private static void UpdateInputSchema(IStep step, ColumnId fromColumnId, ColumnId toColumnId)
        {
            if (!ColumnExistsInInputSchema(step, fromColumnId))
            {
                throw new InvalidOperationException("Could not find From column on step input schema.");
            }

            if (!ColumnExistsInInputSchema(step, toColumnId))
            {
                throw new InvalidOperationException("Could not find To column on step input schema. Are you trying to map to a calculation or similar?");
            }

            // We need to ignore column name checks here, as we are fully expecting
            // and allowing column name duplications at this point.
            // We are purposely ignoring the column name updaters.
            step.UpdateInputSchema(schema => schema.Remove(toColumnId));
        }

        private static bool ColumnExistsInInputSchema(IStep step, ColumnId columnId)
        {
            return step.InputSchema[columnId] != null;
        }
    }
}
