/*
 * Synchronises the tables of an Analysis Services tabular Model with a list of modeller
 * definitions: query tables, calculated tables, and system and user calculation groups. Each
 * public method follows the same pattern. It removes annotated tables that are no longer listed,
 * finds or creates each listed table by name, and then rewrites its properties, partition and
 * annotations. Column, measure and hierarchy work is handed to the injected updaters. Partitions
 * and tables this code owns are recognised through annotations set by the ITabularAnnotator, so
 * tables without those annotations are left as they are.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Microsoft.AnalysisServices.Tabular;
using Serilog;
using Pelvazo.Collections;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.JsonSerialization;
using ObmeDor.Core.Analytics;
using ObmeDor.Ssas.Tabular.DomainModels;

namespace ObmeDor.Ssas.Tabular.TabularModelUpdaters
{
    using DataSource = Microsoft.AnalysisServices.Tabular.DataSource;

    /// <summary>
    /// Registered as a single shared instance, so these fields are the only state and each call
    /// works entirely on the Model passed in.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ITabularTableUpdater) })]
    public class TabularTableUpdater : ITabularTableUpdater
    {
        private readonly ITabularColumnUpdater columnUpdater;
        private readonly ITabularMeasureUpdater measureUpdater;
        private readonly ITabularHierarchyUpdater hierarchyUpdater;
        private readonly ITabularAnnotator tabularAnnotator;

        public TabularTableUpdater(ITabularColumnUpdater columnUpdater
                                 , ITabularMeasureUpdater measureUpdater
                                 , ITabularHierarchyUpdater hierarchyUpdater
                                 , ITabularAnnotator tabularAnnotator)
        {
            this.columnUpdater = columnUpdater;
            this.measureUpdater = measureUpdater;
            this.hierarchyUpdater = hierarchyUpdater;
            this.tabularAnnotator = tabularAnnotator;
        }

        // Tables that CreatedByPelvazo selects, that have no CalculationGroup and whose name is
        // not in modellerTables, are removed. For example, with annotated tables Sales, Old and a
        // calculation group Time, and a modeller list of Sales and New, Old is removed, Time is
        // kept, Sales is updated and New is created empty before being filled.
        public void CreateOrUpdateModelTables(IReadOnlyList<IModellerTable> modellerTables, Model tabularModel, DataSource tabularDataSource, ILogger logger)
        {
            logger.Debug("Updating tables on tabular model");

            // Table names are compared exactly, so a renamed modeller table shows up as one
            // removal and one creation.
            var modellerTableNames = modellerTables.ToHashSet(t => t.Name);
            tabularModel.Tables
                        .CreatedByPelvazo(t => t.Annotations, tabularAnnotator)
                        .Where(t => !(t.CalculationGroup is not null) && !modellerTableNames.Contains(t.Name))
                        .ForEach(t => tabularModel.Tables.Remove(t));

            modellerTables.ForEach(tableToCreate => UpdateTable(tabularDataSource, tableToCreate, tabularModel.Tables.FindOrCreate(tableToCreate.Name, CreateTable)));
        }

        // Both the calculated table and its source table must already be on the model, so
        // CreateOrUpdateModelTables has to have added them; otherwise a CubePublishingException
        // stops the loop at the first missing name.
        public void UpdateCalculatedTableColumns(IReadOnlyList<ModellerCalculatedTable> calculatedTables, Model tabularModel)
        {
            foreach (var calculatedTable in calculatedTables)
            {
                var tableModel = tabularModel.Tables.FindOrNone(calculatedTable.Name)
                                             .OrThrow(new CubePublishingException($"Calculated table {calculatedTable.Name} could not be found on model."));
                var sourceTableModel = tabularModel.Tables.FindOrNone(calculatedTable.SourceTableName)
                                                   .OrThrow(new CubePublishingException($"Source table {calculatedTable.SourceTableName} could not be found on model."));
                columnUpdater.UpdateCalculatedTableColumns(tableModel, sourceTableModel);
            }
        }

        // For each calculated table, sort-by column and hierarchy links that point at its source
        // table are cleared through the column and hierarchy updaters. A missing table throws
        // CubePublishingException.
        public void CleanCalculatedTables(IReadOnlyList<ModellerCalculatedTable> calculatedTables, Model model, ILogger logger)
        {
            logger.Debug("Cleaning calculated tables before recalculation.");

            foreach (var calculatedTable in calculatedTables)
            {
                var calcTable = model.Tables.FindOrNone(calculatedTable.Name)
                                     .OrThrow(new CubePublishingException($"Calculated table {calculatedTable.Name} could not be found on model."));

                // The engine's internal RowNumber column is skipped, because only user-visible
                // columns can carry a sort-by setting.
                calcTable.Columns
                         .Where(c => c.Type != ColumnType.RowNumber)
                         .ForEach(c => columnUpdater.CleanSortByColumn(model, c, calculatedTable.SourceTableName));

                hierarchyUpdater.CleanCalculatedTableHierarchies(model, calcTable, calculatedTable.SourceTableName);
            }
        }

        // Analysis Services requires DiscourageImplicitMeasures to be set on a model before
        // calculation groups can be added to it.
        public void CreateOrUpdateSystemCalculationGroups(IReadOnlyList<ModellerCalculationGroup> modellerCalculationGroups, Model tabularModel)
        {
            tabularModel.DiscourageImplicitMeasures = true;

            var modellerCalculationGroupNames = modellerCalculationGroups.ToHashSet(c => c.CalculationGroupName);
            // Only annotated tables that the annotator reports as system calculation groups can be
            // removed here, so user calculation groups survive this call.
            tabularModel.Tables.CreatedByPelvazo(t => t.Annotations, tabularAnnotator)
                        .Where(t => tabularAnnotator.IsSystemCalculationsGroup(t) && !modellerCalculationGroupNames.Contains(t.Name))
                        .ForEach(t => tabularModel.Tables.Remove(t));

            modellerCalculationGroups.ForEach(calculationGroup => UpdateCalculationGroup(calculationGroup, tabularModel.Tables.FindOrCreate(calculationGroup.CalculationGroupName, CreateCalculationTable)));
        }

        public void CreateOrUpdateUserCalculationGroups(IReadOnlyList<ModellerCalculationGroup> modellerCalculationGroups, Model tabularModel)
        {
            tabularModel.DiscourageImplicitMeasures = true;

            var modellerCalculationGroupNames = modellerCalculationGroups.ToHashSet(c => c.CalculationGroupName);
            tabularModel.Tables.CreatedByPelvazo(t => t.Annotations, tabularAnnotator)
                        .Where(t => tabularAnnotator.IsUserCalculationsGroup(t) && !modellerCalculationGroupNames.Contains(t.Name))
                        .ForEach(t => tabularModel.Tables.Remove(t));

            // Same steps as the system version, but after each update the group also receives the
            // user-calculations annotation, which IsUserCalculationsGroup later uses to choose
            // tables for removal.
            modellerCalculationGroups.ForEach(calculationGroup =>
                                              {
                                                  var tabularCalculationGroup = tabularModel.Tables.FindOrCreate(calculationGroup.CalculationGroupName, CreateCalculationTable);
                                                  UpdateCalculationGroup(calculationGroup, tabularCalculationGroup);
                                                  tabularAnnotator.SetPelvazoUserCalculationsAnnotation(tabularCalculationGroup, tabularCalculationGroup.Name);
                                              });
        }

        // Builds the standard calculation-group layout. The visible column takes the table's own
        // name, reads the item Name, and sorts by the hidden Int64 Ordinal column. The single
        // partition uses a CalculationGroupSource.
        private static Table CreateCalculationTable(string name)
        {
            var calculationItemOrderColumn = new DataColumn
                                             {
                                                 Name         = "Ordinal",
                                                 SourceColumn = "Ordinal",
                                                 DataType     = DataType.Int64,
                                                 IsHidden     = true
                                             };
            var calculationItemNameColumn = new DataColumn
                                            {
                                                Name         = name,
                                                SourceColumn = "Name",
                                                SortByColumn = calculationItemOrderColumn,
                                                DataType     = DataType.String,
                                                IsHidden     = false
                                            };

            return new Table
                   {
                       Name = name,
                       CalculationGroup = new CalculationGroup(),
                       Partitions = { new Partition { Source = new CalculationGroupSource() } },
                       Columns = { calculationItemNameColumn, calculationItemOrderColumn }
                   };
        }

        private void UpdateCalculationGroup(ModellerCalculationGroup modellerCalculationGroup, Table calculationGroupTable)
        {
            // A table found by name may be an ordinary table with no CalculationGroup, so one is
            // attached before its properties are set.
            calculationGroupTable.CalculationGroup ??= new CalculationGroup();
            calculationGroupTable.CalculationGroup.Description = modellerCalculationGroup.Description;
            calculationGroupTable.CalculationGroup.Precedence = modellerCalculationGroup.Precedence;
            tabularAnnotator.UpdatePelvazoCreatedAnnotation(calculationGroupTable.Annotations, calculationGroupTable.Name);

            UpdateCalculationItems(modellerCalculationGroup.CalculationItems, calculationGroupTable.CalculationGroup);
        }

        // Items whose names are absent from the modeller list are removed first, and the rest are
        // then found or created by name. For example, existing items A and B with modeller items B
        // and C leave B updated, C created and A removed.
        private static void UpdateCalculationItems(IReadOnlyList<ModellerCalculationItem> modellerCalculationItems, CalculationGroup calculationGroup)
        {
            calculationGroup.CalculationItems
                            .Where(c => modellerCalculationItems.None(tc => c.Name == tc.CalculationItemName))
                            .ForEach(c => calculationGroup.CalculationItems.Remove(c));

            modellerCalculationItems.ForEach(calculationItem => UpdateCalculationItem(calculationItem, calculationGroup.CalculationItems.FindOrCreate(calculationItem.CalculationItemName, CreateCalculationItem)));
        }

        private static void UpdateCalculationItem(ModellerCalculationItem modellerCalculationItem, CalculationItem calculationItem)
        {
            calculationItem.Description = modellerCalculationItem.Description;
            calculationItem.Expression = modellerCalculationItem.Expression;
            calculationItem.Ordinal = modellerCalculationItem.Ordinal;
        }

        private static CalculationItem CreateCalculationItem(string name)
        {
            return new CalculationItem { Name = name };
        }

        // UpgradeTablePartition runs first so that an annotated table whose single partition has
        // no annotation gets one. Without it, UpdatePartition and UpdateCalculatedTable would not
        // recognise that partition and, since the table is not empty, would add none either,
        // leaving the old source in place.
        private void UpdateTable(DataSource tabularDataSource, IModellerTable tableToCreate, Table table)
        {
            UpgradeTablePartition(table);
            // Switch sends query tables to UpdateDataTable with the shared data source and
            // calculated tables to UpdateCalculatedTable.
            tableToCreate.Switch(queryTable => UpdateDataTable(queryTable, table, tabularDataSource),
                                 calculatedTable => UpdateCalculatedTable(calculatedTable, table));
        }

        private void UpgradeTablePartition(Table table)
        {
            // Only acts when the table itself carries the created annotation and holds a single
            // partition, so partitions on tables owned elsewhere, and tables with several
            // partitions, are never claimed.
            if (tabularAnnotator.IsCreatedByPelvazo(table.Annotations) && table.Partitions.IsSingular())
            {
                tabularAnnotator.UpdatePelvazoCreatedAnnotation(table.Partitions[0].Annotations, "PelvazoPartition");
            }
        }

        private static Table CreateTable(string name)
        {
            return new Table { Name = name };
        }

        private void UpdateDataTable(ModellerQueryTable tableToCreate, Table table, DataSource dataSource)
        {
            // The partition is updated before columns, measures and hierarchies, and the created
            // annotation is written with the ModellerId rather than the table name.
            UpdatePartition(table, dataSource, tableToCreate.SourceQuery);

            table.IsHidden = tableToCreate.IsHidden;
            table.Description = tableToCreate.Description;
            tabularAnnotator.UpdatePelvazoCreatedAnnotation(table.Annotations, tableToCreate.ModellerId);

            columnUpdater.CreateOrUpdateModelColumns(tableToCreate.Columns, table);
            measureUpdater.CreateOrUpdateMeasuresFromModel(tableToCreate.Measures, table);
            hierarchyUpdater.CreateOrUpdateHierarchiesFromModel(tableToCreate.Hierarchies, table);

            // DataCategory is written as the enum member's name text.
            table.DataCategory = tableToCreate.DataCategory.ToString();

            UpdateLinkTemplatesAnnotation(tableToCreate, table);
        }

        // A non-empty LinkAttributes list is serialised to JSON, which either overwrites the
        // existing link annotation or is added as a new one. An empty list deletes the annotation
        // if present and otherwise does nothing, because the missing-case action is null.
        private static void UpdateLinkTemplatesAnnotation(ModellerQueryTable tableToCreate, Table table)
        {
            if (tableToCreate.LinkAttributes.Count > 0)
            {
                var linkTemplatesJson = tableToCreate.LinkAttributes.PelvazoToCleanJson();

                table.Annotations
                     .Find(AnnotationNames.LinkAttributeAnnotationName)
                     .Maybe()
                     .Do(a => a.Value = linkTemplatesJson,
                         () => table.Annotations.Add(new Annotation
                                                     {
                                                         Name  = AnnotationNames.LinkAttributeAnnotationName,
                                                         Value = linkTemplatesJson
                                                     }));
            }
            else
            {
                table.Annotations
                     .Find(AnnotationNames.LinkAttributeAnnotationName)
                     .Maybe()
                     .Do(a => table.Annotations.Remove(a), null);
            }
        }

        private void UpdateCalculatedTable(ModellerCalculatedTable tableToCreate, Table table)
        {
            // When the table has one calculated partition marked as created, only its expression
            // is maintained. The method returns early whether or not the expression changed, so
            // the table annotation below is not written on that path.
            if (table.IsSingleCalculatedPartitionSource(out var calculatedPartitionSource) && tabularAnnotator.IsCreatedByPelvazo(calculatedPartitionSource.Partition.Annotations))
            {
                // A Ready partition whose expression already matches is left untouched.
                if (calculatedPartitionSource.Partition.State == ObjectState.Ready
                    && calculatedPartitionSource.Expression == tableToCreate.Expression)
                {
                    return;
                }

                calculatedPartitionSource.Expression = tableToCreate.Expression;
                return;
            }
            else
            {
                // A table that has partitions not recognised as created keeps them unchanged; a
                // new calculated partition is added only to a table with none.
                if (table.Partitions.None())
                {
                    AddCalculatedPartition(tableToCreate.Expression, table);
                }
            }

            tabularAnnotator.UpdatePelvazoCreatedAnnotation(table.Annotations, table.Name);
        }

        // As with calculated tables, only a single annotated query partition is rewritten, and
        // only a table with no partitions gets a new one. Any other partition layout is left as it
        // is.
        private void UpdatePartition(Table table, DataSource dataSource, string sourceQuery)
        {
            if (table.IsSingleQueryPartitionSource(out var queryPartitionSource) && tabularAnnotator.IsCreatedByPelvazo(queryPartitionSource.Partition.Annotations))
            {
                UpdatePartitionSource(queryPartitionSource, dataSource, sourceQuery);
            }
            else if (table.Partitions.None())
            {
                // The new QueryPartitionSource is filled by UpdatePartitionSource, which returns
                // the same instance so it can be assigned inline.
                var partition = new Partition
                                {
                                    Source = UpdatePartitionSource(new QueryPartitionSource(),
                                                                   dataSource,
                                                                   sourceQuery)
                                };
                tabularAnnotator.UpdatePelvazoCreatedAnnotation(partition.Annotations, "PelvazoPartition");
                table.Partitions.Add(partition);
            }
        }

        private static QueryPartitionSource UpdatePartitionSource(QueryPartitionSource partitionSource, DataSource dataSource, string sourceQuery)
        {
            partitionSource.DataSource = dataSource;
            partitionSource.Query = sourceQuery;
            return partitionSource;
        }

        // For a table named Sales this gives Sales_Calculated, used as the name of the partition
        // that AddCalculatedPartition creates.
        private static string CalculatedTableName(Table table)
        {
            return $"{table.Name}_Calculated";
        }

        private void AddCalculatedPartition(string expression, Table table)
        {
            var partition = new Partition
                            {
                                Name = CalculatedTableName(table),
                                Source = new CalculatedPartitionSource
                                         {
                                             Expression = expression
                                         }
                            };
            // The partition annotation lets later runs match this partition in
            // UpdateCalculatedTable and update its expression in place.
            tabularAnnotator.UpdatePelvazoCreatedAnnotation(partition.Annotations, "PelvazoPartition");
            table.Partitions.Add(partition);
        }
    }
}
