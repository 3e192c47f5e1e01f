/*
 * Contract for tabular hierarchies at three levels: per table from hierarchy descriptions, across
 * the model for calculated tables, and for one table given its model and source table name.
 */
using System.Collections.Generic;
using Microsoft.AnalysisServices.Tabular;
using ObmeDor.Ssas.Tabular.DomainModels;

namespace ObmeDor.Ssas.Tabular.TabularModelUpdaters {
    public interface ITabularHierarchyUpdater {
        void CreateOrUpdateHierarchiesFromModel(IReadOnlyList<ModellerHierarchy> modellerHierarchies, Table table);
        void CreateOrUpdateCalculatedTableHierarchies(IReadOnlyList<ModellerCalculatedTable> calculatedTables, Model tabularModel);
        void CleanCalculatedTableHierarchies(Model model, Table table, string sourceTableName);
    }
}
