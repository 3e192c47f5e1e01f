/*
 * Replaces a loader's column selection with every column in its source schema. Each currently
 * selected id is removed first. Then each source column id is added in the order the schema lists
 * them.
 */
using Autofac.AttributeExtensions;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters.StepUpdaters
{
    /// <summary>
    /// Registered as one shared instance. The class has no fields.
    /// </summary>
    [SingleInstance]
    internal class SelectAllSourceColumnsUpdater : ISelectAllSourceColumnsUpdater
    {
        public void SelectAllSourceColumns(ILoaderWithColumnSelection loader)
        {
            // Select is lazy, so the source schema columns are read only when the add loop runs,
            // after the removals.
            SetColumnSelection(loader, loader.SourceSchema.Columns.Select(c => c.Id));
        }

        private static void SetColumnSelection(ILoaderWithColumnSelection loader, System.Collections.Generic.IEnumerable<ColumnId> columns)
        {
            foreach (ColumnId colId in loader.ColumnSelection.ColumnIds)
            {
                loader.ColumnSelection.RemoveColumn(colId);
            }

            foreach (ColumnId col in columns)
            {
                loader.ColumnSelection.AddColumn(col);
            }
        }
    }
}
