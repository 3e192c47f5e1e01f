using GarmeFen.Core.Resources.Blobs;

namespace GarmeFen.Resources.Blobs
{
    /// <summary>
    /// Type metadata for .pelvazo blobs, which are hidden from listings.
    /// </summary>
    public class PelvazoFileBlobTypeInfo : BaseBlobTypeInfo
    {
        public override string LocalizedName => ResourceText.TypeName_PelvazoFileBlob;

        public override bool IsVisible => false;
    }
}
