/*
 * Collects localization sets for resources by id under a root folder, in the form
 * IResourceSetLocalizationExporter.Export takes.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Localization.ResourceLocalization
{
    public interface IResourceSetLocalizationProvider
    {
        IEnumerable<ResourceLocalizationSet> LocalizableItems(IEnumerable<Guid> resourceIds, IResourcePath rootFolder);
    }
}
