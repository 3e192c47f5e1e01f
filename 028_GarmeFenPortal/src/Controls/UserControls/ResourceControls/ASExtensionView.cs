/*
 * Edits an ASExtension resource: its unique name, its list of uploaded assemblies with one marked
 * as main, and deployment through Deploy and Remove buttons. An upload whose name matches an
 * existing entry is parked in StatePocket until the overwrite popup closes with Yes. AddAssembly
 * then reads the version, replaces the same-named entry, rebinds the grid and marks the resource
 * unsaved. Deleting works the same way: the grid's custom button stores the row's name in
 * StatePocket and the delete popup's Closed handler removes it. UpdateButtonVisibilities runs
 * after every deployment-related change to keep Deploy and Remove consistent with the resource's
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Autofac.AttributeExtensions;
using Serilog;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.Data;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Portal.Helpers.Compatibility;
using GarmeFen.Resources;
using GarmeFen.Resources.ASExtensions;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.ASExtensions;
using Pelvazo.Text;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    // 002 holds an AssemblyInfo in the global namespace, which hides the ASExtension's one.
    using AssemblyInfo = GarmeFen.Resources.ASExtensions.AssemblyInfo;

	#region Class ASExtensionView

	public class ASExtensionView : InteractiveResourceControl<ASExtension>
	{
        /// <summary>
        /// Both popups are created and wired in CreateChildControls; their Closed handlers finish
        /// the overwrite and delete flows.
        /// </summary>
        private ModalPopupContainer _confirmOverwritePopup;
        private ModalPopupContainer _confirmDeletePopup;

        protected Upload ImportUpload;
        protected HtmlGenericControl ViewContent;
        protected ASPxGridView AssembliesGridView;
        protected CheckBox SelectAsMain;
        protected Label UniqueNameLabel;
        protected TextBox UniqueName;
        protected Button DeployButton;
        protected Button RemoveButton;

        public static IEnumerable<string> StyleSheets
        {
            get
            {
                return Array.Empty<string>();
            }
        }

        public override IEnumerable<string> ResourceStyleSheets
        {
            get
            {
                return StyleSheets;
            }
        }

        /// <summary>
        /// Held in StatePocket rather than a field so the uploaded blob is still available on the
        /// later request in which the overwrite popup closes.
        /// </summary>
        private Blob Blob
        {
            get { return (Blob)StatePocket["AssemblyFile"]; }
            set { StatePocket["AssemblyFile"] = value; }
        }

        /// <summary>
        /// Same purpose as Blob: keeps the name picked in the grid until the delete confirmation
        /// closes.
        /// </summary>
        private string AssemblyToDelete
        {
            get { return (string)StatePocket["AssemblyToDelete"]; }
            set { StatePocket["AssemblyToDelete"] = value; }
        }

        /// <summary>
        /// If IsDeployed throws, the error is shown and isDeployed stays false, so the not-deployed
        /// branch runs. Deploy is then enabled only with a non-empty unique name and at least one
        /// assembly. For example, name "X" with zero assemblies leaves Deploy disabled. A missing
        /// main assembly is checked only on click.
        /// </summary>
        private void UpdateButtonVisibilities()
        {
            bool isDeployed = false;
            try
            {
                isDeployed = ResourceInstance.IsDeployed();
            }
            catch (ResourceException ex)
            {
                Log.Warning(ex, "An error occurred in {TypeName}", this.GetType().Name);
                DisplayErrorMessage(ex.AdvancedErrorMessage, ex.Message);
            }
            if (isDeployed)
            {
                DeployButton.Enabled = false;
                RemoveButton.Enabled = true;
            }
            else
            {
                DeployButton.Enabled = ResourceInstance.UniqueName.IsNotEmpty() && ResourceInstance.Assemblies.Count > 0;
                RemoveButton.Enabled = false;
            }
            DeployButton.RequestUpdate();
        }

        /// <summary>
        /// Resolved on each access from the option provider service by this control's state pocket
        /// key.
        /// </summary>
        private ASExtensionViewOptionProvider MyOptionProvider
        {
            get
            {
                return OptionProviderService.FromStatePocketKey<ASExtensionViewOptionProvider>(this.StatePocket.StatePocketKey);
            }
        }

        protected override IOptionProvider OptionProvider
        {
            get { return MyOptionProvider; }
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            _confirmOverwritePopup = new ModalPopupContainer()
            {
                ControlType = typeof(SimpleMessageBox),
                ID = "ConfirmOverwritePopup"
            };
            _confirmOverwritePopup.Closed += ConfirmOverwritePopup_Closed;
            Controls.Add(_confirmOverwritePopup);
            _confirmDeletePopup = new ModalPopupContainer()
            {
                ControlType = typeof(SimpleMessageBox),
                ID = "ConfirmDeletePopup"
            };
            _confirmDeletePopup.Closed += ConfirmDeletePopup_Closed;
            Controls.Add(_confirmDeletePopup);
        }

        /// <summary>
        /// Binds the option provider before anything reads options. The grid's custom button
        /// callback is wired here so deletes reach AssembliesGridView_DeleteEntry.
        /// </summary>
        protected override void OnInitSafe(EventArgs e)
        {
            base.OnInitSafe(e);
            MyOptionProvider.Bind(this);
            this.RequestUpdate();
            AssembliesGridView.CustomButtonCallback += AssembliesGridView_DeleteEntry;
        }

        protected override void OnInitWhenRenderingSafe(EventArgs e)
        {
            base.OnInitWhenRenderingSafe(e);
            // The empty-grid text is set before DataBind so it applies to the first rendering.
            AssembliesGridView.SettingsText.EmptyDataRow = ASExtensionText.Messsage_EmptyGrid;
            DataBind();
        }


        protected override void OnPreRenderSafe(EventArgs e)
        {
            base.OnPreRenderSafe(e);
            // Focuses the main assembly on first load only, so later postbacks keep the row the
            // user focused. Nothing is focused if no assembly is marked Main.
            if (FirstTimeLoaded && ResourceInstance.Assemblies.Any(a => a.Main))
            {
                // Despite its name, this variable holds the main assembly's Name. That name is
                // passed as the key value to FindVisibleIndexByKeyValue.
                var visibleIndex =ResourceInstance.Assemblies.First(a => a.Main).Name;
                AssembliesGridView.FocusedRowIndex = AssembliesGridView.FindVisibleIndexByKeyValue(visibleIndex);
            }
        }

        protected override void OnDataBinding(EventArgs e)
        {
            base.OnDataBinding(e);
            // The grid source is built only while none is set, so later DataBind calls in the same
            // request keep it. The Select is deferred and reads Assemblies again each time it is
            // enumerated. Every row's Icon is the icon of the resource type, not of the assembly.
            if (AssembliesGridView.DataSource == null)
            {
                var source =ResourceInstance.Assemblies.Cast<AssemblyInfo>().Select(assemblyInfo => new { Icon = ContentUrlResolver.Create(ResourceViewIndex.Static[ResourceInstance.ResourceTypeName].IconPath()), assemblyInfo.Name, assemblyInfo.Version, assemblyInfo.Main });
                AssembliesGridView.DataSource = source;
                AssembliesGridView.DataBind();
            }
            
            
        }

        /// <summary>
        /// Copies the typed unique name into the resource, as Deploy and UniqueName_TextChanged
        /// also do.
        /// </summary>
        public override void UpdateResource()
        {
            ResourceInstance.UniqueName = UniqueName.Text;
        }

        internal override void ConnectionChanged()
        {
            UpdateButtonVisibilities();
        }

        /// <summary>
        /// Binds the grid, refreshes buttons from the resource state, then shows the resource's
        /// unique name in the text box.
        /// </summary>
        internal override void PopulateControlValues()
        {
            DataBind();
            UpdateButtonVisibilities();
            UniqueName.Text = ResourceInstance.UniqueName;
        }

        /// <summary>
        /// A missing main assembly is reported first, then an empty unique name; either one stops
        /// the click before Deploy.
        /// </summary>
        protected void DeployButton_Click(object sender, EventArgs e)
        {
            if (!ResourceInstance.HasMainAssembly)
            {
                EventManager.Current.ShowSimpleMessageBox(this, ASExtensionText.Title_Error, ASExtensionText.Message_MainMustBeSelected);
                return;
            }
            if (UniqueName.Text.IsNullOrEmpty())
            {
                EventManager.Current.ShowSimpleMessageBox(this, ASExtensionText.Title_Error, ASExtensionText.Message_UniqueNameMustBeProvided);
                return;
            }
            Deploy();
        }

        /// <summary>
        /// The unique name is taken from the text box again so a value typed without a TextChanged
        /// postback is still deployed. The not-supported error shows its message in both slots and
        /// is not logged. Button states are refreshed after either outcome.
        /// </summary>
        private void Deploy()
        {
            ResourceInstance.UniqueName = UniqueName.Text;
            try
            {
                ResourceInstance.Deploy();
            }
            catch (PelvazoExtensionsNotSupportedException notSupportedEx)
            {
                DisplayErrorMessage(notSupportedEx.Message, notSupportedEx.Message);
            }
            catch (ResourceException ex)
            {
                Log.Warning(ex, "An error occurred in {TypeName}", this.GetType().Name);
                DisplayErrorMessage(ex.AdvancedErrorMessage, ex.Message);
            }

            UpdateButtonVisibilities();
        }

        /// <summary>
        /// Errors from Remove are logged and shown, and the buttons are refreshed whether or not
        /// removal succeeded.
        /// </summary>
        protected void RemoveButton_Click(object sender, EventArgs e)
        {
            try
            {
                ResourceInstance.Remove();
            }
            catch (ResourceException ex)
            {
                Log.Warning(ex, "An error occurred in {TypeName}", this.GetType().Name);
                DisplayErrorMessage(ex.AdvancedErrorMessage, ex.Message);
            }

            UpdateButtonVisibilities();
        }

        void AssembliesGridView_DeleteEntry(object sender, ASPxGridViewCustomButtonCallbackEventArgs e)
        {
            // Only the row's Name is kept; the entry is removed later in
            // ConfirmDeletePopup_Closed.
            AssemblyToDelete = (string)AssembliesGridView.GetRowValues(e.VisibleIndex, "Name");
            _confirmDeletePopup.Show(new SimpleMessageBoxDisplayArgs()
            {
                PredefinedOptions = SimpleMessageBoxOptions.Override,
                Title = ASExtensionText.Title_ConfirmDelete,
                Message = ASExtensionText.Message_ConfirmDelete.FormatWith(AssemblyToDelete)
            });
        }

        /// <summary>
        /// Closed events without SimpleMessageBoxClosedEventArgs are ignored, and any answer other
        /// than Yes leaves the list unchanged.
        /// </summary>
        void ConfirmDeletePopup_Closed(object sender, ModalPopupClosedEventArgs e)
        {
            var smbArgs = e as SimpleMessageBoxClosedEventArgs;
            if (smbArgs == null)
            {
                return;
            }

            if (smbArgs.PredefinedAction == SimpleMessageBoxOptions.Yes)
            {
                // Removes every entry with that name. If the main assembly is removed, no other
                // entry is made main here.
                ResourceInstance.Assemblies.RemoveAll(a => a.Name == AssemblyToDelete);
                DataBind();
                ResourceInstance.MarkAsUnsaved();
                AssembliesGridView.RequestUpdate();
            }
        }

        /// <summary>
        /// On Yes, the blob stored by OnImportUploadComplete is added. On any other answer it stays
        /// in state unused.
        /// </summary>
        void ConfirmOverwritePopup_Closed(object sender, ModalPopupClosedEventArgs e)
        {
            var smbArgs = e as SimpleMessageBoxClosedEventArgs;
            if (smbArgs == null)
            {
                return;
            }

            if (smbArgs.PredefinedAction == SimpleMessageBoxOptions.Yes)
            {
                AddAssembly(Blob);
            }
        }

        protected void SelectAsMain_DataBinding(object sender, EventArgs e)
        {
            // The data item is the grid row being bound; its visible index yields the row's
            // assembly Name.
            int id = ((WebDescriptorRowBase)this.Page.GetDataItem()).VisibleIndex;
            string assemblyName = (string)AssembliesGridView.GetRowValues(id, "Name");
            CheckBox cb = sender as CheckBox;
            // The name is stored on the checkbox so MainAssembly_Checked can tell which row was
            // ticked.
            cb.Attributes["AssemblyName"] = assemblyName;

            cb.Checked = ResourceInstance.Assemblies.FirstOrDefault(ai => ai.Name == assemblyName).Main;
        }

        protected void MainAssembly_Checked(object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            string assemblyName = cb.Attributes["AssemblyName"];
            // Sets Main on the entries with the ticked name and clears it on all others, so
            // earlier main flags are dropped.
            ResourceInstance.Assemblies.ForEach(a =>
            {
                a.Main = a.Name == assemblyName;
            });

            AssembliesGridView.RequestUpdate();
        }

        protected void UniqueName_TextChanged(object sender, EventArgs e)
        {
            ResourceInstance.UniqueName = UniqueName.Text;
            UpdateButtonVisibilities();
        }

        protected void OnImportUploadComplete(object sender, UploadEventArgs e)
        {
            // Names are compared by the blob name's default-culture value, the same value
            // AddAssembly stores as Name.
            if (ResourceInstance.Assemblies.Exists(ai => ai.Name == e.Blob.Name.DefaultCultureValue))
            {
                // Kept in state for the confirmation; AddAssembly replaces the old entry with the
                // same name.
                Blob = e.Blob;

                _confirmOverwritePopup.Show(new SimpleMessageBoxDisplayArgs()
                {
                    PredefinedOptions = SimpleMessageBoxOptions.Yes | SimpleMessageBoxOptions.No,
                    Title = ASExtensionText.Title_ConfirmOverwrite,
                    Message = ASExtensionText.Messsage_OverwritePrompt
                });

                return;
            }
            AddAssembly(e.Blob);
        }

        /// <summary>
        /// The bytes are written to a temp file because AssemblyName.GetAssemblyName takes a path;
        /// the finally block deletes the file.
        /// </summary>
        private void AddAssembly(Blob blobby)
        {
            string assemblyVersion;
            try
            {
                string tempPath = System.IO.Path.GetTempFileName();
                try
                {
                    System.IO.File.WriteAllBytes(tempPath, blobby.BinaryData);
                    assemblyVersion = System.Reflection.AssemblyName.GetAssemblyName(tempPath).Version.ToString();
                }
                finally
                {
                    System.IO.File.Delete(tempPath);
                }
            }
            catch
            {
                EventManager.Current.ShowSimpleMessageBox(this, ASExtensionText.Title_Error, ASExtensionText.Message_NotAssemblyFile);
                return;
            }
            // The old entry is removed before the main flag is computed. For example, replacing
            // the main A.dll leaves no main entry, so the new A.dll becomes main again. The first
            // upload into an empty list also becomes main.
            ResourceInstance.Assemblies.RemoveAll(a => a.Name == blobby.Name.DefaultCultureValue);
            bool deployedAsMainAssembly = !ResourceInstance.Assemblies.Any(a => a.Main);
            ResourceInstance.Assemblies.Add(new AssemblyInfo()
            {
                Name = blobby.Name.DefaultCultureValue,
                Data = Convert.ToBase64String(blobby.BinaryData),
                Version = assemblyVersion,
                Main = deployedAsMainAssembly
            });
            // Rebinds the grid, flags the resource unsaved and asks the grid to refresh, in the
            // same order as after a delete.
            DataBind();
            ResourceInstance.MarkAsUnsaved();
            AssembliesGridView.RequestUpdate();
        }

        protected override ExtractableScriptControlDescriptor ScriptControlDescriptor
        {
            get
            {
                // Gives the client-side script the upload control's ClientID under the name
                // ImportUploadID.
                ExtractableScriptControlDescriptor descriptor = new ExtractableScriptControlDescriptor(typeof(ASExtensionView).FullName, ClientID);
                descriptor.AddProperty("ImportUploadID", ImportUpload.ClientID);
                return descriptor;
            }
        }
    }
    #endregion
}
