/*
 * Converts a data supplier's source table schema between its domain state and its serialized form.
 * Saving flattens the supplier reference into a data source reference and a table id, and wraps
 * the converted columns in a new source table schema object. Loading reverses this through the
 * same three converters. Column order is kept, since each direction maps the columns one by one in
 * sequence.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;
using ObmeDor.Serialization.Converters.DataSources;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.Core
{
    [SingleInstance(As = new[] { typeof(IDataSupplierReferenceSourceTableSchemaConverter) })]
    public class DataSupplierReferenceSourceTableSchemaConverter :
        ReferenceTypeConverter<
            IDataSupplierReferenceSourceTableSchemaState,
            SDataSupplierSourceTableSchema>,
        IDataSupplierReferenceSourceTableSchemaConverter
    {
        private readonly IPersistedDataSourceReferenceConverter dataSourceReferenceConverter;
        private readonly INamedTableIdConverter tableIdConverter;
        private readonly ISourceColumnConverter sourceColumnConverter;

        public DataSupplierReferenceSourceTableSchemaConverter(IPersistedDataSourceReferenceConverter dataSourceReferenceConverter, INamedTableIdConverter tableIdConverter, ISourceColumnConverter sourceColumnConverter)
        {
            this.dataSourceReferenceConverter = dataSourceReferenceConverter;
            this.tableIdConverter = tableIdConverter;
            this.sourceColumnConverter = sourceColumnConverter;
        }

        protected override SDataSupplierSourceTableSchema ToSerializationModelWhenNotNull(IDataSupplierReferenceSourceTableSchemaState domainModel)
        {
            // Both the data source reference and the table id are read from DataSupplierReference,
            // so it must be non-null here.
            return new SDataSupplierSourceTableSchema
            {
                DataSourceReference = dataSourceReferenceConverter.ToSerializationModel(domainModel.DataSupplierReference.DataSourceReference),
                SourceTable = tableIdConverter.ToSerializationModel(domainModel.DataSupplierReference.TableId),
                SourceTableSchema = new SSourceTableSchema
                {
                    Columns = domainModel.SourceTableSchema.Columns.Select(c => sourceColumnConverter.ToSerializationModel(c)).ToList()
                }
            };
        }

        protected override IDataSupplierReferenceSourceTableSchemaState ToDomainModelWhenNotNull(SDataSupplierSourceTableSchema serializationModel)
        {
            // The reference is always rebuilt as a VirtualDataSupplierReferenceState, whatever
            // concrete reference type was saved. The columns reach SourceSchema as a deferred LINQ
            // sequence rather than a list. SourceTableSchema must be present in the serialized
            // data.
            return new DataSupplierReferenceSourceTableSchemaState(
                new VirtualDataSupplierReferenceState(dataSourceReferenceConverter.ToDomainModel(serializationModel.DataSourceReference),
                    tableIdConverter.ToDomainModel(serializationModel.SourceTable)),
                new SourceSchema(serializationModel.SourceTableSchema.Columns.Select(c=>sourceColumnConverter.ToDomainModel(c))));
        }
    }
}
