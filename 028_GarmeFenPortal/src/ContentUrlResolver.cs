using Pelvazo.Web.Core;

namespace GarmeFen.Portal
{
    /// <summary>
    /// The content URL resolver for code the container doesn't build (theme building, view models); the portal sets
    /// the container's instance at start.
    /// </summary>
    public static class ContentUrlResolver
    {
        public static IContentUrlResolver Instance { get; set; }
    }
}
