/*
 * Declares option lookup that returns options directly as a sequence, without the result wrapper
 * ILabeledOptionProvider uses.
 */
using System.Collections.Generic;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.DataSource.Options;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSourceMetadata;

public interface IUnsafeLabeledOptionProvider {
    IEnumerable<LabeledOption> GetOptions<TOption>(ISettingOptions<TOption> options, IConfiguredDataSource dataSource);
}
