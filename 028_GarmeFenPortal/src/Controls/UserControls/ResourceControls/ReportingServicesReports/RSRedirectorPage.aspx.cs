/*
 * Sends the browser on to a Reporting Services address by rendering a form that posts itself
 * there. Everything it needs comes from a state pocket, which is located through the StatePocket
 * key in the query string and read lazily. If the pocket holds a page address, Page_Load adds the
 * remote-post script and builds a filter MDX fragment from the report's filter providers. It then
 * adjusts the parameter dictionary and adds a RemotePost control that carries each parameter as a
 * field. If there is no address, the page only shows a prompt to enter one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelvazo.Text;
using Pelvazo.Query.Filters;
using Pelvazo.Web.Core;
using MdxGenerator = GarmeFen.Resources.Query.SubCubeMdxGenerator;

using GarmeFen.Portal.Controls;
using ContentPath = Pelvazo.Web.Core.ContentPath;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.ReportingServicesReports
{
    public partial class RSRedirectorPage : System.Web.UI.Page
    {
        private IStatePocket _statePocket;
        

        private IStatePocket StatePocket
        {
            get
            {
                // The pocket is fetched on first use and cached for the rest of this page
                // instance. The parameter, address and resource properties all read through it.
                if (_statePocket == null)
                {
                    _statePocket = StaticStatePocketProvider.GetExisting(Request.QueryString[StatePocketKeyKey]);                    
                }
                return _statePocket;
            }
        }
        protected Dictionary<string, string> ReportingServicesParameters
        {
            get
            {
                return (Dictionary<string, string>)StatePocket["ReportingServicesParams"];
            }
        }
        protected string PageAddress
        {
            get
            {
                return (string)StatePocket["PageAddress"];
            }
        }
        protected GarmeFen.Resources.ReportingServicesReports.ReportingServicesReport ResourceInstance
        {
            get 
            {
                // Both casts throw if the pocket holds a different type under this key. The
                // resource is taken through ResourceForWrite.
                var resourceReference = (GarmeFen.Core.Resources.IResourceReference)StatePocket[GarmeFen.Portal.Modules.ResourceSessionExtensions.ResourceReferenceSessionKey];
                return (GarmeFen.Resources.ReportingServicesReports.ReportingServicesReport)resourceReference.ResourceForWrite;
            }
        }
        private const string StatePocketKeyKey = "StatePocketKey";

        protected void Page_Load(object sender, EventArgs e)
        {
            
            // The post is built only when the pocket holds an address. Without one, nothing is
            // posted and the label asks for an address.
            if (PageAddress.IsNotEmpty())
            {
                AddRemotePostScript();
                var mdxFragment = FetchMdxFragment();
                if (HasFilters(mdxFragment))
                {
                    // The fragment travels as a single form field with its whitespace normalized.
                    ReportingServicesParameters["PelvazoPassThrough"] = mdxFragment.NormalizeWhitespace();
                }
                else
                {
                    // The key is removed when there are no filters, so a fragment left in the
                    // dictionary from an earlier load is not posted.
                    ReportingServicesParameters.Remove("PelvazoPassThrough");
                }
                
                // A caller-supplied rc:Parameters value is kept. Only a missing key defaults to
                // "false".
                if (!ReportingServicesParameters.ContainsKey("rc:Parameters"))
                {
                    ReportingServicesParameters["rc:Parameters"] = "false";
                }
                // Unlike rc:Parameters, these two values are always overwritten.
                ReportingServicesParameters["rs:Command"] = "Render";
                ReportingServicesParameters["rc:LinkTarget"] = "_blank";
                // This must run after the dictionary edits above, because it copies the entries
                // into the form at the moment it is called.
                AddRSPostForm();

                displayLabel.Text = ReportingServicesText.Label_Loading;

                spinnerImage.Visible = true;

                spinnerImage.ImageUrl =
                    ContentUrlResolver.Instance.Create(PortalContent.Pages_Images_LoadingProgressSmall_gif);

            }
            else
            {

                displayLabel.Text = ReportingServicesText.Label_EnterAddress;
            }

        }

        private void AddRemotePostScript()
        {
            var script = new System.Web.Mvc.UrlHelper(Request.RequestContext).Action("Script", "JavaScript", new { scriptId = "GarmeFen.Portal.Scripts.External.RemotePost.js", resource = "ReportingServices" } );
            ScriptManager1.Scripts.Add(new ScriptReference(script));
        }

        /// <summary>
        /// A fragment counts as filtering only if it is non-empty and does not begin with "["
        /// (ordinal comparison). An empty string and "[X]" both return false.
        /// </summary>
        private static bool HasFilters(string mdxFragment)
        {
            return mdxFragment.IsNotEmpty() && !mdxFragment.StartsWith("[", StringComparison.Ordinal);
        }

        private string FetchMdxFragment()
        {
            // This flattens the filters of every provider that apply to the connection's database
            // and hands them to the generator along with the connection.
            return new MdxGenerator().GetSubCubeMdx(
                ResourceInstance.FilterProviders.SelectMany(p => p.GetFiltersApplicableToCatalog(ResourceInstance.Connection.DatabaseName)),
                ResourceInstance.Connection);
        }

        private void AddRSPostForm()
        {
            // With AutoPost set, the form submits itself to PageAddress.
            var remotePost = new RemotePost
                                 {
                                     FormAction = PageAddress,                                     
                                     AutoPost = true,
                                     ID = "RemotePost"
                                 };

            // Each dictionary entry becomes one post field, and the dictionary's unique keys mean
            // no field name repeats.
            foreach (var param in ReportingServicesParameters)
            {
                remotePost.PostData.Add(param.Key, param.Value);
            }
            formPlaceholder.Controls.Add(remotePost);
        }
    }
}
