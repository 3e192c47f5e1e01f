/*
 * Type info for certificate blobs. It reuses the generic blob name and reports itself as not
 * visible.
 */
namespace GarmeFen.Core.Resources.Blobs
{
    public class PfxBlobTypeInfo : BaseBlobTypeInfo
    {
        public override string LocalizedName => CoreResourceText.TypeName_Blob;
        public override bool IsVisible => false;
    }
}
