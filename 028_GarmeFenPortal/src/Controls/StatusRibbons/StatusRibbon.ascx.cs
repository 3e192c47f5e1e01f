/*
 * A user control that queues status messages during a request and passes them to its client script
 * component. Messages added with DisplayMessage are read by GetScriptDescriptors into the
 * descriptor's Messages array.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Serilog;
using GarmeFen.Portal.Modules;

namespace GarmeFen.Portal.Controls.StatusRibbons
{
    public class StatusRibbon : BaseControl, IScriptControl
    {
        protected HtmlGenericControl StatusRibbonWrapper;
        private readonly List<StatusMessage> _statusMessages = new List<StatusMessage>();
        protected HtmlGenericControl divContent;

        public static StatusRibbon CreateInstance(TemplateControl template)
        {
            // The cast fails if the loaded control is not a StatusRibbon.
            return (StatusRibbon)template.LoadControl("~/Controls/StatusRibbons/StatusRibbon.ascx");
        }

        public string GlobalObjectName { get; set; }

        public void DisplayMessage(string message, string details, string sourceId)
        {
            _statusMessages.Add(new StatusMessage
            {
                Message = message,
                Details = details,
                SourceId = sourceId
            });
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
            ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);

            // The list is emptied once both registration calls return, so the descriptor sees the
            // messages only if it is enumerated during those calls.
            _statusMessages.Clear();
        }

        public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            ScriptControlDescriptor descriptor = new ExtractableScriptControlDescriptor(typeof(StatusRibbon).FullName, StatusRibbonWrapper.ClientID);
            descriptor.AddProperty("ContentDivId", divContent.ClientID);
            descriptor.AddProperty("GlobalObject", GlobalObjectName);
            // Because this method is an iterator, the array is built only when the descriptors are
            // enumerated, not when GetScriptDescriptors is called.
            descriptor.AddProperty("Messages", _statusMessages.ToArray());
            yield return descriptor;
        }

        public IEnumerable<ScriptReference> GetScriptReferences()
        {
            yield break;
        }

        /// <summary>
        /// Holder for one queued message. Instances are created only by DisplayMessage.
        /// </summary>
        private class StatusMessage
        {
            public string Message { get; set; }

            public string Details { get; set; }

            public string SourceId { get; set; }
        }
    }
}
