/*
 * Answers every URL with an empty byte array typed as image/png.
 */
namespace GarmeFen.Portal.Helpers
{
    public class NoDataWebResourceUrlResolver : IWebResourceUrlResolver
    {
        public PelvazoWebResource FromUrl(string url)
        {
            return new PelvazoWebResource("image/png", new byte[0]);
        }
    }
}
