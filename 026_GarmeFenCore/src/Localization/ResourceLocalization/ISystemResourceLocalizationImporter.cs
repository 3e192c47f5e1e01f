/*
 * Imports several localization tables at once, without a resource id list.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Localization.ResourceLocalization;

public interface ISystemResourceLocalizationImporter
{
    void Import(IReadOnlyCollection<ResourceLocalizationTable> resourceLocalizationTables);
}
