/*
 * Gives the compressed blob type a localized display name taken from resource text.
 */
namespace GarmeFen.Core.Resources.Blobs
{
    public class CompressedBlobTypeInfo : BaseBlobTypeInfo
    {
        public override string LocalizedName => CoreResourceText.TypeName_CompressedBlob;
    }
}
