/*
 * Converts a table loader's state in both directions between its domain form,
 * IFromDataSourceTableLoaderState, and its serialized form, SFromDataSourceTableLoader. Most
 * members go to a dedicated injected converter, plain flags are copied unchanged, and enum-valued
 * members pass through ConvertByName into the matching enum type of the other side. The serialized
 * form is flat. Reading it groups fields into ConfiguredSourceIncrementalSettings,
 * ConfiguredWarehouseAndCubeIncrementalSettings and PartitionConfiguration, and writing it takes
 * those records apart again. The two methods mirror each other field for field, so a member added
 * to one must also be added to the other or it will not survive a round trip.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Source;
using ObmeDor.Serialization.Converters.DataSources;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

namespace ObmeDor.Serialization.Converters.Core
{
    /// <summary>
    /// Autofac registers one shared instance, exposed only as IFromDataSourceTableLoaderConverter,
    /// and LoaderConverter receives it through that interface. Because the instance is shared, the
    /// class keeps no per-call state, only the readonly converter references below.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IFromDataSourceTableLoaderConverter) })]
    public class FromDataSourceTableLoaderConverter : ReferenceTypeConverter<IFromDataSourceTableLoaderState,
        SFromDataSourceTableLoader>, IFromDataSourceTableLoaderConverter
    {
        // Each field holds the converter for one nested member, and every one is used in both
        // directions. Changing how one side maps a member therefore usually means changing the
        // other side too.
        private readonly IPersistedDataSourceReferenceConverter _persistedDataSourceReferenceConverter;
        private readonly IColumnSelectionConverter _columnSelectionConverter;
        private readonly IStepDataInfoConverter _stepDataInfoConverter;
        // Maps the serialized SourceSchema to and from the domain's SerializableSourceSchema
        // property, which is fed back in as the sourceSchema constructor argument.
        private readonly ISourceSchemaConverter _schemaConverter;
        // When reading, its output is wrapped in a new ConfiguredSourceIncrementalSettings. When
        // writing, its input is taken from
        // ConfiguredSourceIncrementalSettings.IncrementalLoadSettings, because the serialized form
        // has no wrapper object.
        private readonly IIncrementalLoadTimestampColumnSettingsConverter _incrementalLoadTimestampColumnSettingsConverter;
        private readonly IFromSourceLoaderOverrideSettingsConverter _overrideSettingsConverter;
        // Maps the serialized SourceTable member to the domain's PrimarySourceTable, and back
        // again.
        private readonly INamedTableIdConverter _namedTableIdConverter;
        private readonly ILoaderFilterSettingsConverter _filterSettingsConverter;
        private readonly IAdditionalTablesSelectionConverter _additionalTablesSelectionConverter;
        private readonly IDataSupplierSourceTableSchemasConverter _dataSupplierSourceTableSchemasConverter;
        // The serialized member is LastSourceTableSchemaSettingSummary and the domain member is
        // LastSourceSchemaSettingSummary. The names differ, but both methods treat them as the
        // same value.
        private readonly IFromDataSourceTableLoaderSettingSummaryConverter _fromDataSourceTableLoaderSettingSummaryConverter;
        // Maps the domain's SerializableDataSourceSettingsOverrides to
        // DataSourceSettingsOverrides. It is independent of the OverrideDataSourceSettings flag,
        // which is copied as a plain value without any converter.
        private readonly IDataSourceSettingOverridesSerializationConverter _dataSourceSettingOverridesSerializationConverter;
        private readonly ILoaderGlobalDateFilterSettingsConverter _loaderGlobalDateFilterSettingsConverter;
        private readonly IBulkIncrementalPartitionConfigurationConverter _bulkIncrementalPartitionConfigurationConverter;
        private readonly IAutoLoadSettingsConverter _autoLoadSettingsConverter;
        // Used both for the single primary key column and for each additional key column, so both
        // kinds of key share one reference format.
        private readonly ILocalColumnReferenceConverter _localColumnReferenceConverter;

        // All sixteen dependencies come from the container, and the constructor does nothing
        // except store them.
        public FromDataSourceTableLoaderConverter(IPersistedDataSourceReferenceConverter persistedDataSourceReferenceConverter, IColumnSelectionConverter columnSelectionConverter, IStepDataInfoConverter stepDataInfoConverter, ISourceSchemaConverter schemaConverter, IIncrementalLoadTimestampColumnSettingsConverter incrementalLoadTimestampColumnSettingsConverter, IFromSourceLoaderOverrideSettingsConverter overrideSettingsConverter, INamedTableIdConverter namedTableIdConverter, ILoaderFilterSettingsConverter filterSettingsConverter, IAdditionalTablesSelectionConverter additionalTablesSelectionConverter, IDataSupplierSourceTableSchemasConverter dataSupplierSourceTableSchemasConverter, IFromDataSourceTableLoaderSettingSummaryConverter fromDataSourceTableLoaderSettingSummaryConverter, IDataSourceSettingOverridesSerializationConverter dataSourceSettingOverridesSerializationConverter, ILoaderGlobalDateFilterSettingsConverter loaderGlobalDateFilterSettingsConverter, IBulkIncrementalPartitionConfigurationConverter bulkIncrementalPartitionConfigurationConverter, IAutoLoadSettingsConverter autoLoadSettingsConverter, ILocalColumnReferenceConverter localColumnReferenceConverter)
        {
            // No argument is checked here, so a null dependency shows up only when the first
            // conversion that uses it dereferences the field.
            _persistedDataSourceReferenceConverter = persistedDataSourceReferenceConverter;
            _columnSelectionConverter = columnSelectionConverter;
            _stepDataInfoConverter = stepDataInfoConverter;
            _schemaConverter = schemaConverter;
            _incrementalLoadTimestampColumnSettingsConverter = incrementalLoadTimestampColumnSettingsConverter;
            _overrideSettingsConverter = overrideSettingsConverter;
            _namedTableIdConverter = namedTableIdConverter;
            _filterSettingsConverter = filterSettingsConverter;
            _additionalTablesSelectionConverter = additionalTablesSelectionConverter;
            _dataSupplierSourceTableSchemasConverter = dataSupplierSourceTableSchemasConverter;
            _fromDataSourceTableLoaderSettingSummaryConverter = fromDataSourceTableLoaderSettingSummaryConverter;
            _dataSourceSettingOverridesSerializationConverter = dataSourceSettingOverridesSerializationConverter;
            _loaderGlobalDateFilterSettingsConverter = loaderGlobalDateFilterSettingsConverter;
            _bulkIncrementalPartitionConfigurationConverter = bulkIncrementalPartitionConfigurationConverter;
            _autoLoadSettingsConverter = autoLoadSettingsConverter;
            _localColumnReferenceConverter = localColumnReferenceConverter;
        }

        // Builds the domain state in one constructor call with named arguments, so argument order
        // is free but every name must match a constructor parameter. The three Override flags,
        // IncludeTablesFromAdditionalDataSources and CaptureSourceDeletes pass through unchanged.
        // DefaultIncrementalType and QuickIncrementalType together form the warehouse incremental
        // settings. The six fields from PartitionColumnName to StartOfYear form one
        // PartitionConfiguration. AdditionalKeyReferences must not be null, since LINQ Select
        // throws on a null source, and an empty list gives no additional keys. Select is deferred,
        // so each key is converted only when the result is enumerated.
        protected override IFromDataSourceTableLoaderState ToDomainModelWhenNotNull(SFromDataSourceTableLoader serializationModel)
            => new FromDataSourceTableLoaderState(
                    dataSource: _persistedDataSourceReferenceConverter.ToDomainModel(serializationModel.DataSourceReference),
                    serializableDataSourceSettings: _dataSourceSettingOverridesSerializationConverter.ToDomainModel(serializationModel.DataSourceSettingsOverrides),
                    primarySourceTable: _namedTableIdConverter.ToDomainModel(serializationModel.SourceTable),
                    additionalSourceTables: _additionalTablesSelectionConverter.ToDomainModel(serializationModel.AdditionalSourceTables),
                    sourceSchema: _schemaConverter.ToDomainModel(serializationModel.SourceSchema),
                    overrideSettings: _overrideSettingsConverter.ToDomainModel(serializationModel.OverrideSettings),
                    columnSelection: _columnSelectionConverter.ToDomainModel(serializationModel.ColumnSelection),
                    dataInfo: _stepDataInfoConverter.ToDomainModel(serializationModel.DataInfo),
                    filterSettings: _filterSettingsConverter.ToDomainModel(serializationModel.FilterSettings),
                    globalDateFilterSettings: _loaderGlobalDateFilterSettingsConverter.ToDomainModel(serializationModel.GlobalDateFilterSettings),
                    overrideSourceIncrementalSettings: serializationModel.OverrideDataSourceIncrementalSettings,
                    configuredSourceIncrementalSettings: new ConfiguredSourceIncrementalSettings(_incrementalLoadTimestampColumnSettingsConverter.ToDomainModel(serializationModel.IncrementalLoadSettings)),
                    bulkIncrementalPartitionConfiguration: _bulkIncrementalPartitionConfigurationConverter.ToDomainModel(serializationModel.BulkIncrementalPartitionConfiguration),
                    autoLoadSettings: _autoLoadSettingsConverter.ToDomainModel(serializationModel.AutoLoadSettings),
                    overrideWarehouseIncrementalSettings: serializationModel.OverrideWarehouseIncrementalSettings,
                    configuredWarehouseIncrementalSettings: new ConfiguredWarehouseAndCubeIncrementalSettings(DefaultIncrementalType: serializationModel.DefaultIncrementalType.ConvertByName<IncrementalLoadType>(), QuickIncrementalType: serializationModel.QuickIncrementalType.ConvertByName<IncrementalLoadType>()),
                    overrideDataSourceSettings: serializationModel.OverrideDataSourceSettings,
                    lastSourceSchemaSettingSummary: _fromDataSourceTableLoaderSettingSummaryConverter.ToDomainModel(serializationModel.LastSourceTableSchemaSettingSummary),
                    primaryKeyColumn: _localColumnReferenceConverter.ToDomainModel(serializationModel.PrimaryKeyColumnReference),
                    additionalKeys: serializationModel.AdditionalKeyReferences.Select(_localColumnReferenceConverter.ToDomainModel),
                    includeTablesFromAdditionalDataSources: serializationModel.IncludeTablesFromAdditionalDataSources,
                    dataSupplierSourceTableSchemas: _dataSupplierSourceTableSchemasConverter.ToDomainModel(serializationModel.DataSupplierSourceTableSchemas),
                    sourceLoadType: serializationModel.SourceLoadType.ConvertByName<SourceLoadType>(),
                    captureSourceDeletes: serializationModel.CaptureSourceDeletes,
                    partitionConfiguration: new PartitionConfiguration(PartitionColumnName: serializationModel.PartitionColumnName, ActivePartitions: serializationModel.ActivePartitions, PartitionSize: serializationModel.PartitionSize, PartitionPeriod: serializationModel.PartitionPeriod.ConvertByName<PartitionPeriod>(), BulkLoadEmptyPartitionThreshold: serializationModel.BulkLoadEmptyPartitionThreshold, StartOfYear: serializationModel.StartOfYear.ConvertByName<PartitioningStartOfYear>()));

        // Fills the flat serialized form with an object initializer, so any member not listed
        // keeps whatever value SFromDataSourceTableLoader gives it by default instead of causing
        // an error. ConfiguredWarehouseIncrementalSettings supplies DefaultIncrementalType and
        // QuickIncrementalType, and PartitionConfiguration supplies the partition fields and
        // StartOfYear. Additional key references go through ToList, so the serialized model holds
        // a finished list at the moment it is built rather than a deferred query over the domain
        // state. The source schema and the settings overrides are read through the domain's
        // Serializable-prefixed properties.
        protected override SFromDataSourceTableLoader ToSerializationModelWhenNotNull(IFromDataSourceTableLoaderState domainModel)
            => new SFromDataSourceTableLoader
            {
                DataSourceReference = _persistedDataSourceReferenceConverter.ToSerializationModel(domainModel.DataSource),
                DataSourceSettingsOverrides = _dataSourceSettingOverridesSerializationConverter.ToSerializationModel(domainModel.SerializableDataSourceSettingsOverrides),
                SourceTable = _namedTableIdConverter.ToSerializationModel(domainModel.PrimarySourceTable),
                AdditionalSourceTables = _additionalTablesSelectionConverter.ToSerializationModel(domainModel.AdditionalSourceTables),
                IncrementalLoadSettings = _incrementalLoadTimestampColumnSettingsConverter.ToSerializationModel(domainModel.ConfiguredSourceIncrementalSettings.IncrementalLoadSettings),
                SourceSchema = _schemaConverter.ToSerializationModel(domainModel.SerializableSourceSchema),
                OverrideSettings = _overrideSettingsConverter.ToSerializationModel(domainModel.OverrideSettings),
                ColumnSelection = _columnSelectionConverter.ToSerializationModel(domainModel.ColumnSelection),
                DataInfo = _stepDataInfoConverter.ToSerializationModel(domainModel.DataInfo),

                FilterSettings = _filterSettingsConverter.ToSerializationModel(domainModel.FilterSettings),
                GlobalDateFilterSettings = _loaderGlobalDateFilterSettingsConverter.ToSerializationModel(domainModel.GlobalDateFilterSettings),
                OverrideDataSourceIncrementalSettings = domainModel.OverrideSourceIncrementalSettings,
                OverrideWarehouseIncrementalSettings = domainModel.OverrideWarehouseIncrementalSettings,
                OverrideDataSourceSettings = domainModel.OverrideDataSourceSettings,

                BulkIncrementalPartitionConfiguration = _bulkIncrementalPartitionConfigurationConverter.ToSerializationModel(domainModel.BulkIncrementalPartitionConfiguration),
                AutoLoadSettings = _autoLoadSettingsConverter.ToSerializationModel(domainModel.AutoLoadSettings),
                IncludeTablesFromAdditionalDataSources = domainModel.IncludeTablesFromAdditionalDataSources,
                LastSourceTableSchemaSettingSummary = _fromDataSourceTableLoaderSettingSummaryConverter.ToSerializationModel(domainModel.LastSourceSchemaSettingSummary),
                DataSupplierSourceTableSchemas = _dataSupplierSourceTableSchemasConverter.ToSerializationModel(domainModel.DataSupplierSourceTablesSchemas),
                DefaultIncrementalType = domainModel.ConfiguredWarehouseIncrementalSettings.DefaultIncrementalType.ConvertByName<SIncrementalLoadType>(),
                QuickIncrementalType = domainModel.ConfiguredWarehouseIncrementalSettings.QuickIncrementalType.ConvertByName<SIncrementalLoadType>(),
                PrimaryKeyColumnReference = _localColumnReferenceConverter.ToSerializationModel(domainModel.PrimaryKeyColumnReference),
                AdditionalKeyReferences = domainModel.AdditionalKeyColumnReferences.Select(_localColumnReferenceConverter.ToSerializationModel).ToList(),
                SourceLoadType = domainModel.SourceLoadType.ConvertByName<SSourceLoadType>(),
                PartitionColumnName = domainModel.PartitionConfiguration.PartitionColumnName,
                ActivePartitions = domainModel.PartitionConfiguration.ActivePartitions,
                PartitionSize = domainModel.PartitionConfiguration.PartitionSize,
                PartitionPeriod = domainModel.PartitionConfiguration.PartitionPeriod.ConvertByName<SPartitionPeriod>(),
                CaptureSourceDeletes = domainModel.CaptureSourceDeletes,
                BulkLoadEmptyPartitionThreshold = domainModel.PartitionConfiguration.BulkLoadEmptyPartitionThreshold,
                StartOfYear = domainModel.PartitionConfiguration.StartOfYear.ConvertByName<SPartitioningStartOfYear>()
            };
    }
}
