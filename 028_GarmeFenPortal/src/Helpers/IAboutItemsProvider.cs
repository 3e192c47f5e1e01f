/*
 * Supplies the items shown in the about information.
 */
using System.Collections.Generic;

namespace GarmeFen.Portal.Helpers
{
    public interface IAboutItemsProvider
    {
        IEnumerable<AboutItem> GetAboutItems();
    }
}
