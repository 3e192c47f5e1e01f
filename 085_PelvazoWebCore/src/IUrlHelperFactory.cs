/*
 * Creates an ASP.NET MVC UrlHelper for building URLs in code.
 */
namespace Pelvazo.Web.Core
{
    public interface IUrlHelperFactory
    {
        System.Web.Mvc.UrlHelper Create();
    }
}
