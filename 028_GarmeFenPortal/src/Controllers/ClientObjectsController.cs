using System;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Scripts;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Routing;
using Pelvazo.Web.Core.Scripts;
using Pelvazo.Web.Core.ScriptLoaders;

namespace GarmeFen.Portal.Controllers
{
    /// <summary>
    /// Controller that provides all the client object javascript.
    /// </summary>
    [PelvazoRoute(null, OrganizationRoute = true, AllowViewer = true, LowLogLevel = true)]
    [Minify]
    [SessionState(System.Web.SessionState.SessionStateBehavior.Disabled)]
    public class ClientObjectsController : Controller
    {
        readonly ConsumerClientObjectScripts _consumerClientObjectScripts;
        readonly DesignerClientObjectScripts _designerClientObjectScripts;
        
        /// <summary>
        /// Creates a new <see cref="ClientObjectsController"/>
        /// </summary>
        public ClientObjectsController(
            [NotNull] ConsumerClientObjectScripts consumerClientObjectScripts, 
            [NotNull] DesignerClientObjectScripts designerClientObjectScripts)
        {
            _consumerClientObjectScripts = consumerClientObjectScripts;
            _designerClientObjectScripts = designerClientObjectScripts;
        }

        /// <summary>
        /// Gets a single designer client object script by its id.
        /// </summary>
        /// <param name="id">The script id</param>
        /// <returns>JavaScript result.</returns>
        [HttpGet]
        [CacheForever("id")]
        public JavaScriptResult Index(string? id = null)
        {
            // Throws when the id matches no script, instead of returning empty JavaScript.
            return JavaScript(GetScriptContent(id, _designerClientObjectScripts));
        }


        /// <summary>
        /// Used to combine designer scripts into one file.
        /// </summary>
        /// <returns>JavaScript result.</returns>
        [HttpGet]
        [CacheForever("hash")]
        public JavaScriptResult Designer()
        {
            // Combines the scripts in OrderedScripts order, so a dependency comes before the
            // scripts that use it.
            return new CombinedScriptResult(_designerClientObjectScripts.OrderedScripts);
        }

        /// <summary>
        /// Used to combine consumer scripts into one file.
        ///
        /// If scripts are used by consumer we need to statisfy the dependencies when combining a produce a single
        /// file for the dependencies alone without evaluating the other scripts the consumer is not allowed to use.
        /// </summary>
        [HttpGet]
        [CacheForever("hash")]
        public JavaScriptResult Consumer()
        {
            return new CombinedScriptResult(_consumerClientObjectScripts.OrderedScripts);
        }

        private static string GetScriptContent(string? id, ClientObjectScripts clientObjectScripts)
        {
            // SingleOrDefault also throws if two scripts share the same id.
            var script = clientObjectScripts.OrderedScripts.SingleOrDefault(s => s.Id == id);
            if (script == null)
            {
                throw new ArgumentException("Could not find client object script with ID: " + id);
            }

            return script.Content;
        }
    }
}
