/*
 * Modal popup that lets a user choose a data source, catalog and cube and apply that choice to a
 * resource needing a server connection. Prepare must receive SetConnectionDisplayArgs before the
 * first-load OnInit, because Initialize reads DisplayArgs.TargetResource. The target is then held
 * in StatePocket for later postbacks. The client script gets the initial selection through
 * GetScriptDescriptors. OK applies the selection and closes with ConnectionSetAction, or leaves
 * the popup open if the server cannot be reached, while Cancel closes with the common Cancel
 * action.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Microsoft.AnalysisServices.AdomdClient;
using Serilog;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources.Olap;
using GarmeFen.Resources.Olap.Connection.Amo;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace GarmeFen.Portal.Controls.UserControls.ModalPopups.SetConnection {
    public class SetConnectionPopup : ModalPopupBase, ICanHasStatePocket, IProvidesStatePocketKeys, IScriptControl {
        #region Constructor

        public SetConnectionPopup() {
            FakeInjection.Construct.With((IAllAnalysisServicesConnectionProvider connectionProvider, IAmoServerDataManager amoHelper, InitialConnectionFactory connectionFactory)
                => {
                _connectionProvider = connectionProvider;
                _amoServerDataManager = amoHelper;
                _connectionFactory = connectionFactory;
            });
        }

        #endregion

        #region Constants

        /// <summary>
        /// Action value reported on a successful close; compare against it to tell an applied
        /// connection from a cancel.
        /// </summary>
        public const string ConnectionSetAction = "ConnectionSet";

        #endregion

        private IAllAnalysisServicesConnectionProvider _connectionProvider;
        private IAmoServerDataManager _amoServerDataManager;
        private InitialConnectionFactory _connectionFactory;
        private const string TargetResourceKey = "TargetResource";

        #region Controls

        protected HtmlGenericControl ConnectionPopup;
        protected Label ServerLabel;
        protected DropDownList dataSourceList;
        protected HtmlGenericControl CatalogArea;
        protected Label Catalog;
        protected DropDownList catalogList;
        protected HtmlGenericControl CubeArea;
        protected Label Cube;
        protected DropDownList cubeList;
        protected Button okButton;
        protected Button cancelButton;

        #endregion

        #region Properties

        private SetConnectionDisplayArgs DisplayArgs { get; set; }

        /// <summary>
        /// Initialize runs only on first load, yet later requests still read this property, so the
        /// code relies on StatePocket keeping the value across postbacks.
        /// </summary>
        public IRequiresAServerConnection TargetResource {
            get => (IRequiresAServerConnection)StatePocket[TargetResourceKey];
            set => StatePocket[TargetResourceKey] = value;
        }

        /// <summary>
        /// The flag is read only from targets that require a cube connection.
        /// </summary>
        private Boolean RequiresNativeCube => TargetResource.IfIs((IRequiresACubeConnection rcc) => rcc.RequiresNativeCube);

        private String ReturnErrorMessage { get; set; }

        #endregion

        #region Events

        protected override void OnInit(EventArgs e) {
            base.OnInit(e);

            // Only the first load copies the target out of DisplayArgs. Later postbacks keep the
            // StatePocket value instead of overwriting it.
            if(FirstTimeLoaded) {
                Initialize();
            }

            ServerLabel.Text = SetConnectionText.Label_Server;
            Catalog.Text = SetConnectionText.Label_Database;
            Cube.Text = RequiresNativeCube ? SetConnectionText.Label_NativeCube : SetConnectionText.Label_Cube;
        }

        protected override void OnPreRender(EventArgs e) {
            base.OnPreRender(e);

            // A target that needs only a server connection hides both catalog and cube pickers.
            CatalogArea.Visible = CubeArea.Visible = TargetResource is IRequiresACubeConnection;

            // This is required to ensure that the client type descriptors/ids match those of the control
            ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
            ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);
        }

        protected void CancelButton_Click(Object sender, EventArgs e) {
            InvokeClosed(new SetConnectionClosedEventArgs {
                Action = ModalPopupClosedEventArgs.CommonActions.Cancel,
                TargetResource = TargetResource
            });
        }

        protected void OkButton_Click(Object sender, EventArgs e) {
            ReturnSetConnection();
        }

        #endregion

        #region Private Methods

        private void Initialize() {
            TargetResource = DisplayArgs.TargetResource;
        }

        /// <summary>
        /// An "as" cast is used, so a display-args object of any other type is rejected with the
        /// same ArgumentNullException as null.
        /// </summary>
        public override void Prepare(ModalPopupDisplayArgs displayArgs) {
            var defaultProcessDeleteArgs = displayArgs as SetConnectionDisplayArgs;

            if(defaultProcessDeleteArgs == null) {
                throw new ArgumentNullException(nameof(displayArgs), @"displayArgs can't be null");
            }

            DisplayArgs = defaultProcessDeleteArgs;
        }

        private void ReturnSetConnection() {
            if(SetConnectionOnTarget()) {
                InvokeClosed(new SetConnectionClosedEventArgs {
                    Action = ConnectionSetAction,
                    TargetResource = TargetResource,
                    ErrorMessage = ReturnErrorMessage
                });
            }
        }

        private Boolean SetConnectionOnTarget() {
            // When the server-side list has no selected value, the raw posted value under the
            // list's UniqueID is used instead.
            var selectedCatalogID = catalogList.SelectedValue.IsNotEmpty() ? catalogList.SelectedValue : Request.Form[catalogList.UniqueID];

            var selectedDataSourceId = dataSourceList.SelectedValue.IsNotEmpty() ? dataSourceList.SelectedValue : Request.Form[dataSourceList.UniqueID];

            // The Guid constructor throws if the posted data source value is missing or not a
            // GUID.
            var connectionInfo = GetServerConnectionInfo(new Guid(selectedDataSourceId));

            if(ServerConnectionInfo.IsNull(connectionInfo)) {
                // Returning false makes ReturnSetConnection skip InvokeClosed, so the popup stays
                // open.
                return false;
            }

            //Create CubeConnectionInfo when necessary for IRequiresACubeConnection
            if(TargetResource is IRequiresACubeConnection resource) {
                var cubeConnection = CubeConnectionInfoFactory.CreateStatically(connectionInfo, selectedCatalogID, GetSelectedCubeName());

                // An ADOMD failure does not abort the method. The connection is still assigned and
                // the error travels in the closed event args, e.g. the cube message then
                // "<br/><br/>" then the exception text.
                try {
                    CubeConnectionInfoExtensions.EnsureCanQuery(cubeConnection);
                    RequiresACubeConnection.UpdateConnectionCaptions(cubeConnection);
                    CubeConnectionInfoExtensions.SaveDefault(cubeConnection);
                } catch(AdomdException excp) {
                    Log.Warning(excp, "An error occurred in {TypeName}", GetType().Name);
                    ReturnErrorMessage = ModalPopupText.Format_Error_Cube.FormatWith(cubeConnection.CubeName);

                    if(excp.Message.IsNotEmpty()) {
                        ReturnErrorMessage = ReturnErrorMessage + "<br/><br/>" + excp.Message;
                    }
                }

                resource.Connection = cubeConnection;
            }

            // If there are problems with permissions of the underlying authentication to the server, this code will throw a connection error
            try {
                // The catalogs returned are discarded; the call only probes whether the server
                // accepts the connection. When it fails, the cube connection assigned above stays
                // on the resource.
                _amoServerDataManager.GetCatalogs(connectionInfo);
            } catch(OlapException) {
                return false;
            }

            TargetResource.ServerConnection = connectionInfo;
            

            // Only targets that are a Resource are flagged as unsaved.
            TargetResource.IfIs((Resource target) => {
                target.MarkAsUnsaved();
            });

            return true;
        }

        private IServerConnectionInfo GetServerConnectionInfo(Guid selectedDataSourceId) {
            var serverConnectionInfo = _connectionProvider.GetServerConnectionInfo(selectedDataSourceId);
            return serverConnectionInfo;
        }

        private String GetSelectedCubeName() {
            // Same fallback as the catalog and data source lists: an empty selection falls back to
            // the posted form value.
            var selectedCubeName = cubeList.SelectedValue.NullIfEmpty() ?? Request.Form[cubeList.UniqueID];

            return selectedCubeName;
        }

        #endregion

        #region IScriptControl Members

        /// <summary>
        /// The descriptor is keyed to ConnectionPopup's client id, and each initial value is added
        /// only when non-empty. DisplayArgs may be null in a request where Prepare was not called,
        /// hence the null-conditional.
        /// </summary>
        public IEnumerable<ScriptDescriptor> GetScriptDescriptors() {
            var result = new EscapedScriptControlDescriptor(typeof(SetConnectionPopup).FullName, ConnectionPopup.ClientID);
            result.AddProperty("RequiresCubeConnection", TargetResource is IRequiresACubeConnection);
            result.AddProperty("RequiresNativeCube", RequiresNativeCube);
            result.AddProperty("InitialError", DisplayArgs?.ErrorMessage);

            var initialConnection = _connectionFactory.GetForServerConnection(TargetResource);

            if(initialConnection.DataSourceId.IsNotEmpty()) {
                result.AddProperty("InitialDataSource", initialConnection.DataSourceId);
            }
            if(initialConnection.Catalog.IsNotEmpty()) {
                result.AddProperty("InitialCatalog", initialConnection.Catalog);
            }
            if(initialConnection.Cube.IsNotEmpty()) {
                result.AddProperty("InitialCube", initialConnection.Cube);
            }

            yield return result;
        }

        public IEnumerable<ScriptReference> GetScriptReferences() {
            // The control contributes no script references of its own.
            yield break;
        }

        #endregion
    }

    [Serializable]
    public class SetConnectionDisplayArgs : ModalPopupDisplayArgs {
        public String ErrorMessage { get; set; }

        public IRequiresAServerConnection TargetResource { get; set; }
    }

    [Serializable]
    public class SetConnectionClosedEventArgs : ModalPopupClosedEventArgs {
        public IRequiresAServerConnection TargetResource { get; set; }

        /// <summary>
        /// Set on the ConnectionSet close even when the ADOMD check failed, so a successful close
        /// can still carry an error message.
        /// </summary>
        public String ErrorMessage { get; set; }

    }
    
}
