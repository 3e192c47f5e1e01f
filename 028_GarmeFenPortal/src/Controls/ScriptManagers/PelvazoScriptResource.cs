/*
 * An HTTP handler that writes the combined script file to the response by delegating to a
 * PelvazoScriptManager obtained at construction.
 */
using System.Web;
using System.Web.Services;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Modules;

namespace GarmeFen.Portal.Controls.ScriptManagers
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class PelvazoScriptResource : IHttpHandler
    {
        private PelvazoScriptManager _pelvazoScriptManager;

        public PelvazoScriptResource()
        {
            // The manager arrives through a callback. ProcessRequest relies on the field having
            // been set here.
            GarmeFen.Portal.Modules.FakeInjection.Construct.With<PelvazoScriptManager>(scriptManager => _pelvazoScriptManager = scriptManager);
        }

        public void ProcessRequest(HttpContext context)
        {
            _pelvazoScriptManager.OutputCombinedScriptFile(context);
        }

        /// <summary>
        /// One instance, and so one manager, may serve many requests.
        /// </summary>
        public bool IsReusable { get { return true; } }
    }
}
