/*
 * A titled group of welcome items, marked for TypeScript use. Items stays null unless assigned.
 */
using Pelvazo.Attributes;
using System.Collections.Generic;

namespace GarmeFen.Portal.Models.Welcome
{
    [UsedInTypeScript]
    public class WelcomeCategory
    {
        public string Title { get; set; }
        public IEnumerable<WelcomeItem> Items { get; set; }
    }
}
