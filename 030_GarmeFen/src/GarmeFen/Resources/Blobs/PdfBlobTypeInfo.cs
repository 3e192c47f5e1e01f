using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Resources.Scheduling;

namespace GarmeFen.Resources.Blobs
{
    /// <summary>
    /// Type metadata that gives PDF blobs their display name.
    /// </summary>
    public class PdfBlobTypeInfo : BaseBlobTypeInfo
    {
        public override string LocalizedName => ResourceText.TypeName_PdfBlob;
    }
}
