using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Resources
{
    /// <summary>
    /// Resource Types use this enum to indicate whether they should be directly available as a right-click option in the navigation bar.
    /// </summary>
    [TypeScriptEnum("Pelvazo")]
    public enum MenuLevel
    {
        /// <summary>
        /// Indicates that this resource type should be among the top 10 most commonly used. Ideally a client should only show 7 items for this category.
        /// </summary>
        Frequent = 1,
        /// <summary>
        /// Indicates that this resource type should be among the bottom 20% most commonly used. The client is free to decide whether or not this resource type should be shown immediately in the UI.
        /// </summary>
        LessFrequent = 2,
        /// <summary>
        /// Indicates that this resource type is not used in the context of client's exploration UI. While this resource type may be used in other tasks (analysis, etc.) it should not be immediately available in a client's exploration UI.
        /// </summary>
        Model = 3,
        /// <summary>Indicates that this resource type is not used in the context of client's exploration UI. These types of objects should be in the "More..." category to clean up list items that are not often used.
        /// </summary>
        More = 4
    }
}
