namespace GarmeFen.Core.Resources.Blobs
{
    /// <summary>
    /// The blob factory for code the container doesn't build (Web Forms upload); the portal sets the container's
    /// instance at start.
    /// </summary>
    public static class BlobFactory
    {
        public static IBlobFactory Static { get; set; }
    }
}
