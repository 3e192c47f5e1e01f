using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Resources
{
    /// <summary>
    /// Resource Views can be registered to these modes.  The client can choose a mode to view a resource in.  Generally speaking, RVI and CRUD clients will use Design and Interact, while B2B UIs will use Properties and Security.
    /// </summary>
    [TypeScriptEnum("Pelvazo")]
    public enum ResourceControlType
    {
        /// <summary>
        /// A mode that can be used to interact with a resource.  Resource types should implement this and let users interact with or view the resource.
        /// </summary>
        Interact,

        /// <summary>
        /// A mode that can be used to configure a resource.  This mode is optimally used for CRUD implementations that allow users to construct a resource as opposed to an analytical mode where the user is mainly interacting with the resource.
        /// </summary>
        Design,

        /// <summary>
        /// A resource mode that is used to configure security options on a resource.  This mode is naturally optimal for B2B applications that allow for B2B editing of apts and such.
        /// </summary>
        Security,

        /// <summary>
        /// The resource mode that configures general properties on a resource.
        /// </summary>
        Properties,
        // Named by 028's PivotTableOptionProvider (another version: the mode offering the reporting options); appended before the alias, so Default stays Design.
        Audit,

        /// <summary>
        /// Alias for <see cref="ResourceControlType.Design"/>
        /// </summary>
        Default = Design,

        // Names of another version read by 028's Web Forms views: the interactive (design-time) control and the view
        // mode (ResourceControl loads DesignUserControlPath for the one, InteractiveUserControlPath for the other).
        Interactive = Design,
        View = Interact,

        // Read by 028's Web Forms pane loading: a resource opened from the explorer shows in the interact mode, a new
        // one from the "new" menu opens in its designer.
        Open = Interact,
        Editor = Design
    }
}
