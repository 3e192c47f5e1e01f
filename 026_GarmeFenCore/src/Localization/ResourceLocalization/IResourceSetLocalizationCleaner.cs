/*
 * Removes the given cultures' localizations from the resources with the given ids.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Core.Localization.ResourceLocalization;

public interface IResourceSetLocalizationCleaner
{
    void Clean(IEnumerable<Guid> resourceIds, IEnumerable<string> culturesToRemove);
}
