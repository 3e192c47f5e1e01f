/*
 * Converts a data source's domain state (IDataSourceState) to and from its serialization model
 * SDataSource. Each nested part is handed to its own injected converter: source tables,
 * incremental-load, preview, process and profile settings, diagnostics, parameters, connection and
 * schema-refresh summaries, the settings collection and the known source dimensions. Scalars, ids
 * and enums are copied, unwrapped or re-wrapped in place. The two methods mirror each other: each
 * property written by one is read back by the other, so a field added on one side must be handled
 * on the other to survive a round trip.
 */
#region

using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Source;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.Serialization.Converters;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;
using Pelvazo.Text;
using ObmeDor.UI.DataSource;
using ObmeDor.DataSource;
using GarmeFen.Core;
using GarmeFen.Core.OAuthTokens;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Serialization.Converters.DataSources;

#endregion

namespace ObmeDor.UI.Resources.Serialization.Converters
{
	/// <summary>
	/// Registered with Autofac as one shared instance, exposed as IDataSourceConverter.
	/// </summary>
	[SingleInstance(As = new[] {typeof (IDataSourceConverter)})]
	public class DataSourceConverter
		: ReferenceTypeConverter<IDataSourceState, SDataSource>, IDataSourceConverter
	{
		// One injected converter per nested part of the data source. Each is used in both
		// directions, so the same instance owns its part's mapping on save and on load.
		private readonly IIncrementalLoadTimestampColumnSettingsConverter incrementalLoadTimestampColumnSettingsConverter;
		private readonly ISourceTablesConverter sourceTablesConverter;
		private readonly IPreviewSettingsConverter previewSettingsConverter;
		private readonly ICompositeTestConnectionResultConverter testConnectionResultConverter;
		private readonly IParameterConverter parameterConverter;
		private readonly IProcessSettingsConverter processSettingsConverter;
		private readonly IProfileSettingsConverter profileSettingsConverter;
		private readonly ITestConnectionTriggerSummaryConverter testConnectionTriggerSummaryConverter;
		private readonly IRefreshSchemaTriggerSummaryConverter refreshSourceSchemaSummaryConverter;
		private readonly IDiagnosticsConverter diagnosticsConverter;
		private readonly IDataSourceSettingCollectionSerializationConverter dataSourceSettingCollectionSerializationConverter;
		private readonly INamedTableIdConverter namedTableIdConverter;
		private readonly IKnownSourceDimensionsConverter knownSourceDimensionsConverter;

		// Autofac supplies all thirteen converters. The constructor only stores them and performs
		// no conversion itself.
		public DataSourceConverter(
			IIncrementalLoadTimestampColumnSettingsConverter incrementalLoadTimestampColumnSettingsConverter,
			ISourceTablesConverter sourceTablesConverter, IPreviewSettingsConverter previewSettingsConverter,
			ICompositeTestConnectionResultConverter testConnectionResultConverter,
			IParameterConverter parameterConverter, IProcessSettingsConverter processSettingsConverter,
			IProfileSettingsConverter profileSettingsConverter,
			ITestConnectionTriggerSummaryConverter testConnectionTriggerSummaryConverter,
			IRefreshSchemaTriggerSummaryConverter refreshSourceSchemaSummaryConverter,
			IDiagnosticsConverter diagnosticsConverter,
			IDataSourceSettingCollectionSerializationConverter dataSourceSettingCollectionSerializationConverter,
			INamedTableIdConverter namedTableIdConverter, IKnownSourceDimensionsConverter knownSourceDimensionsConverter)
		{
			this.incrementalLoadTimestampColumnSettingsConverter = incrementalLoadTimestampColumnSettingsConverter;
			this.sourceTablesConverter = sourceTablesConverter;
			this.previewSettingsConverter = previewSettingsConverter;
			this.testConnectionResultConverter = testConnectionResultConverter;
			this.parameterConverter = parameterConverter;
			this.processSettingsConverter = processSettingsConverter;
			this.profileSettingsConverter = profileSettingsConverter;
			this.testConnectionTriggerSummaryConverter = testConnectionTriggerSummaryConverter;
			this.refreshSourceSchemaSummaryConverter = refreshSourceSchemaSummaryConverter;
			this.diagnosticsConverter = diagnosticsConverter;
			this.dataSourceSettingCollectionSerializationConverter = dataSourceSettingCollectionSerializationConverter;
			this.namedTableIdConverter = namedTableIdConverter;
			this.knownSourceDimensionsConverter = knownSourceDimensionsConverter;
		}

		// Builds the SDataSource without null-checking its input. domainModel and members it
		// dereferences directly, such as AutoSourceLoadDefaults, LastKnownDiagnostics,
		// UserParameters, the generation ids, the three key-generation collections and
		// OAuthTokens, must all be non-null, or this throws.
		protected override SDataSource ToSerializationModelWhenNotNull(IDataSourceState domainModel)
		{
			// Wrapper types are flattened for storage. DataGatewayId becomes its raw Value, or
			// null when OrNull yields null. The generation ids store their Value, and OAuth tokens
			// become a list of their Values. Dictionaries become lists of pairs, with
			// TableKeyGenerations keys passed through namedTableIdConverter.
			// AutoSourceLoadDefaults has no converter and is copied field by field into a new
			// SAutoSourceLoadDefaults, and the domain UserParameters are stored under Parameters.
			return new SDataSource
			{
				Id = domainModel.Id,
				ProcessorArchitecture = EnumTypeHelper.ConvertByName<SProcessorArchitecture>(domainModel.ProcessorArchitecture),
				SourceTables = sourceTablesConverter.ToSerializationModel(domainModel.SourceTables),
				IncrementalLoadSettings = incrementalLoadTimestampColumnSettingsConverter.ToSerializationModel(domainModel.IncrementalLoadSettings),
				AutoSourceLoadDefaults = new SAutoSourceLoadDefaults
				{
					CreatedTimestampColumn = domainModel.AutoSourceLoadDefaults.CreatedTimestampColumn,
					ModifiedTimestampColumn = domainModel.AutoSourceLoadDefaults.ModifiedTimestampColumn
				},
				PreviewSettings = previewSettingsConverter.ToSerializationModel(domainModel.PreviewSettings),
				ProcessSettings = processSettingsConverter.ToSerializationModel(domainModel.ProcessSettings),
				LastKnownConnectionStatus = testConnectionResultConverter.ToSerializationModel(domainModel.LastKnownConnectionStatus),
				LastTestConnectionSettingSummary = testConnectionTriggerSummaryConverter.ToSerializationModel(domainModel.LastTestConnectionSettingSummary),
				LastRefreshSourceSchemaSettingSummary = refreshSourceSchemaSummaryConverter.ToSerializationModel(domainModel.LastRefreshSourceSchemaSettingSummary),
				LastKnownDiagnostics = domainModel.LastKnownDiagnostics.Select(d => diagnosticsConverter.ToSerializationModel(d)).ToList(),
				PackageId = domainModel.PackageId,
				Parameters = domainModel.UserParameters.Select(p => parameterConverter.ToSerializationModel(p)).ToList(),
				Code = domainModel.Code,
				IsOffline = domainModel.IsOffline,
				UserDisabled = domainModel.UserDisabled,
				DataGateway = domainModel.DataGatewayId.OrNull()?.Value,
				DataGatewayName = domainModel.DataGatewayName,
				DefaultIncrementalType =
					EnumTypeHelper.ConvertByName<SIncrementalLoadType>(domainModel.DefaultIncrementalType),
				QuickIncrementalType = EnumTypeHelper.ConvertByName<SIncrementalLoadType>(domainModel.QuickIncrementalType),
				ProfileSettings = profileSettingsConverter.ToSerializationModel(domainModel.ProfileSettings),
				Settings = dataSourceSettingCollectionSerializationConverter.ToSerializationModel(domainModel.Settings),
				InitialSettingsChanged = domainModel.InitialSettingsChanged,
				GlobalGenerationId = domainModel.GlobalGenerationId.Value,
				TablesGenerationId = domainModel.TablesGenerationId.Value,
				CacheKeyGenerations = domainModel.KeyGenerations.ToList(),
				TableCacheKeyGenerations =
					domainModel.TableKeyGenerations.Select(kvp => KeyValuePair.Create(namedTableIdConverter.ToSerializationModel(kvp.Key), kvp.Value)).ToList(),
				TablesCacheKeyGenerations = domainModel.TablesKeyGenerations.ToList(),
				SourceTimeZoneId = domainModel.SourceTimeZoneId,
				LastConnectionWasInReadOnlyMode = domainModel.LastConnectionWasInReadOnlyMode,
				MinutesBetweenRetries = domainModel.MinutesBetweenRetries,
				NumberOfRetries = domainModel.NumberOfRetries,
				PipelineRetriesEnabled = domainModel.PipelineRetriesEnabled,
				OAuthTokens = domainModel.OAuthTokens.Select(t => t.Value).ToList(),
				KnownSourceDimensions = knownSourceDimensionsConverter.ToSerializationModel(domainModel.KnownSourceDimensions)
			};
		}

		// Rebuilds a DataSourceState from storage. Like its counterpart, it dereferences
		// serializationModel's lists, AutoSourceLoadDefaults and key-generation collections
		// directly, so a null among them throws here.
		protected override IDataSourceState ToDomainModelWhenNotNull(SDataSource serializationModel)
		{
			// The processor architecture enum is the only value prepared before the constructor
			// call. Every other argument is converted inline.
			var architecture = EnumTypeHelper.ConvertByName<ProcessorArchitecture>(serializationModel.ProcessorArchitecture);

			// DataSourceState takes its arguments by position, in an order that differs from the
			// property order used when serializing. Swapping two neighbouring arguments of one
			// type, such as adjacent flags, would still compile, so check each against the
			// constructor. Raw values are re-wrapped in their id types, and a null DataGateway
			// yields a null DataGatewayId. TableCacheKeyGenerations goes through
			// Enumerable.ToDictionary, which throws ArgumentException if two stored keys convert
			// to equal table ids.
			return new DataSourceState(
				new DataSourcePackageId(serializationModel.PackageId),
				new DomainObjectId(serializationModel.Id),
				architecture,
				sourceTablesConverter.ToDomainModel(serializationModel.SourceTables),
				refreshSourceSchemaSummaryConverter.ToDomainModel(serializationModel.LastRefreshSourceSchemaSettingSummary),
				testConnectionResultConverter.ToDomainModel(serializationModel.LastKnownConnectionStatus),
				serializationModel.LastKnownDiagnostics.Select(d => diagnosticsConverter.ToDomainModel(d)).ToList(),
				testConnectionTriggerSummaryConverter.ToDomainModel(serializationModel.LastTestConnectionSettingSummary),
				serializationModel.Parameters.Select(p => parameterConverter.ToDomainModel(p)).ToList(),
				previewSettingsConverter.ToDomainModel(serializationModel.PreviewSettings),
				processSettingsConverter.ToDomainModel(serializationModel.ProcessSettings),
				incrementalLoadTimestampColumnSettingsConverter.ToDomainModel(serializationModel.IncrementalLoadSettings),
				new AutoSourceLoadDefaults(serializationModel.AutoSourceLoadDefaults.CreatedTimestampColumn,
					serializationModel.AutoSourceLoadDefaults.ModifiedTimestampColumn),
				EnumTypeHelper.ConvertByName<IncrementalLoadType>(serializationModel.DefaultIncrementalType),
				EnumTypeHelper.ConvertByName<IncrementalLoadType>(serializationModel.QuickIncrementalType),
				dataSourceSettingCollectionSerializationConverter.ToDomainModel(serializationModel.Settings),
				profileSettingsConverter.ToDomainModel(serializationModel.ProfileSettings),
				new DataSourceCode(serializationModel.Code),
				serializationModel.DataGateway != null ? new DataGatewayId(serializationModel.DataGateway.Value) : null,
				serializationModel.DataGatewayName,
				serializationModel.IsOffline,
				serializationModel.UserDisabled,
				new GlobalGenerationId(serializationModel.GlobalGenerationId),
				new TablesGenerationId(serializationModel.TablesGenerationId),
				serializationModel.CacheKeyGenerations.ToDictionary(),
				serializationModel.TableCacheKeyGenerations.ToDictionary(kvp => namedTableIdConverter.ToDomainModel(kvp.Key), kvp => kvp.Value),
				serializationModel.TablesCacheKeyGenerations.ToDictionary(),
				new BclTimeZoneId(serializationModel.SourceTimeZoneId),
				serializationModel.LastConnectionWasInReadOnlyMode,
				serializationModel.InitialSettingsChanged,
				serializationModel.PipelineRetriesEnabled,
				serializationModel.MinutesBetweenRetries,
				serializationModel.NumberOfRetries,
				serializationModel.OAuthTokens.Select(t => new OAuthTokenId(t)).ToList(),
				knownSourceDimensionsConverter.ToDomainModel(serializationModel.KnownSourceDimensions));
		}
	}
}
