using System;
using System.Collections.Generic;
using System.Linq;
using GalveDor.Core.ContentModels.V2;

namespace Pelvazo.Web.Core.OnlineContent
{
    /// <summary>
    /// Helpers over the online content service's answers (028's CachingOnlineContentWebService
    /// finds one content version in its cached list with FindMetadataById).
    /// </summary>
    public static class OnlineContentWebService
    {
        /// <summary>
        /// The content whose latest version has this id, or null when none has.
        /// </summary>
        public static ContentWithLatestVersionMetadata FindMetadataById(IEnumerable<ContentWithLatestVersionMetadata> metadata, Guid contentVersionId) =>
            metadata.FirstOrDefault(m => m.LatestVersionMetadata?.Id == contentVersionId);
    }
}
