/*
 * This error rule passes when the configured data source holds at least one OAuth token. Its
 * message names the data source.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSourceMetadata.Validation
{
    public class DataSourceHasOAuthTokensValidationRule : IValidationRule
    {
        private readonly IConfiguredDataSource _dataSource;

        public DataSourceHasOAuthTokensValidationRule(IValidationContext validationContext, IConfiguredDataSource dataSource)
        {
            _dataSource = dataSource;
            ValidationContext = validationContext;
        }

        public System.Enum Code => DataSourceMetadataValidationCode.DataSourceMissingOAuthTokens;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments(_dataSource.Name);

        public bool? Validate()
        {
            // Any() is true for one or more tokens and false for an empty collection, so this rule
            // never returns null.
            return _dataSource.OAuthTokens.Any();
        }
    }
}
