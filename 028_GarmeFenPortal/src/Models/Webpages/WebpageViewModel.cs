/*
 * View model that holds the ready-made HTML fragment rendered for a webpage resource.
 */
namespace GarmeFen.Portal.Models.Webpages;

public class WebpageViewModel
{
    public string Html;
}
