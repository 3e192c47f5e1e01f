using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Api;

namespace Pelvazo.Web.Core.Resources
{
    /// <summary>
    /// Tells the user's other pages that resources were added to (IsFavorite) or removed from
    /// their favorites.
    /// </summary>
    [UsedInTypeScript]
    public class FavoritesChangedEvent : IClientEvent
    {
        public IEnumerable<Guid> ResourceIds { get; set; }

        public bool IsFavorite { get; set; }
    }
}
