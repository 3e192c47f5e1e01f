/*
 * Works out, for one loader, which source columns need a different name in the staging table. Each
 * source column that is also in the staging schema gets any sanitized display name applied. Its
 * database name is then made valid for the warehouse and unique among the columns handled so far,
 * and the result is kept only if it differs from the column's own name. One case-insensitive set
 * of accepted database names is shared across the columns of a call, so the results depend on
 * column order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    /// <summary>Generates sanitized names from display names of columns defined in data sources.</summary>
    public class SourceColumnNameSanitizedNameGenerator : ISourceColumnNameSanitizedNameGenerator
    {
        /// <summary>
        /// Supplies the model server; when it has none, no names are generated.
        /// </summary>
        private IModelConnectionProvider                  modelConnectionProvider;
        /// <summary>
        /// Gives per-column sanitized display names that replace the source column's display name.
        /// </summary>
        private ISourceColumnDisplayNameSanitizedNameGenerator displayNameSanitizedNameGenerator;
        /// <summary>
        /// Makes each valid database name distinct from those already accepted in the current call.
        /// </summary>
        private IUniqueNameGenerator                      uniqueNameGenerator;

        public SourceColumnNameSanitizedNameGenerator(IModelConnectionProvider modelConnectionProvider, ISourceColumnDisplayNameSanitizedNameGenerator displayNameSanitizedNameGenerator, IUniqueNameGenerator uniqueNameGenerator)
        {
            this.modelConnectionProvider   = modelConnectionProvider;
            this.displayNameSanitizedNameGenerator = displayNameSanitizedNameGenerator;
            this.uniqueNameGenerator           = uniqueNameGenerator;
        }

        /// <inheritdoc cref="ISourceColumnNameSanitizedNameGenerator.GenerateSanitizedColumnNames"/>
        public IDictionary<ColumnId, IDatabaseObjectName> GenerateSanitizedColumnNames(IFromDataSourceLoader loader)
        {
            // Returns an empty dictionary, so callers see no overrides rather than an error when
            // there is no model server.
            if (modelConnectionProvider.ModelServer is null)
            {
                return new Dictionary<ColumnId, IDatabaseObjectName>();
            }

            SourceColumnValidDatabaseNameGenerator validDatabaseNameGenerator = CreateValidDatabaseNameGenerator(modelConnectionProvider.ModelServer);
            // Case-insensitive, so "Total" and "TOTAL" count as the same name. Every column that
            // reaches GetUniqueAndValidDatabaseName adds its name here, even when the name ends up
            // unchanged.
            var                                    databaseNamesSoFar         = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            IDictionary<ColumnId, DisplayName> displayNameOverrides = displayNameSanitizedNameGenerator.GeneratorSanitizedColumnDisplayNames(loader);
            IDictionary<ColumnId, IDatabaseObjectName> nameOverrides = new Dictionary<ColumnId, IDatabaseObjectName>();

            IPipelineTableSchema stagingSchema = loader.StagingSchema;
            
            // Columns missing from the staging schema are skipped entirely and reserve no name in
            // the set.
            foreach (IColumn column in loader.SourceSchema.Columns)
                if (stagingSchema[column.Id] is not null)
                {
                    IDatabaseObjectName? dbName = this.CreateNameOverride(displayNameOverrides, column, validDatabaseNameGenerator, databaseNamesSoFar);
                    if (dbName is not null) nameOverrides.Add(column.Id, dbName);
                }

            return nameOverrides;
        }

        private IDatabaseObjectName? CreateNameOverride(IDictionary<ColumnId, DisplayName> displayNameOverrides, IColumn column, SourceColumnValidDatabaseNameGenerator validDatabaseNameGenerator, HashSet<string> databaseNamesSoFar)
        {
            IDatabaseObjectName nameOverride = column.Name;

            DisplayName? sanitizedDisplayName = displayNameOverrides.Get(column.Id);
            if (sanitizedDisplayName is not null)
            {
                nameOverride = nameOverride.CloneAndSet(sanitizedDisplayName);
            }

            // The database name, after any display name change, is what gets validated and made
            // unique. If two columns validate to the same name, the first keeps it and the second
            // gets whatever distinct name MakeUniqueWithSpaces returns.
            DatabaseName uniqueNameWithSpaces = GetUniqueAndValidDatabaseName(nameOverride.Database, validDatabaseNameGenerator, databaseNamesSoFar);
            // An update is built only when the database name actually changed; otherwise
            // nameOverride is left as it is.
            if (uniqueNameWithSpaces.Value != (string)nameOverride.Database)
            {
                nameOverride = nameOverride.CloneAndUpdate(new DatabaseObjectNameUpdateOptions
                                                            {
                                                                DatabaseOptions = DatabaseNameUpdateOptions.CreateForDatabase(uniqueNameWithSpaces)
                                                            });
            }

            // Null means the column keeps its original name. The returned dictionary therefore
            // holds only columns whose display name, database name or display-for-database flag
            // changed.
            if (nameOverride.Display == column.Name.Display &&
                nameOverride.Database == column.Name.Database &&
                nameOverride.ShouldUseDisplayForDatabase == column.Name.ShouldUseDisplayForDatabase)
            {
                return null;
            }

            return nameOverride;
        }

        private static SourceColumnValidDatabaseNameGenerator CreateValidDatabaseNameGenerator(ObmeDor.Core.ModelServers.ILegacyModelServer modelServer)
        {
            var                       columnNameChecker             = modelServer.Warehouse.NameCheckerFactory.CreateColumnNameChecker();
            SourceColumnValidDatabaseNameGenerator   validDatabaseNameGenerator = new SourceColumnValidDatabaseNameGenerator(columnNameChecker);
            return validDatabaseNameGenerator;
        }

        /// <summary>
        /// Validates first, then makes the result unique against the shared set with a maximum
        /// length of 80. It adds the accepted name to the set so later columns avoid it. The first
        /// parameter receives the database name.
        /// </summary>
        private DatabaseName GetUniqueAndValidDatabaseName(string columnDisplayName, SourceColumnValidDatabaseNameGenerator validDatabaseNameGenerator, HashSet<string> existingColumnNames)
        {
            DatabaseName validDatabaseName = validDatabaseNameGenerator.GetValidDatabaseName(columnDisplayName);
            string uniqueName = uniqueNameGenerator.MakeUniqueWithSpaces(validDatabaseName, existingColumnNames, maxLength: 80);
            existingColumnNames.Add(uniqueName);
            return new DatabaseName(uniqueName);
        }
    }
}
