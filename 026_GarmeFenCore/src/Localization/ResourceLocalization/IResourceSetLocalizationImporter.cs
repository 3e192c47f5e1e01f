/*
 * Imports a localization table against a given collection of resource ids.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Core.Localization.ResourceLocalization;

public interface IResourceSetLocalizationImporter
{
    void Import(ResourceLocalizationTable resourceLocalizationTable, IReadOnlyCollection<Guid> resourceIds);
}
