/*
 * Declares creation of validation rules for one setting from its metadata, the configured data
 * source, a validation context and a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSourceMetadata.Validation;

public interface IDataSourceSettingRuleSet {
    /// <summary>
    /// The parameters match the company rule set, except that general setting metadata replaces the
    /// company setting.
    /// </summary>
    IEnumerable<IValidationRule> CreateRules(
        IDataSourceSettingMetadata settingMetadata,
        IConfiguredDataSource dataSource,
        ValidationContext validationContext,
        CancellationToken cancellationToken
    );
}
