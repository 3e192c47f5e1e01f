/*
 * Contract for writing measure descriptions into a tabular Table, taking the full list in one
 * call.
 */
using System.Collections.Generic;
using Microsoft.AnalysisServices.Tabular;
using ObmeDor.Ssas.Tabular.DomainModels;

namespace ObmeDor.Ssas.Tabular.TabularModelUpdaters {
    public interface ITabularMeasureUpdater {
        void CreateOrUpdateMeasuresFromModel(IReadOnlyList<ModellerMeasure> modellerMeasures, Table table);
    }
}
