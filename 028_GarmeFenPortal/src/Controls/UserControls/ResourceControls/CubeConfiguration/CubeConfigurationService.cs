/*
 * Exposes a script-callable web method that returns the child cube items of a tree node. It
 * resolves the cube configuration controller held in the caller's state pocket and does the lookup
 * under a session read lock.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Services;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Modules;
using GarmeFen.Presentation.CubeConfiguration;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CubeConfiguration
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.Web.Script.Services.ScriptService]
    public class CubeConfigurationService : WebService
    {
        [WebMethod]
        public IEnumerable<CubeItem> GetChildren(string statePocketKey, string nodeId)
        {
            using (WebServiceHelper.AcquireSessionReadLock())
            {
                CubeConfigurationController controller = null;
                // The controller is obtained through the callback. If With never invokes it,
                // controller stays null and the next line throws.
                FakeInjection.ForStatePocket(statePocketKey).With<CubeConfigurationController>(c => controller = c);
                // ToList forces enumeration while the read lock is still held. A lazy sequence
                // would instead run after the using block has released the lock.
                return controller.GetCubeChildren(nodeId).ToList();
            }
        }
    }
}
