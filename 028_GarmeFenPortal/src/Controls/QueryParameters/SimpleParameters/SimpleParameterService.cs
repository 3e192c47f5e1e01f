/*
 * Exposes the parameter controller to browser script through two web methods. Each call builds a
 * fresh controller for the given state pocket key, so no state is kept in the service itself.
 * Reading parameters holds the session read lock. Setting a value first cancels current queries,
 * then holds the write lock while the JSON is parsed into a ClientParameter and applied. The
 * GenerateScriptType attributes make the four listed parameter types available to client script.
 */
using System.Web.Script.Services;
using System.Web.Services;
using Newtonsoft.Json;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Modules;
using GarmeFen.Presentation;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.QueryParameters.SimpleParameters
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ScriptService]
    [GenerateScriptType(typeof (SpinEditClientParameter))]
    [GenerateScriptType(typeof (CheckBoxClientParameter))]
    [GenerateScriptType(typeof (TextBoxClientParameter))]
    [GenerateScriptType(typeof (SliderClientParameter))]
    public class SimpleParameterService : WebService
    {
        [WebMethod]
        public ActionCollection GetParameters(string statePocketKey)
        { 
            using (WebServiceHelper.AcquireSessionReadLock())
            {
                return CreateController(statePocketKey).GetParameters();
            }
        }

        [WebMethod]
        public void SetParameterValue(string statePocketKey, string parameterJson)
        {
            // Cancellation happens before the write lock is requested and outside it.
            BannerService.CancelCurrentQueries();
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                CreateController(statePocketKey).SetParameterValue(LegacyWebFormsSerializer.LegacyParseJson<ClientParameter>(parameterJson));
            }
        }

        private static SimpleParameterController CreateController(string statePocketKey)
        {
            // The factory stays null unless the callback runs. Only GetParameters uses it, because
            // SetParameterValue never touches the factory.
            IClientParameterFactory clientParameterFactory = null;
            FakeInjection.ForStatePocket(statePocketKey)
                .With<IClientParameterFactory>(
                    f => clientParameterFactory = f);

            return new SimpleParameterController(statePocketKey, clientParameterFactory);
        }
    }
}
