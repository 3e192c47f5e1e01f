/*
 * Permalink operations expressed through ResourceProperties and a User rather than raw records;
 * Add, Remove, Update and LinksForResource take the acting User, while Get takes only the link id.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Persistence
{
    public interface IPermalinksRepository
    {
        Permalink Get(string linkId);
        /// <summary>
        /// runAs is optional and defaults to null when the caller names no run-as user.
        /// </summary>
        Permalink Add(ResourceProperties resourceProperties, User user,
            bool enableSlicers, bool enableExploration, string runAs = null);
        void Remove(string linkId, User user);
        Permalink Update(string linkId, string runAsUserId, bool enableSlicers, bool enableExploration, User user);
        IReadOnlyCollection<Permalink> LinksForResource(ResourceProperties resourceProperties, User user);
    }
}
