/*
 * Declares option lookup for a setting that wraps its outcome in an ILabeledOptionsResult instead
 * of returning options directly.
 */
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSourceMetadata;

public interface ILabeledOptionProvider {
    ILabeledOptionsResult GetOptions<TOption>(ISettingOptions<TOption> options, IConfiguredDataSource dataSource);
}
