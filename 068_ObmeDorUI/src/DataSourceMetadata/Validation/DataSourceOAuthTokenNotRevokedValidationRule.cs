/*
 * Describes the error for a configured data source whose OAuth token has been revoked. It reports
 * the DataSourceOAuthTokenNotRevoked code at error severity and uses the data source name in the
 * message. It keeps the data source and a caching OAuth token repository in fields alongside the
 * validation context.
 */
using GarmeFen.Core.OAuthTokens;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSourceMetadata.Validation;

public partial class DataSourceOAuthTokenNotRevokedValidationRule : IValidationRule
{
    private readonly IConfiguredDataSource _dataSource;
    private readonly ICachingOAuthTokensRepository _oAuthTokensRepository;
    
    public DataSourceOAuthTokenNotRevokedValidationRule(IValidationContext validationContext, 
        IConfiguredDataSource dataSource, ICachingOAuthTokensRepository oAuthTokensRepository)
    {
        _dataSource = dataSource;
        _oAuthTokensRepository = oAuthTokensRepository;
        ValidationContext = validationContext;
    }

    public Enum Code => DataSourceMetadataValidationCode.DataSourceOAuthTokenNotRevoked;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments =>
        new StringFormatArguments(_dataSource.Name);
} 
