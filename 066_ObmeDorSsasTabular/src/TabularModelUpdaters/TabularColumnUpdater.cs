/*
 * Keeps a tabular table's columns in step with a list of modeller columns, and repairs sort-by
 * links on calculated table columns. First, columns the annotator marks as tool-created but
 * missing from the list are removed. Then each listed column is found or created as the matching
 * kind, and its properties are copied over. Sort-by links are set in a separate later pass. The
 * shared annotator both tags the columns this code manages and recognises them again on later
 * runs.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Microsoft.AnalysisServices.Tabular;
using Pelvazo.Collections;
using ObmeDor.Core;
using ObmeDor.Core.Analytics;
using ObmeDor.Ssas.Tabular.DomainModels;
namespace ObmeDor.Ssas.Tabular.TabularModelUpdaters
{
    [SingleInstance(As = new[] { typeof(ITabularColumnUpdater) })]
    public class TabularColumnUpdater : ITabularColumnUpdater
    {
        private readonly ITabularAnnotator myAnnotator;

        public TabularColumnUpdater(ITabularAnnotator annotator)
        {
            myAnnotator = annotator;
        }

        public void CreateOrUpdateModelColumns(IReadOnlyList<IModellerColumn> modellerColumns, Table tabularTable)
        {
            // Only annotated columns are pruned, so columns added by hand stay on the table even
            // when they are not in the list.
            tabularTable.Columns.CreatedByPelvazo(c => c.Annotations, myAnnotator).Where(c => modellerColumns.None(tc => c.Name == tc.Name)).ForEach(c => tabularTable.Columns.Remove(c));

            foreach (var columnToAdd in modellerColumns)
            {
                // A data entry gets a DataColumn and a calculated entry gets a CalculatedColumn,
                // each looked up or created by the entry's name.
                columnToAdd.Switch(dataColumn => UpdateDataColumn(dataColumn, tabularTable.Columns.FindSpecificTypeOrCreate(columnToAdd.Name, name => new DataColumn { Name = name })),
                                   calculatedColumn => UpdateCalculatedColumn(calculatedColumn, tabularTable.Columns.FindSpecificTypeOrCreate(columnToAdd.Name, name => new CalculatedColumn { Name = name })));
            }

            // This runs after the creation loop because a sort-by target can come later in the
            // list: Month sorted by MonthNumber resolves only once MonthNumber exists. A missing
            // target sets SortByColumn to null, and calculated entries are skipped.
            foreach (var column in modellerColumns)
            {
                column.Switch(dataColumn => { tabularTable.Columns.FindOrNone(dataColumn.Name).Do(col => col.SortByColumn = dataColumn.SortByColumn.SelectMaybe(sortByColumn => tabularTable.Columns.FindOrNone(sortByColumn)).OrNull(), null); },
                              calculatedColumn => { });
            }
        }

        public void UpdateCalculatedTableColumns(Table table, Table sourceTable)
        {
            var calculatedColumns = table.Columns.OfType<CalculatedTableColumn>();
            foreach (var column in calculatedColumns)
            {
                UpdateSortByForCalculatedColumn(column, table, sourceTable);
            }
        }

        public void CleanSortByColumn(Model model, Column column, string sourceTableName)
        {
            if (column.SortByColumn != null)
            {
                // The sort-by link is kept when the model has a column of that name under
                // sourceTableName and cleared to null when it does not.
                model.GetTableColumn(column.SortByColumn.Name, sourceTableName).Do(_ => { }, () => { column.SortByColumn = null; });
            }
        }

        static void UpdateSortByForCalculatedColumn(Column column, Table table, Table sourceTable)
        {
            // Takes the sort-by from the same-named column in sourceTable but points it at this
            // table's own column of that name. It becomes null if this table has no such column or
            // the source column has no sort-by. If the source has no same-named column, nothing is
            // changed.
            sourceTable.Columns.FindOrNone(column.Name).Do(sourceColumn => { column.SortByColumn = sourceColumn.SortByColumn != null ? table.Columns.FindOrNone(sourceColumn.SortByColumn.Name).OrNull() : null; }, null);
        }

        void UpdateDataColumn(ModellerDataColumn modellerDataColumn, DataColumn column)
        {
            column.DataType = modellerDataColumn.DataType;
            column.SourceColumn = modellerDataColumn.SourceColumn;
            column.Description = modellerDataColumn.Description;
            column.DataCategory = modellerDataColumn.DataCategory.ToString();
            // A hidden table forces its data columns hidden, whatever the modeller flag says.
            column.IsHidden = modellerDataColumn.IsHidden || column.Table.IsHidden;
            column.SummarizeBy = modellerDataColumn.SummarizeBy;
            column.IsKey = modellerDataColumn.IsKey;
            // With the restriction switch off, every data column is available in MDX; the modeller
            // flag decides only when the switch is on.
            column.IsAvailableInMDX = modellerDataColumn.IsAvailableInMdx || !ModellerCoreSwitch.RestrictTabularColumnAvailabilityInMdx.Enabled;
            myAnnotator.UpdatePelvazoCreatedAnnotation(column.Annotations, modellerDataColumn.ModellerId);
        }

        void UpdateCalculatedColumn(ModellerCalculatedColumn columnToCreate, CalculatedColumn column)
        {
            column.Expression = columnToCreate.Expression;
            column.IsHidden = columnToCreate.IsHidden;
            // Calculated columns never summarise, and they are tagged by Name, whereas data
            // columns are tagged by ModellerId.
            column.SummarizeBy = AggregateFunction.None;
            myAnnotator.UpdatePelvazoCreatedAnnotation(column.Annotations, columnToCreate.Name);
        }
    }
}
