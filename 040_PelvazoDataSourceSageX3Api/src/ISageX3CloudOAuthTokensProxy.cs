/*
 * Remote capability proxy that returns OAuth tokens. Its procedure name is the interface name
 * written twice, so renaming GetTokens leaves that name unchanged.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.Api.CustomCapability;

namespace Pelvazo.DataSource.SageX3.Api
{
    [RemoteCapabilityProxy]
    public interface ISageX3CloudOAuthTokensProxy
    {
        [CapabilityProcedure(nameof(ISageX3CloudOAuthTokensProxy) + nameof(ISageX3CloudOAuthTokensProxy))]
        Task<OAuthTokens> GetTokens(CancellationToken cancellationToken);
    }
}
