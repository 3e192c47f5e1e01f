/*
 * One welcome entry marked for TypeScript use: title, link, description and image link. All of
 * them default to null.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Models.Welcome
{
    [UsedInTypeScript]
    public class WelcomeItem
    {
        public string Title { get; set; }
        public string Url { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
    }
}
