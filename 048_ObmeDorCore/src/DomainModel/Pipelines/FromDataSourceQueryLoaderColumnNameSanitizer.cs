/*
 * Renames the staging columns of a data-source query loader whose database names the warehouse's
 * column name checker would change. For each column, the checker's valid name is compared with the
 * current database name. When they differ, the name is cloned with only its database part
 * replaced, that clone is set as a loader override, and the pipeline is updated for that column
 * id. Columns whose names already pass are left alone.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Relational;
using System.Collections.Generic;
using Pelvazo.Utilities;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    internal class FromDataSourceQueryLoaderColumnNameSanitizer : IFromDataSourceQueryLoaderColumnNameSanitizer
    {
        private readonly IModelConnectionProvider _modelConnectionProvider;
        private readonly IChangeColumnNameUpdater _changeColumnNameUpdater;

        public FromDataSourceQueryLoaderColumnNameSanitizer(IModelConnectionProvider modelConnectionProvider, IChangeColumnNameUpdater changeColumnNameUpdater)
        {
            _modelConnectionProvider = modelConnectionProvider;
            _changeColumnNameUpdater = changeColumnNameUpdater;
        }

        public void SanitizeColumnNames(IPipeline<IFromDataSourceQueryLoader> pipeline, IDictionary<ColumnId, IDatabaseObjectName> previousDatabaseObjectNames)
        {
            // With no model server there is no warehouse to supply a name checker, so nothing is
            // renamed.
            if (_modelConnectionProvider.ModelServer.IsNull())
            {
                return;
            }
            var checker = _modelConnectionProvider.ModelServer.Warehouse.NameCheckerFactory.CreateColumnNameChecker();

            foreach (var oldColumn in pipeline.Loader.StagingSchema.Columns)
            {
                var sanitizedName = checker.GetValidName((string)oldColumn.Name.Database);
                if (sanitizedName != (string)oldColumn.Name.Database)
                {
                    var updatedColumnName = oldColumn.Name.CloneAndUpdate(new DatabaseObjectNameUpdateOptions
                    {
                        DatabaseOptions = DatabaseNameUpdateOptions.CreateForDatabase(new DatabaseName(sanitizedName)),
                    });
                    pipeline.Loader.SetOverride(oldColumn.Id, new LoaderColumnUpdateOptions(updatedColumnName));
                    // This runs after SetOverride, so the column already carries its new name when
                    // the pipeline is updated for it.
                    _changeColumnNameUpdater.UpdateColumnNameInPipeline(pipeline, oldColumn.Id);
                }
            }
        }
    }
}
