using System.Web.UI;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// One pane (tab) of the portal's multipane view: what it shows (title, icon), its state
    /// (unsaved changes) and the control that renders it. Panes live in the page's
    /// MultipaneViewController; Slot is the view slot the pane occupies.
    /// </summary>
    [Serializable]
    public abstract class PortalPane
    {
        /// <summary>
        /// The multipane view slot holding the pane's control; null until the pane is added.
        /// </summary>
        public int? Slot { get; set; }

        /// <summary>
        /// Client id of the slot container the pane's control renders into.
        /// </summary>
        public string TargetControlClientId { get; set; }

        public abstract string Title { get; }

        public virtual string ToolTip => Title;

        public virtual string? LegacyPaneHelpTag => null;

        public abstract ContentPath ImageContentPath { get; }

        public abstract IconName Icon { get; }

        public virtual Guid? ResourceId => null;

        public virtual bool CanDesign => false;

        public virtual bool CanSave => false;

        /// <summary>
        /// An ephemeral pane (e.g. the welcome pane) is closed when other panes ask for it.
        /// </summary>
        public virtual bool IsEphemeral => false;

        public abstract bool UnsavedChanges { get; }

        public abstract void MarkAsSaved();

        public abstract void MarkAsUnsaved();

        public abstract PanedControl CreateControlInstance(TemplateControl container, string id);
    }
}
