/*
 * Type info that gives the Excel blob type its localized name.
 */
namespace GarmeFen.Core.Resources.Blobs
{
    public class ExcelBlobTypeInfo : BaseBlobTypeInfo
    {
        public override string LocalizedName => CoreResourceText.TypeName_ExcelBlob;
    }
}
