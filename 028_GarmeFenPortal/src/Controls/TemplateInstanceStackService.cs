/*
 * Script-callable web service that forwards client requests to a TemplateInstanceStackController,
 * which it rebuilds on every call from the state pocket key passed in. Each method takes the
 * session write lock and creates the controller inside it. It then runs one operation (refresh,
 * discard or apply the top editor, or fetch a query diagnosis) and returns the resulting
 * Presentation.ActionCollection to the client. ApplyChanges differs in one step: it first cancels
 * current queries.
 */
using System.Collections.Generic;
using System.Web.Script.Services;
using System.Web.Services;

using GarmeFen.Portal.Helpers;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// GenerateScriptType makes the generated client proxy include a script type for
    /// ResourceTemplateFieldUserInputControlType.
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [ScriptService]
    [GenerateScriptType(typeof(ResourceTemplateFieldUserInputControlType))]
    public class TemplateInstanceStackService : WebService
    {
        [WebMethod]
        public Presentation.ActionCollection RefreshTopEditor(string statePocketKey, Dictionary<string, string> fieldValues, Dictionary<string, ResourceTemplateFieldInfo> templateFields)
        {
            // The lock is held for the whole controller call and released by Dispose when the
            // using block ends, even if the controller throws.
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                var controller = new TemplateInstanceStackController(statePocketKey);
                return controller.RefreshTopEditor(fieldValues, templateFields);
            }
        }

        [WebMethod]
        public Presentation.ActionCollection CancelChanges(string statePocketKey)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                var controller = new TemplateInstanceStackController(statePocketKey);
                return controller.DiscardTopEditor();
            }
        }


        [WebMethod]
        public Presentation.ActionCollection ApplyChanges(string statePocketKey, Dictionary<string, string> fieldValues, Dictionary<string, ResourceTemplateFieldInfo> templateFields)
        {
            // This runs before the lock is taken, so pending queries are cancelled without waiting
            // on the session write lock.
            BannerService.CancelCurrentQueries();

            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                var controller = new TemplateInstanceStackController(statePocketKey);
                return controller.ApplyTopEditor(fieldValues, templateFields);
            }
        }


        [WebMethod]
        public Presentation.ActionCollection FetchQueryDiagnosis(string stackControllerStatePocketKey, string helperStatePocketKey)
        {
            // Two keys: the first rebuilds the stack controller, and the second is handed to the
            // controller for the diagnosis lookup.
            using (Helpers.WebServiceHelper.AcquireSessionWriteLock())
            {
                var controller = new TemplateInstanceStackController(stackControllerStatePocketKey);
                return controller.FetchQueryDiagnosis(helperStatePocketKey);
            }
        }
    }
}
