/*
 * Declares creation of validation rules for a selected-companies setting from the configured data
 * source, a validation context and a cancellation token. The rules come back as a sequence.
 */
using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSourceMetadata.Validation;

public interface IDataSourceCompanySettingRuleSet {
    IEnumerable<IValidationRule> CreateRules(IDataSourceOptionedStringListSetting selectedCompaniesSetting, IConfiguredDataSource dataSource, ValidationContext validationContext, CancellationToken cancellationToken);
}
