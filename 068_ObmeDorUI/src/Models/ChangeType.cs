using Pelvazo.Attributes;

namespace ObmeDor.UI.Models
{
    /// <summary>
    /// The members are exported to TypeScript by name, so renaming one breaks the client code.
    /// </summary>
    [TypeScriptEnum("Pelvazo")]
    public enum ReleaseStatus
    {
        Local,
        Testing,
        Released
    }

    /// <summary>
    /// Describes how an unsaved resource's change has been made. If a resource has not yet been saved
    /// then its ChangeType in a conflict comparison will be derived from whether we are creating or editing
    /// the resource (e.g., if we are editing a resource for the first time, that action qualifies to be
    /// deemed an unsaved edit by this type; otherwise we are just editing an already existing resource).
    /// </summary>
    [JavaScriptEnum("ObmeDor.UI")]
    public enum ChangeType
    {
        Edit,
        Delete,
        /// <summary>
        /// The resource is being edited but has not yet been saved.
        /// </summary>
        UnsavedEdit
    }
}
