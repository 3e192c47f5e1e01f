/*
 * Plain data holder for a redirect's title, message and target URL.
 */
namespace Pelvazo.Web.Core.Models
{
    public class RedirectModel
    {
        public string Title;
        public string Message;
        public string TargetUrl;
    }
}
