/*
 * Applies matching localization rows to one resource, or removes the given cultures from that
 * resource.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Localization.ResourceLocalization;

public interface ISingleResourceLocalizationUpdater
{
    void UpdateLocalizations(Resource resource, IEnumerable<ResourceLocalizationRow> matchingRows);
    void CleanLocalizations(Resource resource, IEnumerable<string> culturesToRemove);
}
