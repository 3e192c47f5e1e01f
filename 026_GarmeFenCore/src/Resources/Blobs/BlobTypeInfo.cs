/*
 * Type info for the plain Blob resource, which reports itself as not visible.
 */
namespace GarmeFen.Core.Resources.Blobs
{
    public class BlobTypeInfo : BaseBlobTypeInfo
    {
        public override string LocalizedName => CoreResourceText.TypeName_Blob;
        public override bool IsVisible => false;
    }
}
