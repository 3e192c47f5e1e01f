/*
 * Exposes the data source OAuth redirect URL as one read-only string.
 */
namespace ObmeDor.UI.Controllers.Helper;

public interface IDataSourceOAuthRedirectUrlResolver
{
    string DataSourceOAuthRedirectUrl { get; }
}
