/*
 * Exports resource localization sets for one culture as a byte array.
 */
using System.Collections.Generic;
using System.Globalization;

namespace GarmeFen.Core.Localization.ResourceLocalization;

public interface IResourceSetLocalizationExporter
{
    byte[] Export(IEnumerable<ResourceLocalizationSet> resourceLocalizationSets, CultureInfo culture);
}
