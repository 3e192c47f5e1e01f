/*
 * Builds absolute callback URLs for the OAuth login controllers, asking the absolute URL resolver
 * for each URL at the moment it is read.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core.Api;

namespace ObmeDor.UI.Controllers.Helper
{
    /// <summary>
    /// Registered per dependency under both interfaces, so each resolution gets a fresh instance
    /// over the same URL logic.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(IDataSourceOAuthRedirectUrlResolver), typeof(IOAuthRedirectUrlResolver) })]
    public class DataSourceOAuthRedirectUrlResolver : IDataSourceOAuthRedirectUrlResolver, IOAuthRedirectUrlResolver
    {
        private readonly IAbsoluteUrlResolver absoluteUrlResolver;

        public DataSourceOAuthRedirectUrlResolver(IAbsoluteUrlResolver absoluteUrlResolver)
        {
            this.absoluteUrlResolver = absoluteUrlResolver;
        }

        // Absolute URL of the DataSource action on the DataSourceOAuth controller; BuildState puts
        // it into the login state.
        public string DataSourceOAuthRedirectUrl => absoluteUrlResolver.Action("DataSource", "DataSourceOAuth");

        // IOAuthRedirectUrlResolver (the OAuth login controllers' name for this resolver): each OAuth controller's
        // callback action.
        public string DataSourceRedirectUrl => DataSourceOAuthRedirectUrl;
        public string ModelServerRedirectUrl => absoluteUrlResolver.Action("ModelServer", "ModelServerOAuth");
    }
}
