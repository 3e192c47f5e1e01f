using Pelvazo.Web.Core.Api;

namespace ObmeDor.UI.Controllers.Helper
{
    public class DataSourceOAuthRedirectUrlResolver : IDataSourceOAuthRedirectUrlResolver
    {
        private readonly IAbsoluteUrlResolver absoluteUrlResolver;

        public DataSourceOAuthRedirectUrlResolver(IAbsoluteUrlResolver absoluteUrlResolver)
        {
            this.absoluteUrlResolver = absoluteUrlResolver;
        }

        /// <summary>
        /// Absolute URL so the external OAuth service can redirect back to this site.
        /// </summary>
        public string DataSourceOAuthRedirectUrl => absoluteUrlResolver.Action("DataSource", "DataSourceOAuth");
    }
}
