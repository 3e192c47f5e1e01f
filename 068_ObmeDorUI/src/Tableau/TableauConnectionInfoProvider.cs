/*
 * Resolves the model server a model resource deploys to. When that server holds Tableau settings,
 * it copies the server, username, password and site name into a new ConnectionInfo.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Tableau;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Tableau
{
    /// <summary>
    /// The Tableau connection of the model server a model resource deploys to, as its model-server
    /// resource holds it.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ITableauConnectionInfoProvider) })]
    public class TableauConnectionInfoProvider : ITableauConnectionInfoProvider
    {
        private readonly IModelServerResourceResolver modelServerResourceResolver;

        public TableauConnectionInfoProvider(IModelServerResourceResolver modelServerResourceResolver)
        {
            this.modelServerResourceResolver = modelServerResourceResolver;
        }

        public Maybe<ConnectionInfo> ConnectionInfo(IModelResourceBase modelResource)
        {
            // An unresolved server or a server without Tableau settings both end in an empty
            // result. The Select runs only when both are present.
            return modelServerResourceResolver.ResolveFor(modelResource)
                .Bind(modelServer => modelServer.Data.Tableau)
                .Select(tableau => new ConnectionInfo(tableau.Server, tableau.Username, tableau.Password, tableau.SiteName));
        }
    }
}
