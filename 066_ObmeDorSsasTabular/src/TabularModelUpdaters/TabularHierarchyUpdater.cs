/*
 * Keeps a tabular table's hierarchies in step with modeller hierarchies. Annotated hierarchies
 * that are missing from the list are removed. Each listed hierarchy is then found or created by
 * name, annotated, and has its levels either edited in place or rebuilt. Calculated tables are
 * looked up on the model and put through the same sync. A cleanup step drops annotated hierarchies
 * that have any level whose column is no longer found under the source table name. A missing table
 * or level column raises CubePublishingException.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Microsoft.AnalysisServices.Tabular;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Ssas.Tabular.DomainModels;
namespace ObmeDor.Ssas.Tabular.TabularModelUpdaters
{
    [SingleInstance(As = new[] { typeof(ITabularHierarchyUpdater) })]
    public class TabularHierarchyUpdater : ITabularHierarchyUpdater
    {
        private readonly ITabularAnnotator myAnnotator;

        public TabularHierarchyUpdater(ITabularAnnotator annotator)
        {
            myAnnotator = annotator;
        }

        public void CreateOrUpdateHierarchiesFromModel(IReadOnlyList<ModellerHierarchy> modellerHierarchies, Table table)
        {
            // Pruning happens before the updates, so only annotated hierarchies with no matching
            // name are lost; hierarchies made by hand are left untouched.
            table.Hierarchies.CreatedByPelvazo(h => h.Annotations, myAnnotator)
                .Where(h => modellerHierarchies.None(modellerHierarchy => h.Name == modellerHierarchy.Name))
                .ForEach(h => table.Hierarchies.Remove(h));

            modellerHierarchies.ForEach(modellerHierarchy => UpdateModelHierarchy(table.Hierarchies.FindOrCreate(modellerHierarchy.Name, name => new Hierarchy { Name = name }), modellerHierarchy, table));
        }

        public void CreateOrUpdateCalculatedTableHierarchies(IReadOnlyList<ModellerCalculatedTable> calculatedTables, Model tabularModel)
        {
            foreach (var calculatedTable in calculatedTables)
            {
                // This throws instead of skipping, so every calculated table must already exist on
                // the model before its hierarchies are synced.
                var tabularTable = tabularModel.Tables.FindOrNone(calculatedTable.Name).OrThrow(new CubePublishingException("Calculated table " + calculatedTable.Name + " could not be found on model."));
                CreateOrUpdateHierarchiesFromModel(calculatedTable.Hierarchies, tabularTable);
            }
        }

        public void CleanCalculatedTableHierarchies(Model model, Table table, string sourceTableName)
        {
            // A hierarchy is removed when it is annotated and even one of its levels points at a
            // column that GetTableColumn cannot find under sourceTableName.
            table.Hierarchies.RemoveAll(hierarchy => myAnnotator.IsCreatedByPelvazo(hierarchy.Annotations) && hierarchy.Levels.Any(level => model.GetTableColumn(level.Column.Name, sourceTableName).Match(_ => false, () => true)));
        }

        void UpdateModelHierarchy(Hierarchy tabularHierarchy, ModellerHierarchy modellerHierarchy, Table table)
        {
            tabularHierarchy.Description = modellerHierarchy.Description;
            myAnnotator.UpdatePelvazoCreatedAnnotation(tabularHierarchy.Annotations, modellerHierarchy.ModellerId);

            // When the level counts match, the levels are edited in place by ordinal. Any change
            // in count clears and rebuilds them, so going from 2 levels to 3 recreates all three.
            if (modellerHierarchy.Levels.Count == tabularHierarchy.Levels.Count)
            {
                UpdateModelLevels(tabularHierarchy, modellerHierarchy.Levels, table);
            }
            else
            {
                CreateModelLevels(tabularHierarchy, modellerHierarchy.Levels, table);
            }

            // Hierarchy visibility follows the table, not any setting on the modeller hierarchy.
            tabularHierarchy.IsHidden = table.IsHidden;
        }

        static void CreateModelLevels(Hierarchy tabularHierarchy, IReadOnlyList<ModellerHierarchyLevel> modellerHierarchyLevels, Table table)
        {
            // Old levels are cleared first, so the rebuilt list holds only modeller levels, each
            // named after its resolved column.
            tabularHierarchy.Levels.Clear();
            modellerHierarchyLevels.ForEach(hierarchyLevel =>
            {
                var column = table.Columns.Find(hierarchyLevel.ColumnName).Maybe().OrThrow(new CubePublishingException("Column " + hierarchyLevel.ColumnName + "  does not exist in model for Hierarchy:" + tabularHierarchy.Name));
                tabularHierarchy.Levels.Add(new Level { Name = column.Name, Column = column, Ordinal = hierarchyLevel.Ordinal });
            });
        }

        static void UpdateModelLevels(Hierarchy tabularHierarchy, IReadOnlyList<ModellerHierarchyLevel> modellerHierarchyLevels, Table table)
        {
            modellerHierarchyLevels.ForEach(hierarchyLevel =>
            {
                // The modeller ordinal is used as a position in the existing level collection, so
                // the ordinals must fall within the current level count, for example 0 and 1 for
                // two levels.
                var level = tabularHierarchy.Levels[hierarchyLevel.Ordinal];
                var column = table.Columns.Find(hierarchyLevel.ColumnName).Maybe().OrThrow(new CubePublishingException("Column " + hierarchyLevel.ColumnName + " does not exist in model for Hierarchy:" + tabularHierarchy.Name + " on table:" + table.Name));
                level.Name = column.Name;
                level.Column = column;
                level.Ordinal = hierarchyLevel.Ordinal;
            });
        }
    }
}
