/*
 * Contract for writing columns into tabular tables: from column descriptions, from a source Table,
 * and for one column given its model and source table name.
 */
using System.Collections.Generic;
using Microsoft.AnalysisServices.Tabular;
using ObmeDor.Ssas.Tabular.DomainModels;

namespace ObmeDor.Ssas.Tabular.TabularModelUpdaters {
    public interface ITabularColumnUpdater {
        void CreateOrUpdateModelColumns(IReadOnlyList<IModellerColumn> modellerColumns, Table tabularTable);
        void UpdateCalculatedTableColumns(Table table, Table sourceTable);
        void CleanSortByColumn(Model model, Column column, string sourceTableName);
    }
}
