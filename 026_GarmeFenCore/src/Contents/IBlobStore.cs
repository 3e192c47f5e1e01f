/*
 * Stores byte arrays under BlobIds: adding returns the id later used to fetch or remove them.
 */
namespace GarmeFen.Core.Contents;

public interface IBlobStore
{
    byte[] GetBlob(BlobId blobId);
    BlobId AddBlob(byte[] blobData);
    void RemoveBlob(BlobId blobId);
}
