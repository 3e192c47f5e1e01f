/*
 * Gives PowerPoint blobs their localized type name; everything else is inherited from
 * BaseBlobTypeInfo.
 */
using GarmeFen.Core.Resources.Blobs;

namespace GarmeFen.Resources.Blobs
{
    public class PowerPointBlobTypeInfo : BaseBlobTypeInfo
    {
        public override string LocalizedName => ResourceText.TypeName_PowerPointBlob;
    }
}
