namespace GarmeFen.Portal
{
    /// <summary>
    /// Anchor for the portal assembly's embedded resources (diagnostics images are read as
    /// <c>typeof(ResourceNames).Assembly</c> + manifest name).
    /// </summary>
    public static class ResourceNames
    {
    }
}
