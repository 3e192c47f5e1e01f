/*
 * Supplies every resource reference at once, and dependents as a lookup in which one Guid can map
 * to several resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    public interface IReferencesProvider
    {
        IReadOnlyCollection<IResourceReference> GetAllReferences();

        ILookup<Guid, Resource> GetDependents();
    }
}
