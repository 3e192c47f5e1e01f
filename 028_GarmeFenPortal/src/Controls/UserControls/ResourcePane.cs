/*
 * Base portal pane for a resource, deriving title, tooltip, icon, permissions and saved state from
 * a resource reference held in a ResourceReferenceContainer. Reads go through ResourceForRead,
 * while marking saved or unsaved goes through ResourceForWrite. For resources that need a cube
 * connection, the tooltip adds the cube name, last update time and the query user's effective
 * roles. OLAP errors during that lookup leave only the path. ViewMode decides CanSave, and
 * changing it through UpdateViewMode raises the pane-collection event. The container and view mode
 * are excluded from both script and JSON serialization.
 */
using System;
using System.Linq;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using Serilog;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.DataSources;
using Pelvazo.Helpers;
using Pelvazo.Olap;
using Pelvazo.Olap.Amo;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Modules;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Text;
using Pelvazo.Utilities;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls
{
    [Serializable]
    public abstract class ResourcePane : PortalPane
    {
        protected ResourcePane(IResourceReference resourceReference, ResourceControlType viewMode)
        {
            ResourceReferenceContainer = new ResourceReferenceContainer(resourceReference);
            ViewMode = viewMode;
        }

        public override string Title => ResourceReference.Name?.Value;

        public override string ToolTip
        {
            get
            {
                // Path and name are joined with a backslash and HTML-escaped; for example, folder
                // "Sales" and name "Q1" give "Sales\Q1". A null name concatenates as empty text.
                var toolTip = JavaScriptHelper.EscapeForHtml(ResourceReference.ResourceForRead.LocalizedFolderPath + "\\" + ResourceReference.Name?.Value);

                //cube info
                var cubeConnection = ResourceReference.ResourceForRead as IRequiresACubeConnection;
                if (cubeConnection != null)
                {
                    ICubeConnectionInfo connection = cubeConnection.Connection;
                    // Null or invalid connections skip the cube details entirely.
                    if (connection != null && connection.IsValid)
                    {
                        // The try also covers every fetch inside ConnectionInfoMessage. Only
                        // OlapException is swallowed, and any other exception propagates out of
                        // the getter.
                        try
                        {
                            var manager = AmoDataManagerFactory.CreateAmoDataManager(cubeConnection.Connection);
                            toolTip += Environment.NewLine + ConnectionInfoMessage(manager, cubeConnection);
                        }
                        catch (OlapException)
                        {
                            //nothing. tooltip will not have the extra info
                        }
                    }
                }

                return toolTip;
            }
        }

        public override string LegacyPaneHelpTag => null;

        private string ConnectionInfoMessage(IAmoDataManager amoDataManager, IRequiresACubeConnection connectedResource)
        {
            var lastUpdated = amoDataManager.FetchCubeLastUpdated();

            //we use the cubedef to get the caption only. this isn't how to get the cube from an olap database but that methods is more verbose here
            string cubeName = CubeDefinitionFactory.GetCubeDef(connectedResource.Connection).Caption;

            // The parts are appended in fixed order: cube name, then last update in long format
            // without time zone, then roles, which may be empty.
            var message = string.Format(UserControlText.ToolTip_CubeName, cubeName)
                          + string.Format(UserControlText.ToolTip_CubeLastUpdated, DateTimeHtmlConversion.DateTimeHtml(lastUpdated, DateTimeFormat.LongWithoutTimeZone))
                          + EffectiveRolesMessage(amoDataManager, connectedResource.Connection);
            return message;
        }

        private string EffectiveRolesMessage(IAmoDataManager amoDataManager, IDatabaseConnectionInfo connection)
        {
            // Relational storage has no role annotations to report, so the roles part is empty.
            if (connection.StorageEngine == StorageEngine.Relational)
            {
                return string.Empty;
            }

            // The provider stays null unless the callback runs. It is first used only after both
            // annotation checks below have passed.
            IEffectiveQueryUserProvider effectiveQueryUserProvider = null;
            FakeInjection.Construct
                .With<IEffectiveQueryUserProvider>(provider => effectiveQueryUserProvider = provider);

            ISecurityAnnotationInfo securityAnnoationInfo;
            // A failed annotation fetch drops only the roles text, and the cube name and date
            // still appear.
            try
            {
                securityAnnoationInfo = amoDataManager.FetchSecurityAnnotationInfo();
            }
            catch (FetchSecurityAnnotationsFailedException)
            {
                return string.Empty;
            }

            if (!securityAnnoationInfo.SecurityAnnotationExists)
            {
                return string.Empty;
            }

            var queryUser = effectiveQueryUserProvider.QueryUser(connection.ServerConnectionInfo);

            // The names of the roles that apply to the effective query user are joined with ", ";
            // for example, roles A and B give "A, B".
            var roleNames = securityAnnoationInfo.UserRoles(queryUser).Select(role => role.Name);
            return string.Format(UserControlText.ToolTip_ConnectionRoles, roleNames.Join(", "));
        }

        /// <summary>
        /// Icon path and icon name are both looked up by resource type in the static view index,
        /// then refined from the resource's properties.
        /// </summary>
        public override ContentPath ImageContentPath
            =>
            ResourceViewIndex.Static[ResourceReference.ResourceTypeName]
                .IconPath(ResourceReference.ResourceForRead.Properties);

        public override IconName Icon
            =>
            ResourceViewIndex.Static[ResourceReference.ResourceTypeName]
                .IconName(ResourceReference.ResourceForRead.Properties);

        public override Guid? ResourceId => ResourceReference.ResourceForRead?.Id;

        public override bool CanDesign
            => SecurityService.CanDesignType(ResourceReference.ResourceForRead, User.CurrentUser);

        /// <summary>
        /// Saving is always allowed outside resource view modes. Inside them, the resource type's
        /// own CanSave decides.
        /// </summary>
        public override bool CanSave =>
            !ViewMode.IsResourceViewMode() ||
            ResourceViewIndex.Static[ResourceReference.ResourceTypeName].CanSave;

        [ScriptIgnore]
        [JsonIgnore]
        protected ResourceReferenceContainer ResourceReferenceContainer { get;  }

        [ScriptIgnore]
        [JsonIgnore]
        public ResourceControlType ViewMode { get; private set; }

        /// <summary>
        /// The event lets pane collection listeners react to the new mode, for example by
        /// re-evaluating CanSave.
        /// </summary>
        public void UpdateViewMode(ResourceControlType viewMode)
        {
            ViewMode = viewMode;
            EventManager.Current.InvokePortalPaneCollectionChanged(this);
        }

        public string ResourceTypeName => ResourceReference.ResourceTypeName;

        /// <summary>
        /// Unsaved state is read from ResourceForRead, while the two mark methods below write
        /// through ResourceForWrite.
        /// </summary>
        public override bool UnsavedChanges => ResourceReference.ResourceForRead.UnsavedChanges;

        public override void MarkAsUnsaved()
        {
            ResourceReference.ResourceForWrite.MarkAsUnsaved();
        }

        public override void MarkAsSaved()
        {
            ResourceReference.ResourceForWrite.MarkAsSaved();
        }

        [ScriptIgnore]
        [JsonIgnore]
        public IResourceReference ResourceReference => ResourceReferenceContainer.ResourceReference;
    }
}
