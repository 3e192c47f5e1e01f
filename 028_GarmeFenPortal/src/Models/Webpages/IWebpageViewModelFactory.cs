/*
 * Creates a webpage view model without taking any arguments.
 */
namespace GarmeFen.Portal.Models.Webpages
{
    public interface IWebpageViewModelFactory
    {
        WebpageViewModel Create();
    }
}
