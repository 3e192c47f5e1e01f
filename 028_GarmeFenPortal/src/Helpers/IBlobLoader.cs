using System;
using GarmeFen.Core.Resources.Blobs;

namespace GarmeFen.Portal.Helpers
{
    public interface IBlobLoader
    {
        /// <summary>
        /// Loads a blob by id, with the keys that scope where it is embedded.
        /// </summary>
        Blob LoadBlob(Guid blobId, string statePocketKey, string viewStateKey, string embeddedInKey);

        // as at used in instances where the blob has changed since generation of doc and the original blob is kept around in case it's needed as a referral for upgrading documents
        Blob LoadHistoricalBlob(Guid blobId, DateTimeOffset asAt);
    }
}
