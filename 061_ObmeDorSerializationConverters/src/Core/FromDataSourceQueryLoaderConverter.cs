/*
 * Converts a from-data-source query loader between its domain state,
 * IFromDataSourceQueryLoaderState, and its serialization model, SFromDataSourceQueryLoader, in
 * both directions. Each nested part, such as the data source reference, schema, filters,
 * incremental settings and key column references, goes to a matching injected converter. Flags,
 * the query text and the validation message are copied as they are, and enums pass through
 * EnumTypeHelper.ConvertByName. The domain holds the source and warehouse incremental settings and
 * the partition configuration as grouped objects, which become flat members of the serialization
 * model and are regrouped when reading. The converters are set once in the constructor, so calls
 * share no changing state.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters.DataSources;
using Pelvazo.Text;

namespace ObmeDor.Serialization.Converters.Core;

/// <summary>
/// Reference type converter for <see cref="IFromDataSourceQueryLoaderState"/> and <see cref="SFromDataSourceQueryLoader"/>
/// </summary>
[SingleInstance(As = new[] { typeof(IFromDataSourceQueryLoaderConverter) })]
public class FromDataSourceQueryLoaderConverter : ReferenceTypeConverter<IFromDataSourceQueryLoaderState,
	SFromDataSourceQueryLoader>, IFromDataSourceQueryLoaderConverter
{
	// The twelve converters below are assigned only in the constructor and are read by both
	// conversion methods. Several are cast through object to a closed ISerializationConverter<,>
	// at the call site, and that cast throws InvalidCastException at run time if the injected
	// object does not implement that exact pairing of types.
	private IPersistedDataSourceReferenceConverter _persistedDataSourceReferenceConverter;
	private IStepDataInfoConverter _stepDataInfoConverter;
	private ISourceSchemaConverter _schemaConverter;
	private IIncrementalLoadTimestampColumnSettingsConverter _incrementalLoadTimestampColumnSettingsConverter;
	private IFromSourceLoaderOverrideSettingsConverter _overrideSettingsConverter;
	private ILoaderFilterSettingsConverter _filterSettingsConverter;
	private IFromDataSourceQueryLoaderSettingSummaryConverter _settingSummaryConverter;
	private IDataSourceSettingOverridesSerializationConverter _dataSourceSettingOverridesConverter;
	private ILoaderGlobalDateFilterSettingsConverter _globalDateFilterSettingsConverter;
	private IBulkIncrementalPartitionConfigurationConverter _bulkIncrementalPartitionConfigurationConverter;
	private IAutoLoadSettingsConverter _autoLoadSettingsConverter;
	private ILocalColumnReferenceConverter _localColumnReferenceConverter;

	/// <summary>
	/// Constructs a new instance of this class
	/// </summary>
	public FromDataSourceQueryLoaderConverter(IPersistedDataSourceReferenceConverter persistedDataSourceReferenceConverter, IStepDataInfoConverter stepDataInfoConverter, ISourceSchemaConverter schemaConverter, IIncrementalLoadTimestampColumnSettingsConverter incrementalLoadTimestampColumnSettingsConverter, IFromSourceLoaderOverrideSettingsConverter overrideSettingsConverter, ILoaderFilterSettingsConverter filterSettingsConverter, IFromDataSourceQueryLoaderSettingSummaryConverter fromDataSourceQueryLoaderSettingSummaryConverter, IDataSourceSettingOverridesSerializationConverter dataSourceSettingOverridesSerializationConverter, ILoaderGlobalDateFilterSettingsConverter loaderGlobalDateFilterSettingsConverter, IBulkIncrementalPartitionConfigurationConverter bulkIncrementalPartitionConfigurationConverter, IAutoLoadSettingsConverter autoLoadSettingsConverter, ILocalColumnReferenceConverter localColumnReferenceConverter)
	{
		// Dependencies are stored without null checks, so a missing one only shows up as a
		// NullReferenceException on the first conversion that reaches it.
		_persistedDataSourceReferenceConverter = persistedDataSourceReferenceConverter;
		_stepDataInfoConverter = stepDataInfoConverter;
		_schemaConverter = schemaConverter;
		_incrementalLoadTimestampColumnSettingsConverter = incrementalLoadTimestampColumnSettingsConverter;
		_overrideSettingsConverter = overrideSettingsConverter;
		_filterSettingsConverter = filterSettingsConverter;
		_settingSummaryConverter = fromDataSourceQueryLoaderSettingSummaryConverter;
		_dataSourceSettingOverridesConverter = dataSourceSettingOverridesSerializationConverter;
		_globalDateFilterSettingsConverter = loaderGlobalDateFilterSettingsConverter;
		_bulkIncrementalPartitionConfigurationConverter = bulkIncrementalPartitionConfigurationConverter;
		_autoLoadSettingsConverter = autoLoadSettingsConverter;
		_localColumnReferenceConverter = localColumnReferenceConverter;
	}

	/// <inheritdoc />
	protected override IFromDataSourceQueryLoaderState ToDomainModelWhenNotNull(SFromDataSourceQueryLoader serializationModel)
	{
		// Arguments are positional, so their order must track the FromDataSourceQueryLoaderState
		// constructor exactly; two values of the same type passed in swapped slots would compile
		// and silently mix up the state. Flat serialized fields are regrouped here:
		// IncrementalLoadSettings into ConfiguredSourceIncrementalSettings, DefaultIncrementalType
		// and QuickIncrementalType into ConfiguredWarehouseAndCubeIncrementalSettings, and the six
		// partition members into PartitionConfiguration. AdditionalKeyReferences goes through a
		// deferred Select with no ToList, so its keys are converted whenever the sequence is
		// enumerated rather than in this method, and a null list makes Select throw
		// ArgumentNullException.
		FromDataSourceQueryLoaderState fromDataSourceQueryLoaderState = new FromDataSourceQueryLoaderState(((ISerializationConverter<IDataSourceReferenceState, SDataSourceReference>)(object)_persistedDataSourceReferenceConverter).ToDomainModel(serializationModel.DataSourceReference), ((ISerializationConverter<IDataSourceSettingOverrides, SDataSourceSettingCollection>)(object)_dataSourceSettingOverridesConverter).ToDomainModel(serializationModel.DataSourceSettingsOverrides), serializationModel.Query, ((ISerializationConverter<ISourceSchema, SSourceSchema>)(object)_schemaConverter).ToDomainModel(serializationModel.SourceSchema), _overrideSettingsConverter.ToDomainModel(serializationModel.OverrideSettings), _stepDataInfoConverter.ToDomainModel(((SLoader)serializationModel).DataInfo), _filterSettingsConverter.ToDomainModel(serializationModel.FilterSettings), _globalDateFilterSettingsConverter.ToDomainModel(serializationModel.GlobalDateFilterSettings), serializationModel.OverrideDataSourceIncrementalSettings, new ConfiguredSourceIncrementalSettings(((ISerializationConverter<IncrementalLoadTimestampColumnSettings, STimestampIncrementalLoadSettings>)(object)_incrementalLoadTimestampColumnSettingsConverter).ToDomainModel(serializationModel.IncrementalLoadSettings)), ((ISerializationConverter<BulkIncrementalPartitionConfiguration, SBulkIncrementalPartitionConfiguration>)(object)_bulkIncrementalPartitionConfigurationConverter).ToDomainModel(((SFromDataSourceLoader)serializationModel).BulkIncrementalPartitionConfiguration), ((ISerializationConverter<ObmeDor.Core.IncrementalLoad.Auto.AutoLoadSettings, SAutoLoadSettings>)(object)_autoLoadSettingsConverter).ToDomainModel(((SFromDataSourceLoader)serializationModel).AutoLoadSettings), serializationModel.OverrideWarehouseIncrementalSettings, new ConfiguredWarehouseAndCubeIncrementalSettings(EnumTypeHelper.ConvertByName<IncrementalLoadType>((System.Enum)(object)serializationModel.DefaultIncrementalType), EnumTypeHelper.ConvertByName<IncrementalLoadType>((System.Enum)(object)serializationModel.QuickIncrementalType)), serializationModel.OverrideDataSourceSettings, ((ISerializationConverter<FromDataSourceQueryLoaderRefreshSchemaSettingSummary, SFromDataSourceQueryLoaderSettingSummary>)(object)_settingSummaryConverter).ToDomainModel(serializationModel.LastSourceSchemaSettingSummary), serializationModel.ValidationMessage, ((ISerializationConverter<ILocalColumnReference?, SColumnReference?>)(object)_localColumnReferenceConverter).ToDomainModel(((SLoader)serializationModel).PrimaryKeyColumnReference), ((IEnumerable<SColumnReference>)((SLoader)serializationModel).AdditionalKeyReferences).Select<SColumnReference, ILocalColumnReference>((System.Func<SColumnReference, ILocalColumnReference>)((ISerializationConverter<ILocalColumnReference?, SColumnReference?>)(object)_localColumnReferenceConverter).ToDomainModel), EnumTypeHelper.ConvertByName<SourceLoadType>((System.Enum)(object)serializationModel.SourceLoadType), new PartitionConfiguration(((SFromDataSourceLoader)serializationModel).PartitionColumnName, ((SFromDataSourceLoader)serializationModel).ActivePartitions, ((SFromDataSourceLoader)serializationModel).PartitionSize, EnumTypeHelper.ConvertByName<PartitionPeriod>((System.Enum)(object)((SFromDataSourceLoader)serializationModel).PartitionPeriod), ((SFromDataSourceLoader)serializationModel).BulkLoadEmptyPartitionThreshold, EnumTypeHelper.ConvertByName<PartitioningStartOfYear>((System.Enum)(object)((SFromDataSourceLoader)serializationModel).StartOfYear)));
		return fromDataSourceQueryLoaderState;
	}

	/// <inheritdoc />
	protected override SFromDataSourceQueryLoader ToSerializationModelWhenNotNull(IFromDataSourceQueryLoaderState domainModel)
	{
		SFromDataSourceQueryLoader result = new SFromDataSourceQueryLoader
		{
			DataSourceReference = ((ISerializationConverter<IDataSourceReferenceState, SDataSourceReference>)(object)_persistedDataSourceReferenceConverter).ToSerializationModel(((IFromDataSourceLoaderState)domainModel).DataSource),
			DataSourceSettingsOverrides = ((ISerializationConverter<IDataSourceSettingOverrides, SDataSourceSettingCollection>)(object)_dataSourceSettingOverridesConverter).ToSerializationModel(((IFromDataSourceLoaderState)domainModel).SerializableDataSourceSettingsOverrides),
			Query = domainModel.Query,
			IncrementalLoadSettings = ((ISerializationConverter<IncrementalLoadTimestampColumnSettings, STimestampIncrementalLoadSettings>)(object)_incrementalLoadTimestampColumnSettingsConverter).ToSerializationModel(((IFromDataSourceLoaderState)domainModel).ConfiguredSourceIncrementalSettings.IncrementalLoadSettings),
			SourceSchema = ((ISerializationConverter<ISourceSchema, SSourceSchema>)(object)_schemaConverter).ToSerializationModel(((IFromDataSourceLoaderState)domainModel).SerializableSourceSchema),
			OverrideSettings = _overrideSettingsConverter.ToSerializationModel(((IFromDataSourceLoaderState)domainModel).OverrideSettings)
		};
		((SLoader)result).DataInfo = _stepDataInfoConverter.ToSerializationModel(((ILoaderState)domainModel).DataInfo);
		result.FilterSettings = _filterSettingsConverter.ToSerializationModel(((IFromDataSourceLoaderState)domainModel).FilterSettings);
		result.GlobalDateFilterSettings = _globalDateFilterSettingsConverter.ToSerializationModel(((IFromDataSourceLoaderState)domainModel).GlobalDateFilterSettings);
		result.OverrideDataSourceIncrementalSettings = ((IFromDataSourceLoaderState)domainModel).OverrideSourceIncrementalSettings;
		((SFromDataSourceLoader)result).BulkIncrementalPartitionConfiguration = _bulkIncrementalPartitionConfigurationConverter.ToSerializationModel(((IFromDataSourceLoaderState)domainModel).BulkIncrementalPartitionConfiguration);
		((SFromDataSourceLoader)result).AutoLoadSettings = _autoLoadSettingsConverter.ToSerializationModel(((IFromDataSourceLoaderState)domainModel).AutoLoadSettings);
		result.OverrideWarehouseIncrementalSettings = ((IFromDataSourceLoaderState)domainModel).OverrideWarehouseIncrementalSettings;
		result.OverrideDataSourceSettings = ((IFromDataSourceLoaderState)domainModel).OverrideDataSourceSettings;
		// LastSourceSchemaSettingSummary and ValidationMessage are read straight off the
		// IFromDataSourceQueryLoaderState without an interface cast.
		result.LastSourceSchemaSettingSummary = _settingSummaryConverter.ToSerializationModel(domainModel.LastSourceSchemaSettingSummary);
		result.ValidationMessage = domainModel.ValidationMessage;
		// Only the two incremental types of ConfiguredWarehouseIncrementalSettings are written,
		// each as its own SIncrementalLoadType field. Reading them back builds a new
		// ConfiguredWarehouseAndCubeIncrementalSettings from just these two values.
		result.DefaultIncrementalType = EnumTypeHelper.ConvertByName<SIncrementalLoadType>((System.Enum)(object)((IFromDataSourceLoaderState)domainModel).ConfiguredWarehouseIncrementalSettings.DefaultIncrementalType);
		result.QuickIncrementalType = EnumTypeHelper.ConvertByName<SIncrementalLoadType>((System.Enum)(object)((IFromDataSourceLoaderState)domainModel).ConfiguredWarehouseIncrementalSettings.QuickIncrementalType);
		((SLoader)result).PrimaryKeyColumnReference = _localColumnReferenceConverter.ToSerializationModel(((ILoaderState)domainModel).PrimaryKeyColumnReference);
		((SLoader)result).AdditionalKeyReferences = ((IEnumerable<ILocalColumnReference>)((ILoaderState)domainModel).AdditionalKeyColumnReferences).Select<ILocalColumnReference, SColumnReference>((System.Func<ILocalColumnReference, SColumnReference>)((ISerializationConverter<ILocalColumnReference?, SColumnReference?>)(object)_localColumnReferenceConverter).ToSerializationModel).ToList();
		result.SourceLoadType = EnumTypeHelper.ConvertByName<SSourceLoadType>((System.Enum)(object)((IFromDataSourceLoaderState)domainModel).SourceLoadType);
		((SFromDataSourceLoader)result).PartitionColumnName = ((IFromDataSourceLoaderState)domainModel).PartitionConfiguration.PartitionColumnName;
		((SFromDataSourceLoader)result).ActivePartitions = ((IFromDataSourceLoaderState)domainModel).PartitionConfiguration.ActivePartitions;
		((SFromDataSourceLoader)result).PartitionSize = ((IFromDataSourceLoaderState)domainModel).PartitionConfiguration.PartitionSize;
		((SFromDataSourceLoader)result).PartitionPeriod = EnumTypeHelper.ConvertByName<SPartitionPeriod>((System.Enum)(object)((IFromDataSourceLoaderState)domainModel).PartitionConfiguration.PartitionPeriod);
		((SFromDataSourceLoader)result).BulkLoadEmptyPartitionThreshold = ((IFromDataSourceLoaderState)domainModel).PartitionConfiguration.BulkLoadEmptyPartitionThreshold;
		((SFromDataSourceLoader)result).StartOfYear = EnumTypeHelper.ConvertByName<SPartitioningStartOfYear>((System.Enum)(object)((IFromDataSourceLoaderState)domainModel).PartitionConfiguration.StartOfYear);
		return result;
	}
}
