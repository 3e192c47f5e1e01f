/*
 * Identifies a table by four strings (pipeline, data source, schema and source table), with value
 * equality and visitor dispatch. EqualsWhenNotNull requires all four strings to match, and Accept
 * passes this object to the visitor's Visit overload for this type. The properties are init-only,
 * so an object initializer can still replace a value after the constructor has set it.
 */
using Pelvazo.Primitives;
using Pelvazo.Reflection;

namespace ObmeDor.SqlGraph
{
    public class DataSupplierStagingTableId : Equatable<DataSupplierStagingTableId>, ISourceMaterializedTableId
    {
        public DataSupplierStagingTableId(string pipelineName, string dataSourceName, string schema, string table)
        {
            PipelineName = pipelineName;
            DataSourceName = dataSourceName;
            Schema = schema;
            SourceTable = table;
        }

        public string PipelineName { get; init; }

        public string DataSourceName { get; init; }

        public string Schema { get; init; }

        public string SourceTable { get; init; }

        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        protected override bool EqualsWhenNotNull(DataSupplierStagingTableId other)
        {
            return
                other.PipelineName == PipelineName
                && other.DataSourceName == DataSourceName
                && other.Schema == Schema
                && other.SourceTable == SourceTable;
        }

        protected override int InnerGetHashCode()
        {
            // XOR ignores which field a hash came from, so swapping the schema and table values
            // gives the same hash.
            return PipelineName.GetHashCodeSafe()
                ^ DataSourceName.GetHashCodeSafe()
                ^ Schema.GetHashCodeSafe()
                ^ SourceTable.GetHashCodeSafe();
        }
    }
}
