/*
 * Accumulates data source view tables keyed by Name; setting a table whose name is already present
 * replaces the earlier one, and removal is by name.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Processing
{
    public class DsvTableAccumulator
    {
        private readonly Dictionary<string, DataSourceViewXsTableElement> _dsvTables = new Dictionary<string, DataSourceViewXsTableElement>();

        public void SetDsvTable(DataSourceViewXsTableElement dsvTable)
        {
            _dsvTables[dsvTable.Name] = dsvTable;
        }

        public IReadOnlyList<DataSourceViewXsTableElement> DsvTableReplacements
        {
            // Builds a new list on each read, in no guaranteed order.
            get { return _dsvTables.Values.ToList(); }
        }

        public void RemoveDsvTable(string name)
        {
            _dsvTables.Remove(name);
        }
    }
}
