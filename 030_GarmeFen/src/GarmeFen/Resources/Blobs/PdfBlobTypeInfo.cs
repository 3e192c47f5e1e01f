/*
 * Gives PDF blobs their localized type name; all other type metadata comes from BaseBlobTypeInfo.
 */
using GarmeFen.Core.Resources.Blobs;

namespace GarmeFen.Resources.Blobs
{
    public class PdfBlobTypeInfo : BaseBlobTypeInfo
    {
        public override string LocalizedName => ResourceText.TypeName_PdfBlob;
    }
}
