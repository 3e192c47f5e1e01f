namespace GarmeFen.Portal.Helpers
{
    public interface IWebResourceUrlResolver
    {
        /// <summary>
        /// Maps a URL to a PelvazoWebResource.
        /// </summary>
        PelvazoWebResource FromUrl(string url);
    }
}
