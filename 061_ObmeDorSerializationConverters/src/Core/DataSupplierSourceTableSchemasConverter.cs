/*
 * Converts the whole set of data supplier source table schemas. Each entry is converted with the
 * single-schema converter and the results are collected into a list. Entry order is kept in both
 * directions, and an empty set converts to an empty list.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;
using ObmeDor.Serialization.Converters.DataSources;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.Core
{
    [SingleInstance(As = new[] {typeof(IDataSupplierSourceTableSchemasConverter)})]
    public class DataSupplierSourceTableSchemasConverter:
        ReferenceTypeConverter<
            IDataSupplierSourceTableSchemaStates,
            SDataSupplierSourceTableSchemas>,
        IDataSupplierSourceTableSchemasConverter
    {
        private readonly IDataSupplierReferenceSourceTableSchemaConverter dataSupplierReferenceSourceTableSchemaConverter;

        public DataSupplierSourceTableSchemasConverter(IDataSupplierReferenceSourceTableSchemaConverter dataSupplierReferenceSourceTableSchemaConverter)
        {
            this.dataSupplierReferenceSourceTableSchemaConverter = dataSupplierReferenceSourceTableSchemaConverter;
        }

        protected override SDataSupplierSourceTableSchemas ToSerializationModelWhenNotNull(IDataSupplierSourceTableSchemaStates domainModel)
        {
            return new SDataSupplierSourceTableSchemas
            {
                SourceTables = domainModel.AllSchemas.Select(s=>dataSupplierReferenceSourceTableSchemaConverter.ToSerializationModel(s)).ToList()
            };
        }

        protected override IDataSupplierSourceTableSchemaStates ToDomainModelWhenNotNull(SDataSupplierSourceTableSchemas serializationModel)
        {
            // ToList materializes the converted entries before they are handed to
            // DataSupplierReferenceSourceTableSchemaStates, so here the single-schema converter
            // runs once per entry rather than on each later enumeration.
            return new DataSupplierReferenceSourceTableSchemaStates(serializationModel.SourceTables.Select(s=>dataSupplierReferenceSourceTableSchemaConverter.ToDomainModel(s)).ToList());
        }
    }
}
