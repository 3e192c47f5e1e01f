using System;
using System.Collections.Generic;

namespace Pelvazo.Web.Core.Resources
{
    /// <summary>
    /// Manages favorites for the current user
    /// </summary>
    public interface IFavoritesRepository
    {
        /// <summary>
        /// Determines if the guid corresponds to a favorite for the current user
        /// </summary>
        /// <param name="resourceId">resource's guid</param>
        bool IsFavorite(Guid resourceId);

        /// <summary>
        /// Adds a favorite for the current user
        /// </summary>
        /// <param name="resourceId">resource's guid</param>
        void Add(Guid resourceId);

        /// <summary>
        /// Adds a favorite for the current user
        /// </summary>
        /// <param name="resourceIds">resource ids to be added</param>
        void Add(IEnumerable<Guid> resourceIds);

        /// <summary>
        /// Removes a favorite for the current user
        /// </summary>
        /// <param name="resourceId">resource's guid</param>
        void Remove(Guid resourceId);

        /// <summary>
        /// Removes a favorite for the current user
        /// </summary>
        /// <param name="resourceIds">resource ids to be removed</param>
        void Remove(IEnumerable<Guid> resourceIds);

        /// <summary>
        /// Removes all deleted resources from the list of favorites.
        /// </summary>
        void CleanupDeleted();
    }
}
