namespace GarmeFen.Portal.Helpers
{
    /// <summary>
    /// Builds an embedded image's URL as a data URI (the image's bytes inline), for pages that must
    /// not fetch images from the site: error pages, the troubleshooting page and printed output.
    /// </summary>
    public interface IDataUriImageUrlBuilder : IImageUrlBuilder
    {
    }
}
