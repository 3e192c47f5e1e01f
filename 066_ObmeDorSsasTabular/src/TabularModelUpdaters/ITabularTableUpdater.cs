/*
 * Contract for a tabular Model's tables: building them from table descriptions and a data source,
 * maintaining calculated tables, and writing system and user calculation groups.
 */
using System.Collections.Generic;
using Microsoft.AnalysisServices.Tabular;
using Serilog;
using ObmeDor.Ssas.Tabular.DomainModels;

namespace ObmeDor.Ssas.Tabular.TabularModelUpdaters {
    using DataSource = Microsoft.AnalysisServices.Tabular.DataSource;

    public interface ITabularTableUpdater {
        /// <summary>
        /// The alias above pins DataSource to the tabular namespace, so this is the tabular model's
        /// own data source.
        /// </summary>
        void CreateOrUpdateModelTables(IReadOnlyList<IModellerTable> modellerTables, Model tabularModel, DataSource tabularDataSource, ILogger logger);
        void UpdateCalculatedTableColumns(IReadOnlyList<ModellerCalculatedTable> calculatedTables, Model tabularModel);
        void CleanCalculatedTables(IReadOnlyList<ModellerCalculatedTable> calculatedTables, Model model, ILogger logger);
        void CreateOrUpdateSystemCalculationGroups(IReadOnlyList<ModellerCalculationGroup> modellerCalculationGroups, Model tabularModel);
        void CreateOrUpdateUserCalculationGroups(IReadOnlyList<ModellerCalculationGroup> modellerCalculationGroups, Model tabularModel);
    }
}
