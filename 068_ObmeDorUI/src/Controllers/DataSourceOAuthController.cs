/*
 * Handles the redirect back from an OAuth provider for a data source. DataSource reads the code
 * and state from the query and parses the state into an OAuthRedirectState. It uses the state's
 * view state key to find the DataSourceResource the login was started for. It then passes the
 * code, that resource, every other query parameter and the token id carried in the state to the
 * tokens updater, and finally renders the CloseWindow view. LoadingPage only renders the Loading
 * view.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using Pelvazo.Attributes;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Routing;

namespace ObmeDor.UI.Controllers
{
    [TypeScriptService]
    [PelvazoRoute(OrganizationRoute = true, NoAntiForgery = true)]
    public class DataSourceOAuthController : Controller
    {
        private readonly IViewStateRepository viewStateRepository;
        private readonly IOAuthLoginStateProvider oAuthLoginStateProvider;
        private readonly IOAuthTokensResourceUpdater oAuthTokensResourceUpdater;
        private readonly HttpContextBase context;
        
        public DataSourceOAuthController(IViewStateRepository viewStateRepository, 
            IOAuthLoginStateProvider oAuthLoginStateProvider, IOAuthTokensResourceUpdater oAuthTokensResourceUpdater, 
            HttpContextBase context)
        {
            this.viewStateRepository = viewStateRepository; 
            this.oAuthLoginStateProvider = oAuthLoginStateProvider;
            this.oAuthTokensResourceUpdater = oAuthTokensResourceUpdater;
            this.context = context;
        }
        
        public ActionResult LoadingPage()
        {
            return View("Loading");
        }
        
        public async Task<ActionResult> DataSource(string code, string state, CancellationToken cancellationToken)
        {
            // Code and state are excluded because they are passed on separately; anything else is
            // forwarded, e.g. ?code=a&state=b&x=1 yields {x: "1"}.
            var extraQueryParameters = ExtraQueryParameters(context.Request.QueryString, new[] { "code", "state" });
            var oAuthState = oAuthLoginStateProvider.ParseState<OAuthRedirectState>(state);
            var dataSourceResource = DataSourceResourceFromState(oAuthState);
            await oAuthTokensResourceUpdater.AuthenticateAndUpdateTokens(
                code, dataSourceResource, extraQueryParameters, oAuthState.OAuthTokenId, cancellationToken);
            return View("CloseWindow");
        }
        
        private DataSourceResource DataSourceResourceFromState(OAuthRedirectState state)
        {
            // Cases are tried in order: a model wizard view state gives its data source, a data
            // source view state gives its own resource, and a model view state is searched by the
            // state's resource id. Single throws unless exactly one of those data sources matches.
            // Any other view state throws DataSourceOAuthResourceNotFoundException.
            return viewStateRepository.Load(state.ViewStateKey) switch
            {
                ModellerResourceViewState<ModelWizardResource> modelWizardViewState 
                    => modelWizardViewState.Resource.DataSourceResource,  
                ModellerResourceViewState<DataSourceResource> dataSourceViewState 
                    => dataSourceViewState.Resource,
                IModelResourceViewState modelResourceViewState 
                    => modelResourceViewState.DataSourceResources.Single(d => d.Id == state.ResourceId),
                _ => throw new DataSourceOAuthResourceNotFoundException()
            };
        }

        
        private static Dictionary<string, string> ExtraQueryParameters(
            System.Collections.Specialized.NameValueCollection parameters, string[] ignoredKeys)
        {
            // A key repeated in the query appears once in AllKeys, and the NameValueCollection
            // indexer returns its values joined by commas.
            return parameters.AllKeys.Where(k => !ignoredKeys.Contains(k)).ToDictionary(
                k => k, k => parameters[k]!);
        }
    }

    /// <summary>
    /// Thrown when the loaded view state is none of the kinds DataSourceResourceFromState
    /// recognises.
    /// </summary>
    public class DataSourceOAuthResourceNotFoundException : System.Exception
    {
    }
}
