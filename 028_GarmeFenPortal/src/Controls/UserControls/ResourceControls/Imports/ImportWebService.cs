/*
 * Script-callable web methods for the import page's client, each building an ImportController from
 * the state pocket key it is passed. All of them except GetProgress run inside a session write
 * lock that the using block releases. GetProgress only acquires the session and reads
 * CurrentProgress without that write lock.
 */
using System;
using System.Globalization;
using System.Web.Script.Services;
using System.ComponentModel;
using System.Web.Services;
using GarmeFen.Core.Resources;
using GarmeFen.Resources;
using GarmeFen.Portal.Helpers;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    // WebService flags apply to asmx and c# services
    [ToolboxItem(false)]
    [ScriptService]
    [WebService(Namespace = "http://tempuri.org/")]
    // These two object are returned from the ImportController as part of the AttemptImportResponse
    // We register them so .net knows to include their properties as types in the scriptProxy
    [GenerateScriptType(typeof(AttemptImportStatus))]
    [GenerateScriptType(typeof(ConflictResolution))]

    public class ImportWebService : WebService
    {

        [WebMethod]
        public AttemptImportResponse InitializeImport(String statePocketKey)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                var controller = new ImportController(statePocketKey);
                return controller.InitializeImport();
            } 
        }

        [WebMethod]
        public AttemptImportResponse ResolveConflicts(String statePocketKey, string conflictResolution)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                var controller = new ImportController(statePocketKey);
                var conFlictRes = (ConflictResolution)int.Parse(conflictResolution, CultureInfo.InvariantCulture);
                return controller.ResolveConflicts(conFlictRes);
            }
        }

        /// <summary>
        /// Returns the step number the controller gives back, which the client receives as an
        /// Int32.
        /// </summary>
        [WebMethod]
        public Int32 ChangeActiveStep(String statePocketKey, Int32 currentStep)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                var controller = new ImportController(statePocketKey);
                return controller.ChangeActiveStep(currentStep);
            }
        }

        /// <summary>
        /// Continuing with unlicensed resources runs the controller's TryImport again for the same
        /// state pocket key.
        /// </summary>
        [WebMethod]
        public AttemptImportResponse ContinueWithUnlicensed(String statePocketKey)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                var controller = new ImportController(statePocketKey);
                return controller.TryImport();
            }
        }


        /// <summary>
        /// Unlike the other write-locked methods, returns nothing to the client.
        /// </summary>
        [WebMethod]
        public void RemoveResourcesWithErrors(String statePocketKey)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                var controller = new ImportController(statePocketKey);
                controller.RemoveErrorResources();
            }
        }


        [WebMethod]
        public Progress GetProgress(String statePocketKey)
        {
            WebServiceHelper.AcquireSession();

            var controller = new ImportController(statePocketKey);
            return controller.CurrentProgress;
        }
    }
}
