/*
 * Data shape for a welcome service reply: primary and secondary lists of titled categories, each
 * holding items with title, url, description and image strings.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.ApiService
{
    public class WelcomeServiceResponse
    {
        /// <summary>
        /// Both lists start empty rather than null, so a reply with no categories can be iterated
        /// safely.
        /// </summary>
        public List<WelcomeServiceCategory> categories { get; set; } = new List<WelcomeServiceCategory>();
        public List<WelcomeServiceCategory> secondaryCategories { get; set; } = new List<WelcomeServiceCategory>();
    }

    public class WelcomeServiceCategory
    {
        public string title { get; set; }
        /// <summary>
        /// Items also start as an empty list, so a category that has only a title is still usable.
        /// </summary>
        public List<WelcomeServiceItem> items { get; set; } = new List<WelcomeServiceItem>();
    }

    public class WelcomeServiceItem
    {
        public string title { get; set; }
        public string url { get; set; }
        public string description { get; set; }
        public string image { get; set; }
    }
}
