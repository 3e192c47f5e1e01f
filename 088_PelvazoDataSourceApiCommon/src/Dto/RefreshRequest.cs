namespace Pelvazo.DataSource.Api.Common.Dto
{
    /// <summary>
    /// The token-endpoint request that exchanges a refresh token for new tokens.
    /// </summary>
    public class RefreshRequest
    {
        public OAuthHttpRequest Request { get; set; }
    }
}
