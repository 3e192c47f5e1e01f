namespace Pelvazo.Web.Core
{
    /// <summary>
    /// Anchor for this assembly's embedded resources (read as <c>typeof(ResourceNames).Assembly</c> + manifest name,
    /// e.g. <c>Pelvazo.Web.Core.Images.warning.svg</c>).
    /// </summary>
    public static class ResourceNames
    {
    }
}
