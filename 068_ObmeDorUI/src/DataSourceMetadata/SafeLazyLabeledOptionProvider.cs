/*
 * Wraps an option provider so that option lists are fetched lazily, once per instance. Expected
 * data source failures become an empty Maybe instead of an exception.
 */
using System;
using System.Collections.Generic;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Experimental;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Options;
using Pelvazo.Web.Core.WebFarm;

namespace ObmeDor.UI.DataSourceMetadata
{
    public class SafeLazyLabeledOptionProvider<TOption> : ISafeLazyLabeledOptionProvider
    {
        private readonly Lazy<Maybe<IReadOnlyList<LabeledOption>>> _labeledOptions;

        public SafeLazyLabeledOptionProvider(
            IUnsafeLabeledOptionProvider optionsProvider,
            Pelvazo.DataSource.Api.Metadata.Model.ISettingOptions<TOption> options,
            IConfiguredDataSource dataSource,
            ILogger logger)
        {
            // This Lazy constructor uses thread-safe execution and publication mode, so the fetch
            // runs once. An exception that TryGetOptions does not catch is cached and rethrown on
            // each read of Options.
            _labeledOptions = new Lazy<Maybe<IReadOnlyList<LabeledOption>>>(() => TryGetOptions(optionsProvider, options, dataSource, logger));
        }
        private static Maybe<IReadOnlyList<LabeledOption>> TryGetOptions(
            IUnsafeLabeledOptionProvider optionsProvider,
            Pelvazo.DataSource.Api.Metadata.Model.ISettingOptions<TOption> options,
            IConfiguredDataSource dataSource,
            ILogger logger)
        {
            try
            {
                // ToReadOnlyList forces the enumeration here, so failures during enumeration still
                // land in the catch below.
                return optionsProvider.GetOptions(options, dataSource).ToReadOnlyList().Maybe();
            }
            catch (Exception ex) when (ex is DataSourceException
                                       || ex is InvalidWebFarmConfigurationException
                                       || ex is DataSourceRemoteProcedureTimeoutException)
            {
                // Builds a label for the log message: the dynamic option key, or a fixed
                // description for static and company options.
                var optionsDescription = options.Match(
                    staticOptions: static _ => "Static options",
                    dynamicOptions: dynamicOptions => dynamicOptions.Key,
                    companyOptions: static _ => "Companies");
                logger.Debug(ex, "Error fetching dynamic options for {Option} in {DataSource}: {ErrorMessage}", optionsDescription, dataSource.Name, ex.Message);
                return Maybe.None<IReadOnlyList<LabeledOption>>();
            }
        }

        public Maybe<IReadOnlyList<LabeledOption>> Options => _labeledOptions.Value;
    }
}
