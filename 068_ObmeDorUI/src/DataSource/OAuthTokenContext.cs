using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// The data source whose OAuth tokens are requested, refreshed or revoked, with the metadata of its connector package.
/// </summary>
public record OAuthTokenContext(IDataSourceResource Resource, IDataSourceMetadataModel Metadata);
