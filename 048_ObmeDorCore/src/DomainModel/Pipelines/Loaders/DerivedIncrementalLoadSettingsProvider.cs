/*
 * Chooses the incremental load settings for a loader from its SourceLoadType. Full refresh and
 * one-time loads map directly to their settings types. Partitioned and incremental loaders are
 * validated against the source and staging schemas and the loader's keys, and any failed check
 * falls back to full load settings. For incremental loads, the loader's own overriding timestamp
 * settings are tried first and then the data source's settings. A bulk incremental partition
 * configuration is attached only when it is enabled and valid.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance(As = new[] {typeof(IDerivedIncrementalLoadSettingsProvider) })]
    internal class DerivedIncrementalLoadSettingsProvider : IDerivedIncrementalLoadSettingsProvider
    {
        private ITimestampColumnSettingsValidator timestampColumnSettingsValidator;
        private IPartitioningSettingsValidator partitioningSettingsValidator;
        private IBulkIncrementalPartitionConfigurationValidator bulkIncrementalPartitioningValidator;

        public DerivedIncrementalLoadSettingsProvider(ITimestampColumnSettingsValidator timestampColumnSettingsValidator, IPartitioningSettingsValidator partitioningSettingsValidator, IBulkIncrementalPartitionConfigurationValidator bulkIncrementalPartitioningValidator)
        {
            this.timestampColumnSettingsValidator = timestampColumnSettingsValidator;
            this.partitioningSettingsValidator = partitioningSettingsValidator;
            this.bulkIncrementalPartitioningValidator = bulkIncrementalPartitioningValidator;
        }

        public IIncrementalLoadSettings GetSettings(IFromDataSourceLoader loader, IPipelineTableSchema sourceSchema, IPipelineTableSchema stagingSchema, IncrementalLoadTimestampColumnSettings dataSourceIncrementalSettings)
        {

            switch (loader.SourceLoadType)
            {
                case SourceLoadType.FullRefresh:
                    return new FullLoadIncrementalLoadSettings();
                case SourceLoadType.OneTime:
                    return new OneTimeIncrementalLoadSettings();
                case SourceLoadType.Partitioned:
                    return GetPartitionedSettings(loader, sourceSchema, stagingSchema);
                case SourceLoadType.Incremental:
                    return GetIncrementalSettings(loader, sourceSchema, stagingSchema, dataSourceIncrementalSettings);
                default:
                    // Any load type not handled above throws, so adding a SourceLoadType value
                    // needs a new case here.
                    throw new System.ArgumentOutOfRangeException(nameof(loader.SourceLoadType), loader.SourceLoadType, null);
            }
        }

        private IIncrementalLoadSettings GetPartitionedSettings(IFromDataSourceLoader loader, IPipelineTableSchema sourceSchema, IPipelineTableSchema stagingSchema)
        {
            // The checks run in order: feature switch, filterability, then the validator. The
            // validator is therefore only called when partitioning is both enabled and filterable,
            // and each failure degrades to a full load rather than an error.
            if (!ModellerCoreSwitch.WarehousePartitioning.Enabled)
            {
                return new FullLoadIncrementalLoadSettings();
            }
            if (!loader.IsFilterable)
            {
                return new FullLoadIncrementalLoadSettings();
            }
            if (!this.partitioningSettingsValidator.AreSettingValid(loader.PartitionConfiguration, sourceSchema, stagingSchema, loader.Keys))
            {
                return new FullLoadIncrementalLoadSettings();
            }
            return new PartitionedIncrementalLoadSettings(loader.PartitionConfiguration);
        }

        private IIncrementalLoadSettings GetIncrementalSettings(IFromDataSourceLoader loader, IPipelineTableSchema sourceSchema, IPipelineTableSchema stagingSchema, IncrementalLoadTimestampColumnSettings dataSourceIncrementalSettings)
        {
            // A loader that is neither filterable nor set to IncrementalFiltersOnly skips
            // timestamp validation entirely and gets full load settings.
            if (loader != null && (!loader.IsFilterable && !loader.IncrementalFiltersOnly))
            {
                return new FullLoadIncrementalLoadSettings();
            }

            //if we can override but we failed validation for the overridden settings then revert to the original. If we revert we may generate a full load
            return (loader.OverrideSourceIncrementalSettings ? this.IncrementalLoadSettingsOrNoneIfInvalid(loader, sourceSchema, stagingSchema, loader.ConfiguredSourceIncrementalSettings.IncrementalLoadSettings) : Maybe.None<IIncrementalLoadSettings>()).OrMaybe(() =>
            {
                // This is reached when no override is configured or the overridden settings failed
                // validation. If the data source settings also fail, the final Or yields full load
                // settings.
                return this.IncrementalLoadSettingsOrNoneIfInvalid(loader, sourceSchema, stagingSchema, dataSourceIncrementalSettings);
            }).Or(new FullLoadIncrementalLoadSettings());
        }

        private Maybe<IIncrementalLoadSettings> IncrementalLoadSettingsOrNoneIfInvalid(IFromDataSourceLoader loader, IPipelineTableSchema sourceSchema, IPipelineTableSchema stagingSchema, IncrementalLoadTimestampColumnSettings dataSourceIncrementalSettings)
        {
            // The timestamp settings are checked against both schemas and the loader's keys.
            // Failure returns None so the caller can fall back instead of throwing.
            if (!this.timestampColumnSettingsValidator.AreSettingValid(dataSourceIncrementalSettings, sourceSchema, stagingSchema, loader.Keys))
            {
                return Maybe.None<IIncrementalLoadSettings>();
            }
            // The partition configuration may be null here, which means timestamp loading without
            // bulk partitioning.
            return new TimestampIncrementalLoadSettings(dataSourceIncrementalSettings, this.GetBulkIncrementalPartitionConfiguration(loader.BulkIncrementalPartition, sourceSchema, stagingSchema));
        }

        private PartitionConfiguration GetBulkIncrementalPartitionConfiguration(BulkIncrementalPartitionConfiguration bulkIncrementalPartitionConfiguration, IPipelineTableSchema sourceSchema, IPipelineTableSchema stagingSchema)
        {
            // The short-circuit means the validator is never called for a disabled configuration.
            // A disabled configuration and an invalid one both give null.
            if (!bulkIncrementalPartitionConfiguration.Enabled || !this.bulkIncrementalPartitioningValidator.AreSettingValid(bulkIncrementalPartitionConfiguration, sourceSchema, stagingSchema))
            {
                return null;
            }
            return bulkIncrementalPartitionConfiguration.ToPartitionConfiguration();
        }
    }
}
