/*
 * Applies column selection changes to a loader by adding or removing column ids in its selection.
 * For data source table loaders, it also keeps each column's override settings in step. Pipeline
 * loaders only get the selection change, because their Switch branch does nothing.
 */
using GarmeFen.Core;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Workers
{
    public class ColumnSelectionWorker
    {
        private readonly ILoaderWithColumnSelection _loader;

        public ColumnSelectionWorker(ILoaderWithColumnSelection loader)
        {
            _loader = loader;
        }

        public void AddRequiredColumnsToSelection(IColumnSelectionChanges columnSelectionChanges)
        {
            foreach (IColumn column in columnSelectionChanges.ColumnsToBeAdded)
            {
                _loader.ColumnSelection.AddColumn(column.Id);
            }

            // When the PreferDisplayNames switch is on, each added column gets an override naming
            // it by its display name. This runs in a second pass, after every column has been
            // added to the selection.
            if (ModellerCoreSwitch.PreferDisplayNames.Enabled)
            {
                foreach (var column in columnSelectionChanges.ColumnsToBeAdded)
                {
                    _loader.Switch(dataSourceTableLoader =>
                    {
                        dataSourceTableLoader.OverrideSettings.SetOverride(column.Id, new LoaderColumnUpdateOptions(new
                            DatabaseObjectName(column.Name.Display)));
                    }, pipelineLoader =>
                    {
                    });
                }
            }
        }
		
		public void RemoveRequiredColumnsFromSelection(IColumnSelectionChanges columnSelectionChanges)
		{
			foreach (ColumnId columnId in columnSelectionChanges.ColumnsToBeRemoved)
			{
				_loader.ColumnSelection.RemoveColumn(columnId);
			}

			// Removed columns always have their override cleared by setting it to null, whatever
			// the switch state, so an override set while the switch was on is dropped too.
			foreach (ColumnId columnId in columnSelectionChanges.ColumnsToBeRemoved)
			{
				_loader.Switch(dataSourceTableLoader =>
				{
					dataSourceTableLoader.OverrideSettings.SetOverride(columnId, null);
				}, pipelineLoader =>
				{
				});
			}
		}
    }
}
