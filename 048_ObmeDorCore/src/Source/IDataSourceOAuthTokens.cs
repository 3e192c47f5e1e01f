/*
 * Exposes the list of OAuth token ids attached to a data source, replaced as a whole.
 */
using System.Collections.Generic;
using GarmeFen.Core.OAuthTokens;

namespace ObmeDor.Core.Source;

public interface IDataSourceOAuthTokens
{
    IReadOnlyList<OAuthTokenId> OAuthTokens { get; set; }
}
