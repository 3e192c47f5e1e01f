/*
 * Client events for a saved or deleted process script, each carrying the script's ProcessScriptId
 * in addition to the resource id and model id handled by the base event.
 */
using System;
using ObmeDor.UI.Controllers.Helper;

namespace ObmeDor.UI.Resources
{
    public class ProcessScriptSavedEvent:ModelSubResourceEvent
    {
        public ProcessScriptSavedEvent(Guid resourceId, Core.DomainModel.Processing.Scripts.ProcessScriptId processScriptId, Guid modelResourceId) : base(resourceId, modelResourceId)
        {
            ProcessScriptId=processScriptId;
        }

        /// <summary>
        /// The private setter makes the id read-only once it is constructed.
        /// </summary>
        public Core.DomainModel.Processing.Scripts.ProcessScriptId ProcessScriptId { get; private set; }
    }
    
    public class ProcessScriptDeletedEvent:ModelSubResourceEvent
    {
        public ProcessScriptDeletedEvent(Guid resourceId, Core.DomainModel.Processing.Scripts.ProcessScriptId processScriptId, Guid modelResourceId) : base(resourceId, modelResourceId)
        {
            ProcessScriptId=processScriptId;
        }

        public Core.DomainModel.Processing.Scripts.ProcessScriptId ProcessScriptId { get; private set; }
    }
}
