/*
 * Upload control that gives its client component the upload page URL, its UniqueID and a size
 * limit, then turns the postback argument into a completed or canceled event. The limit is the
 * smaller of httpRuntime maxRequestLength, converted from kilobytes to bytes, and requestFiltering
 * maxAllowedContentLength. Both values are read from the web configuration at the application path
 * on each descriptor request. On postback, a non-empty GUID argument is used as a session key to
 * pull a Blob for UploadComplete; any other argument raises UploadCanceled.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Xml.Linq;

using GarmeFen.Core.Resources.Blobs;
using System.Xml.XPath;
using System.Configuration;
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// Provides the ability for users to upload resources.
    /// </summary>
    public class Upload : BaseControl, IPostBackEventHandler, ICanHasStatePocket, IProvidesStatePocketKeys, IScriptControl
    { 
        /// <summary>
        /// number() makes XPathEvaluate return a double, which is NaN when the attribute is absent.
        /// </summary>
        private const string maxContentLengthXPathQuery = "number(system.webServer/security/requestFiltering/requestLimits/@maxAllowedContentLength)";

        private int FileMaximumSize
        {
            get { return Math.Min(GetMaxRequestLength(), GetMaxContentLength()); }
        }        
        
        private int GetMaxRequestLength()
        {
            var runtimeSection = GetSection("system.web/httpRuntime") as System.Web.Configuration.HttpRuntimeSection;
            // maxRequestLength is in kilobytes; with no section the 4096 fallback gives 4096 *
            // 1024 = 4194304 bytes.
            return (runtimeSection != null ? runtimeSection.MaxRequestLength : 4096) * 1024;
        }
        
        private int GetMaxContentLength()
        {
            // The raw XML's root is system.webServer, so the query path starts at that element.
            var maxContentLength =  (double)(XDocument.Parse(GetSection("system.webServer").SectionInformation.GetRawXml())).XPathEvaluate(maxContentLengthXPathQuery);
            
            // NaN means the attribute is missing and yields 30000000; larger values are capped at
            // int.MaxValue before the cast.
            return maxContentLength.Equals(Double.NaN) ? 30000000 : (int)Math.Min(maxContentLength, int.MaxValue);
        }
        
        private ConfigurationSection GetSection(string section)
        {
            return System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration(Request.ApplicationPath).GetSection(section);
        }

        public event EventHandler<UploadEventArgs> UploadComplete;
        public event EventHandler UploadCanceled;
        
        /// <summary>
        /// Unparsable arguments and Guid.Empty both count as a cancel. For a valid GUID, the
        /// original argument string, not the parsed value, is the session key.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            Guid blobId;
            if (System.Guid.TryParse(eventArgument, out blobId) && blobId != Guid.Empty)
            {
                Blob blob = Session.Pull<Blob>(eventArgument);
                UploadComplete?.Invoke(this, new UploadEventArgs { Blob = blob });
            }
            else
            {
                UploadCanceled?.Invoke(this, EventArgs.Empty);
            }
        }
        
        protected override bool RenderTag
        {
            get
            {
                return true;
            }
        }

        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);

            System.Web.UI.ScriptManager.GetCurrent(this.Page).RegisterScriptControl(this);
            System.Web.UI.ScriptManager.GetCurrent(this.Page).RegisterScriptDescriptors(this);
        }

        #region IScriptControl

        public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            // The path is built from the application root: "/" gives
            // "/Controls/Uploads/Upload.aspx", and "/app" gives
            // "/app/Controls/Uploads/Upload.aspx".
            var uploadPagePath = VirtualPathUtility.AppendTrailingSlash(HttpRuntime.AppDomainAppVirtualPath) + "Controls/Uploads/Upload.aspx";
            ScriptControlDescriptor descriptor = new EscapedScriptControlDescriptor(typeof(Upload).FullName, ClientID);
            
            descriptor.AddProperty("UniqueId", UniqueID);
            descriptor.AddProperty("UploadPageUrl", uploadPagePath);
            // Computed fresh here; with the 4096 KB fallback and the 30000000 default, Min gives
            // 4194304.
            descriptor.AddProperty("FileMaximumSize", FileMaximumSize);
            yield return descriptor;            
        }

        public IEnumerable<ScriptReference> GetScriptReferences()
        {
            yield break;
        }

        #endregion IScriptControl
    }
}
