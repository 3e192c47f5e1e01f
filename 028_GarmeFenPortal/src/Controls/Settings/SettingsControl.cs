/*
 * Base for settings panes. It keeps ReadOnly, IsOnSettingsPage and CloseSettingsOnSave in a state
 * pocket and binds itself to its SettingsControlOptionProvider at init. It registers as an ASP.NET
 * AJAX script control and wraps its output in a div with class ControlView. Save calls the
 * overridable AttemptSave, and only on success clears the pane's changed flag, raises the pane
 * collection notification and fires OnSave.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using Pelvazo.Helpers;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controls.Settings
{
    /// <summary>
    /// Settings controls are supplied with options by the SettingsControlOptionProvider.
    /// </summary>
    public abstract class SettingsControl : BaseControl, ICanHasStatePocket, IProvidesStatePocketKeys, IScriptControl
    {
        public static class StatePocketKeys
        {
            public const string ReadOnlyKey = "ReadOnly";
            public const string IsOnSettingsPageKey = "IsOnSettingsPage";
        }

        public event EventHandler Close;
        public event EventHandler OnSave;

        /// <summary>
        /// Fire the close event - called by our own close button, or indirectly from our parent. 
        /// </summary>
        public void InvokeClose(object sender)
        {
            // Raises Close only when a handler is attached.
            if (Close != null) Close(sender, EventArgs.Empty);
        }

        SettingsControlOptionProvider OptionProvider
        {
            // The provider is looked up through the state pocket key on every access.
            get { return OptionProviderService.FromStatePocketKey<SettingsControlOptionProvider>(StatePocket.StatePocketKey); }
        }

        /// <summary>
        /// Let JS know we have no issues letting the user navigate away (i.e. no unsaved state for the control)
        /// </summary>
        protected bool ReadOnly
        {
            // Unset or non-boolean values read as false; setting the value marks the provider
            // dirty.
            get { return (StatePocket[StatePocketKeys.ReadOnlyKey] as bool?).GetValueOrDefault(); }
            set
            {
                StatePocket[StatePocketKeys.ReadOnlyKey] = value;
                OptionProvider.MarkAsDirty();
            }
        }

        public bool IsOnSettingsPage
        {
            // Reads as true until a value has been stored.
            get { return (StatePocket[StatePocketKeys.IsOnSettingsPageKey] as bool?).GetValueOrDefault(true); }
            set
            {
                StatePocket[StatePocketKeys.IsOnSettingsPageKey] = value;
                OptionProvider.MarkAsDirty();
            }
        }

        private const string CloseSettingsOnSaveKey = "CloseSettingsOnSaveKey";

        #region CloseSettingsOnSave

        public bool CloseSettingsOnSave
        {
            get { return (StatePocket[CloseSettingsOnSaveKey] as bool?).GetValueOrDefault(); }
            set { StatePocket[CloseSettingsOnSaveKey] = value; }
        }

        #endregion

        protected override bool RenderTag
        {
            get
            {
                return true;
            }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            OptionProvider.Bind(this);
        }

        protected override void OnPreRender(EventArgs e)
        {
            // ScriptManager needs RegisterScriptControl during PreRender before Render calls
            // RegisterScriptDescriptors.
            ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
            base.OnPreRender(e);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ControlView");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            base.Render(writer);
            writer.RenderEndTag();
        }

        internal void Save()
        {
            // When AttemptSave returns false, the pane keeps its changed flag and OnSave is not
            // raised.
            if (AttemptSave())
            {
                PaneController.ActiveHasChanged = false;
                EventManager.Current.InvokePortalPaneCollectionChanged(this);

                if (OnSave != null) OnSave(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Default for panes with nothing to persist.
        /// </summary>
        public virtual bool AttemptSave()
        {
            return true;
        }

        internal void Ribbon_Save(object sender, OptionItemEventArgs e)
        {
            Save();
        }

        #region IScriptControl

        public virtual IEnumerable<ScriptReference> GetScriptReferences() { yield break; }

        public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            // Subclasses supply the descriptor; every descriptor then gets the shared
            // NavigationPaneConfig and ReadOnly properties.
            var descriptor = GetSettingsControlScriptDescriptor();
            descriptor.AddProperty("NavigationPaneConfig", NavigationPaneConfig.Default);
            descriptor.AddProperty("ReadOnly", ReadOnly);
            yield return descriptor;
        }

        protected virtual ExtractableScriptControlDescriptor GetSettingsControlScriptDescriptor()
        {
            return new ExtractableScriptControlDescriptor(typeof(SettingsControl).FullName, ClientID);
        }

        protected void MarkUnsavedChanges()
        {
            PaneController.ActiveHasChanged = true;
            EventManager.Current.InvokePortalPaneCollectionChanged(this);
        }

        protected void MarkAsSaved()
        {
            PaneController.ActiveHasChanged = false;
            EventManager.Current.InvokePortalPaneCollectionChanged(this);
        }

        #endregion
    }
}
