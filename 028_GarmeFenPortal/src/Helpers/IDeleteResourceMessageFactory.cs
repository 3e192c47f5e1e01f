/*
 * Builds one confirmation message text covering every resource in the list being deleted.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Resources;

namespace GarmeFen.Portal.Helpers
{
    public interface IDeleteResourceMessageFactory
    {
        string CreateConfirmationMessage(IReadOnlyList<ResourceProperties> resourcesBeingDeleted);
    }
}
