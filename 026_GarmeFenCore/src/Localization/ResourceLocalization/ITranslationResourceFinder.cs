using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Localization.ResourceLocalization;

/// <summary>
/// Resolves a single Resource from a root path, top-level resource ids, a resource id and a
/// relative path.
/// </summary>
public interface ITranslationResourceFinder
{
    Resource MatchingResource(IResourcePath rootPath, IReadOnlyCollection<Guid> topLevelResourceIds, Guid resourceId, string resourceRelativePath);
}
