/*
 * Writes a list of table elements into a data source view's schema and returns the view
 * serialized. One path replaces the existing tables and the other merges them by table name. Both
 * paths change the passed view in place, and neither reads the model argument.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    [InstancePerDependency(As = new[] {typeof (IDataSourceViewXmlaProvider)})]
    public class AnalysisServicesDataSourceViewXmlaProvider : IDataSourceViewXmlaProvider
    {
        public string GetDsvXmlaMergeTables(DataSourceView dsv, IReadOnlyModel model, IReadOnlyList<DataSourceViewXsTableElement> tables)
        {
            MergeDsvTables(dsv, tables);

            return SerializationHelper.Serialize(dsv);
        }

        public string GetDsvXmlaReplaceTables(DataSourceView dsv, IReadOnlyModel model, IReadOnlyList<DataSourceViewXsTableElement> tables)
        {
            ReplaceDsvTables(dsv, tables);

            return SerializationHelper.Serialize(dsv);
        }

        private static void ReplaceDsvTables(DataSourceView dataSourceView, IReadOnlyList<DataSourceViewXsTableElement> dsvTables)
        {
            // An empty list stores null rather than an empty array.
            dataSourceView.Schema.Schema.Element.ComplexType.Choice.Elements = dsvTables.Any() ? dsvTables.ToArray() : null;
        }

        private static void MergeDsvTables(DataSourceView dataSourceView, IReadOnlyList<DataSourceViewXsTableElement> dsvTables)
        {
            // A view that has no table elements yet is treated as an empty list.
            var modelTables = dataSourceView.Schema.Schema.Element.ComplexType.Choice.Elements ?? new DataSourceViewXsTableElement[0];
            var tables = modelTables.ToDictionarySafe(t => t.Name);

            // An incoming table replaces the existing one with the same name; for example,
            // existing A and B with incoming B' and C give A, B' and C.
            dsvTables.ForEach(t => tables[t.Name] = t);

            // The merged result goes through ReplaceDsvTables, so a merge that ends with no tables
            // also stores null.
            ReplaceDsvTables(dataSourceView, tables.Values.ToList());
        }
    }
}
