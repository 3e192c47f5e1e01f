/*
 * Converts lookup settings between the domain model and SLookup. Scalar members are copied, and
 * ids, names, data types and path parts are delegated to injected converters. The lookup column is
 * flattened into an SColumnReference of id, display name and database name. On the way back it is
 * rebuilt as a ColumnReferenceState. The path parts keep their order in both directions. The two
 * directions differ in how they handle a missing lookup column.
 */
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    /// <summary>
    /// Registered as one shared instance under ILookupSettingsConverter, and all six converters are
    /// fixed in the constructor.
    /// </summary>
    [Autofac.AttributeExtensions.SingleInstance(As = new[] { typeof(ILookupSettingsConverter) })]
    public class LookupSettingsConverter :
        ReferenceTypeConverter<ILookupSettings, SLookup>,
        ILookupSettingsConverter
    {
        private ILookupPathPartConverter lookupPathPartPartConverter;
        private IColumnIdConverter columnIdConverter;
        private IColumnDataTypeConverter dataTypeConverter;
        private IDisplayNameConverter displayNameConverter;
        private IDatabaseObjectNameConverter databaseObjectNameConverter;
        private IDatabaseNameConverter databaseNameConverter;

        public LookupSettingsConverter(
            ILookupPathPartConverter lookupPathPartPartConverter,
            IColumnIdConverter columnIdConverter,
            IColumnDataTypeConverter dataTypeConverter,
            IDisplayNameConverter displayNameConverter,
            IDatabaseObjectNameConverter databaseObjectNameConverter,
            IDatabaseNameConverter databaseNameConverter
            )
        {
            this.lookupPathPartPartConverter = lookupPathPartPartConverter;
            this.columnIdConverter = columnIdConverter;
            this.dataTypeConverter = dataTypeConverter;
            this.displayNameConverter = displayNameConverter;
            this.databaseObjectNameConverter = databaseObjectNameConverter;
            this.databaseNameConverter = databaseNameConverter;
        }

        protected override SLookup ToSerializationModelWhenNotNull(ILookupSettings domainModel)
        {
            return new SLookup
            {
                Name = databaseObjectNameConverter.ToSerializationModel(domainModel.Name),
                LookupColumn = ConvertLookupColumn(domainModel),
                Id = columnIdConverter.ToSerializationModel(domainModel.OutputColumnId),
                Path = domainModel.LookupPath.Select(p => lookupPathPartPartConverter.ToSerializationModel(p)).ToList(),
                SourceDataType = dataTypeConverter.ToSerializationModel(domainModel.SourceDataType),
                DataTypeOverride = dataTypeConverter.ToSerializationModel(domainModel.DataTypeOverride),
                IsAddOnly = domainModel.IsAddOnly,
            };
        }

        // This reads domainModel.LookupColumn with no null check, so the serialization direction
        // needs a lookup column to be present.
        private SColumnReference ConvertLookupColumn(ILookupSettings domainModel)
        {
            return new SColumnReference
            {
                ColumnId = columnIdConverter.ToSerializationModel(domainModel.LookupColumn.ColumnId),
                Name = displayNameConverter.ToSerializationModel(domainModel.LookupColumn.Name),
                DatabaseName = databaseNameConverter.ToSerializationModel(domainModel.LookupColumn.DatabaseName),
            };
        }

        protected override ILookupSettings ToDomainModelWhenNotNull(SLookup serializationModel)
        {
            var domainPath = serializationModel.Path.Select(p => lookupPathPartPartConverter.ToDomainModel(p)).ToList();
            // The null-conditional reads mean a missing LookupColumn does not throw. Each
            // sub-converter receives null instead, and a ColumnReferenceState is still built from
            // whatever those converters return.
            var columnId = columnIdConverter.ToDomainModel(serializationModel.LookupColumn?.ColumnId);
            var name = displayNameConverter.ToDomainModel(serializationModel.LookupColumn?.Name);
            var databaseName = databaseNameConverter.ToDomainModel(serializationModel.LookupColumn?.DatabaseName);
            IColumnReferenceState lookupColumn = new ColumnReferenceState(columnId, name, databaseName);

            return new LookupSettings(
                id: columnIdConverter.ToDomainModel(serializationModel.Id),
                lookupPath: domainPath,
                lookupColumn: lookupColumn,
                name: databaseObjectNameConverter.ToDomainModel(serializationModel.Name),
                sourceDataType: dataTypeConverter.ToDomainModel(serializationModel.SourceDataType),
                dataTypeOverride: dataTypeConverter.ToDomainModel(serializationModel.DataTypeOverride),
                isAddOnly: serializationModel.IsAddOnly
             );
        }
    }
}
