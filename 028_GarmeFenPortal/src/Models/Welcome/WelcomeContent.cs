/*
 * Welcome content marked for TypeScript use, made of main and secondary category lists. Both stay
 * null unless assigned.
 */
using Pelvazo.Attributes;
using System.Collections.Generic;

namespace GarmeFen.Portal.Models.Welcome
{
    [UsedInTypeScript]
    public class WelcomeContent
    {
        public IEnumerable<WelcomeCategory> Categories { get; set; }
        public IEnumerable<WelcomeCategory> SecondaryCategories { get; set; }
    }
}
